/*
 * A panel view that shows and hides through a DoozyUI UIElement on the same object when one
 * exists, and otherwise through the base View's activate and deactivate. A lock flag blocks
 * opening, and an optional close button is wired to Close while the panel is enabled.
 */
using UnityEngine;
using Torvoto.Utils;
using Torvoto.Validations;
using UnityEngine.UI;


namespace Torvoto.UI
{
    /// <summary>
    /// Panel的View(界面)
    /// </summary>
    public class PanelView: View
    {
        /// <summary>
        /// 关闭按钮
        /// </summary>
        public ButtonView ButtonClose;

        /// <summary>
        /// While true, IsCanOpen is false, so Open does nothing; Close still works.
        /// </summary>
        public bool IsLock;

        DoozyUI.UIElement _UIElement;

        public override bool IsCanOpen
        {
            get
            {
                return !this.IsLock;
            }
        }

        public DoozyUI.UIElement UIElement
        {
            get
            {
                return _UIElement;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            this._UIElement = GetComponent<DoozyUI.UIElement>();
            if (this.UIElement == null)
            {
                // The panel still works without it, because OpenImpl and CloseImpl fall back to
                // the base View.
                Debug.LogErrorFormat(this, "界面{0}没有UIElement", this.name);
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (this.ButtonClose != null)
            {
                // Subscribed here and removed in OnDisable, so repeated enable and disable cycles
                // do not stack handlers.
                this.ButtonClose.OnClick += this.OnClickClose;
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            if (this.ButtonClose != null)
            {
                this.ButtonClose.OnClick -= this.OnClickClose;
            }
        }

        /// <summary>
        /// 关闭
        /// </summary>
        public void OnClickClose()
        {
            this.Close();
        }

        protected override void OpenImpl()
        {
            if (this.UIElement != null)
            {
                // Activating first raises OnOpen through OnEnable before the element's Show call.
                this.gameObject.SetActive(true);
                this.UIElement.Show(false);
            }
            else
            {
                base.OpenImpl();
            }
        }

        protected override void CloseImpl()
        {
            if (this.UIElement != null)
            {
                // The element deactivates the object once hidden, so IsOpen turns false.
                this.UIElement.Hide(false);
            }
            else
            {
                base.CloseImpl();
            }
        }
    }
}
