/*
 * Wraps a uGUI Scrollbar to add a step index on top of its 0 to 1 value. Every value change is
 * forwarded to OnValueChanged and then converted to a step, and OnStepChanged fires only when that
 * step differs. With IsVirtualNumberOfSteps the step count is kept here rather than on the
 * Scrollbar, and releasing the pointer snaps the value to the current step.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using Torvoto.Validations;

#pragma warning disable 0618

namespace Torvoto.UI
{
    /// <summary>
    /// 解决原Scrollbar组件存在的一些问题
    /// </summary>
    public class ScrollbarView: View, IPointerUpHandler
    {
        //原Scrollbar组建的OnValueChanged: 当Value发生变化的时候调用，Callback is sent an argument of the current Value of the Scrollbar each time it changes.
        public event Action<float> OnValueChanged;

        //新加入的OnStepChanged事件：当步数变化时被调用。
        public event Action<int> OnStepChanged;

        public Scrollbar Scrollbar;
        public Text Label;

        /// <summary>
        /// Seeded in Awake without raising OnStepChanged; after that it changes only through Step.
        /// </summary>
        int _step;

        public int Step
        {
            set
            {
                if (_step != value)
                {
                    _step = value;
                    if (OnStepChanged != null)
                    {
                        OnStepChanged(_step);
                    }
                }
            }
            get
            {
                return _step;
            }
        }

        /// <summary>
        /// When true, the step count is stored in this component and the Scrollbar's own
        /// numberOfSteps is left untouched.
        /// </summary>
        public bool IsVirtualNumberOfSteps;

        int _virtualNumberOfSteps;

        public int NumberOfSteps
        {
            get
            {
                return IsVirtualNumberOfSteps ? _virtualNumberOfSteps : this.Scrollbar.numberOfSteps;
            }
            set
            {
                if (IsVirtualNumberOfSteps)
                {
                    this._virtualNumberOfSteps = value;
                }
                else
                {
                    this.Scrollbar.numberOfSteps = value;
                }
            }
        }

        public float Size
        {
            get
            {
                return this.Scrollbar.size;
            }
            set
            {
                this.Scrollbar.size = value;
            }
        }

        /// <summary>
        /// 当前的值。原Scrollbar的value为0->1
        /// </summary>
        public float Value
        {
            get
            {
                return this.Scrollbar.value;
            }
            set
            {
                this.Scrollbar.value = value;
            }
        }

        /// <summary>
        /// 根据当前value计算Step
        /// </summary>
        /// <returns></returns>
        private int CalcStep(float value)
        {
            // With fewer than two steps, any value gives step 0.
            if (this.NumberOfSteps > 1)
            {
                // Example: with 5 steps, value 0.6 gives round(0.6*4)=2, and value 0.9 gives 4. The
                // clamp holds values outside 0 to 1 in range.
                return Mathf.Clamp(Mathf.RoundToInt(value * (this.NumberOfSteps - 1)), 0, this.NumberOfSteps - 1);
            }
            else
            {
                return 0;
            }
        }

        protected override void Reset()
        {
            base.Reset();
            this.Scrollbar = this.GetComponent<Scrollbar>();
            this.Label = this.GetComponentInChildren<Text>();
        }

        protected override void Awake()
        {
            base.Awake();
            // Assigned to the field directly, so no OnStepChanged fires for the starting value.
            this._step = this.CalcStep(this.Value);
            this.Scrollbar.onValueChanged.AddListener(this.ValueChanged);
        }

        void ValueChanged(float v)
        {
            if (this.OnValueChanged != null)
            {
                // Listeners of OnValueChanged run before Step is updated, so they still read the
                // previous step.
                this.OnValueChanged(v);
            }
            this.Step = this.CalcStep(v);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (this.IsVirtualNumberOfSteps)
            {
                // Example: with 5 virtual steps released at 0.6, Step is 2 and the value snaps to
                // 2/4 = 0.5.
                this.SetValueByStep(this.Step);
            }
        }

        /// <summary>
        /// 根据Step设置value
        /// </summary>
        /// <param name="step"></param>
        public void SetValueByStep(int step)
        {
            // Inverse of CalcStep: step 3 of 5 gives 3/4 = 0.75; setting Value goes through the
            // Scrollbar, which calls ValueChanged again.
            this.Value = (1f * step) / (this.NumberOfSteps - 1);
        }
    }
}
