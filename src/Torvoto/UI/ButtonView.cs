/*
 * Re-raises the Button's clicks as the OnClick event. Awake subscribes Click to Button.onClick, so
 * Button must be set before Awake runs, and Click does nothing while no handler is attached.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

namespace Torvoto.UI
{
    /// <summary>
    /// Thin wrapper that sends Button clicks through OnClick.
    /// </summary>
    public class ButtonView: View
    {
        public Button Button;

        public event Action OnClick;

        protected override void Awake()
        {
            base.Awake();
            this.Button.onClick.AddListener(this.Click);
        }

        private void Click()
        {
            if (this.OnClick != null)
            {
                this.OnClick();
            }
        }
    }
}
