// A small working replacement for NGUI's label, an outside package these machines lack: a
// component that holds the text it shows.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
}
