/*
 * Turns the ToggleViews supplied by a GOsProvider into one exclusive group and reports which one
 * is selected. Awake collects the toggles, switches each off, joins it to the ToggleGroup and
 * hooks its value change. A toggle turning on then updates the selected index and raises
 * OnSelectionChanged. Refresh passes down to every open toggle.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;
using Torvoto.Validations;

namespace Torvoto.UI
{
    /// <summary>
    /// Guarantees a ToggleGroup on the same object for Reset and AutoFill to find.
    /// </summary>
    [RequireComponent(typeof(ToggleGroup))]
    public class ToggleGroupView: View
    {
        /// <summary>
        /// ToggleGroup组件
        /// </summary>
        public ToggleGroup ToggleGroup;

        /// <summary>
        /// ToggleView们的Provider
        /// </summary>
        public GOsProvider GOsProvider;

        ToggleView[] _toggles;
        public ToggleView[] Toggles
        {
            get
            {
                return this._toggles;
            }
        }

        protected override void OnValidate()
        {
            base.OnValidate();
            Check.IsNotNull(this.ToggleGroup, this, "请设置ToggleGroup");
            Check.IsNotNull(this.GOsProvider, this, "请设置GOsProvider");
        }

        /// <summary>
        /// Fills only fields that are still empty, taking the first GOsProvider on this object or
        /// its children.
        /// </summary>
        protected override void AutoFill()
        {
            base.AutoFill();
            if (this.GOsProvider == null)
            {
                this.GOsProvider = GetComponentInChildren<GOsProvider>();
            }
            if (this.ToggleGroup == null)
            {
                this.ToggleGroup = GetComponent<ToggleGroup>();
            }
        }

        /// <summary>
        /// 当选中改变的回调。参数为现在的index
        /// </summary>
        public event Action<int> OnSelectionChanged;

        /// <summary>
        /// Stays -1 until a toggle is switched on.
        /// </summary>
        int _selectIndex;

        /// <summary>
        /// 现在选中的index
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return this._selectIndex;
            }
        }

        /// <summary>
        /// 激活的Toggle的数量
        /// </summary>
        public int ActiveToggleCount
        {
            get
            {
                // Counts toggles whose objects are active, since a view's IsOpen is its
                // activeSelf.
                return this._toggles.Count(t => t.IsOpen);
            }
        }

        /// <summary>
        /// 选中的Toggle
        /// </summary>
        public ToggleView SelectedToggle
        {
            get
            {
                // Only valid once a selection exists; at -1 the array lookup throws.
                return this._toggles[this._selectIndex];
            }
        }

        protected override void Awake()
        {
            base.Awake();
            this._selectIndex = -1;
            this.InitToggles(this.GOsProvider.GetGosComponent<ToggleView>());
        }

        protected override void Reset()
        {
            base.Reset();
            this.ToggleGroup = GetComponent<ToggleGroup>();
        }

        private void InitToggles(ToggleView[] toggles)
        {
            this._toggles = toggles;
            foreach (var t in toggles)
            {
                // Switching off before the handler is attached means this reset raises no
                // selection change.
                t.IsOn = false;
                t.Toggle.group = this.ToggleGroup;
                // Each lambda captures its own loop variable, so the handler reports the toggle
                // that changed.
                t.OnValueChanged += b =>
                {
                    this.ToggleValueChanged(t, b);
                };
            }
        }

        public void SetSelection(int index)
        {
            // Turning a toggle on makes the group switch the others off and, through its handler,
            // updates SelectedIndex; a toggle that is already on changes nothing.
            this._toggles[index].IsOn = true;
        }

        private void ToggleValueChanged(ToggleView t, bool b)
        {
            // Off transitions are ignored; the group switching off the old toggle comes along with
            // the new one turning on.
            if (b)
            {
                int index = Array.FindIndex(this._toggles, toggle => toggle == t);
                // Reselecting the same index raises no event.
                if (this._selectIndex != index)
                {
                    this._selectIndex = index;
                    this.SelectionChanged(this._selectIndex);
                }
            }
        }

        protected virtual void SelectionChanged(int index)
        {
            if (this.OnSelectionChanged != null)
            {
                // Raises with the stored index, which equals the argument on the path from
                // ToggleValueChanged.
                this.OnSelectionChanged(this._selectIndex);
            }
        }

        protected override void RefreshAlways()
        {
            base.RefreshAlways();
            ViewUtils.RefreshOpen(this.Toggles);
        }
    }
}
