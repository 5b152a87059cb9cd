/*
 * Wraps a uGUI Toggle, exposing its on state and forwarding changes to the OnValueChanged
 * delegate, which ToggleGroupView uses to track selection.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Torvoto.Validations;

namespace Torvoto.UI
{
    public class ToggleView : View
    {
        public Text Label;
        public Toggle Toggle;

        public bool IsOn
        {
            get
            {
                return this.Toggle.isOn;
            }
            set
            {
                this.Toggle.isOn = value;
            }
        }

        /// <summary>
        /// A plain delegate field; ToggleGroupView adds to it with +=, so replacing it with = would
        /// drop that handler.
        /// </summary>
        public Action<bool> OnValueChanged;

        protected override void Awake()
        {
            base.Awake();
            // Forced off before the listener is added, so this first change is not forwarded.
            this.Toggle.isOn = false;
            this.Toggle.onValueChanged.AddListener(this.ValueChanged);
        }
        protected override void OnValidate()
        {
            base.OnValidate();
            Check.IsTrue(this.Toggle != null, this, "请设置Toggle");
        }

        /// <summary>
        /// Fills only empty fields, whereas Reset below overwrites both after the base Reset has
        /// run AutoFill.
        /// </summary>
        protected override void AutoFill()
        {
            base.AutoFill();
            if (this.Toggle == null)
            {
                this.Toggle = GetComponent<Toggle>();
            }
            if (this.Label == null)
            {
                this.Label = GetComponentInChildren<Text>();
            }
        }

        private void ValueChanged(bool val)
        {
            if (this.OnValueChanged != null)
            {
                this.OnValueChanged(val);
            }
        }

        protected override void Reset()
        {
            base.Reset();
            this.Label = GetComponentInChildren<Text>();
            this.Toggle = GetComponent<Toggle>();
        }
    }
}
