/*
 * Credits panel with no members of its own; its behavior comes from PanelView.
 */
using Torvoto.UI;
using UnityEngine;
using UnityEngine.UI;

public class CreditsView : PanelView
{
}
