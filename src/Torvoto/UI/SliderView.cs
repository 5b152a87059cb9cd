/*
 * Thin wrapper that exposes a uGUI Slider's value and interactable flag and forwards its value
 * changes to the OnValueChanged delegate.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

namespace Torvoto.UI
{
    public class SliderView: View
    {
        public Slider Slider;
        public Text Label;

        public float Value
        {
            get
            {
                return this.Slider.value;
            }
            set
            {
                this.Slider.value = value;
            }
        }

        public bool Interactable
        {
            get
            {
                return this.Slider.interactable;
            }
            set
            {
                this.Slider.interactable = value;
            }
        }

        /// <summary>
        /// A plain delegate field, so assigning with = replaces any earlier listeners.
        /// </summary>
        public Action<float> OnValueChanged;

        protected override void Awake()
        {
            base.Awake();
            this.Slider.onValueChanged.AddListener(this.ValueChanged);
        }

        /// <summary>
        /// Subclasses that override this must call base to keep OnValueChanged notified.
        /// </summary>
        protected virtual void ValueChanged(float val)
        {
            if (this.OnValueChanged != null)
            {
                this.OnValueChanged(val);
            }
        }

        protected override void Reset()
        {
            base.Reset();
            // Reset fills both fields again from this object and its first child Text, overwriting
            // any earlier assignment.
            this.Slider = this.GetComponent<Slider>();
            this.Label = this.GetComponentInChildren<Text>();
        }
    }
}
