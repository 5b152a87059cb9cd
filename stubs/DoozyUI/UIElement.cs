// A small working replacement for DoozyUI's UIElement, an outside package these machines lack:
// shows and hides a panel; hiding also deactivates its GameObject.
using UnityEngine;

namespace DoozyUI
{
    public class UIElement : MonoBehaviour
    {
        public bool IsVisible = true;

        public void Show(bool instantAction) { IsVisible = true; }

        public void Hide(bool instantAction)
        {
            IsVisible = false;
            gameObject.SetActive(false);
        }
    }
}
