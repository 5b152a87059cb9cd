/*
 * Base class for UI views whose open state is whether the GameObject is active. Open and Close
 * route through IsCanOpen and the overridable OpenImpl and CloseImpl, and the resulting OnEnable
 * and OnDisable raise OnOpen and OnClose. A view can carry an optional Target; changing it runs
 * validation, then the unset, set and change hooks, and marks the view dirty. Refresh always runs
 * RefreshAlways and runs RefreshOnDirty once per dirty mark. ViewUtils binds a list of targets to
 * a list of views and opens or closes each view to match.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using Torvoto.Validations;
using Torvoto.Utils;

namespace Torvoto.UI
{
    /// <summary>
    /// 界面基类
    /// </summary>
    public class View : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        /// <summary>
        /// 界面RectTransform
        /// </summary>
        public RectTransform RectTrans { get; private set; }

        /// <summary>
        /// Compared by reference in the setter, so assigning the same object again does nothing.
        /// </summary>
        object _target;

        /// <summary>
        /// target是可选field
        /// </summary>
        public object Target
        {
            get
            {
                return this._target;
            }
            set
            {
                if (this._target != value)
                {
                    // A rejected value is logged and the previous target stays.
                    if (this.OnValidateTarget(value))
                    {
                        object oldTarget = this._target;
                        this._target = value;
                        this.TargetChanged(this._target, oldTarget);
                    }
                    else
                    {
                        Debug.LogErrorFormat(this, "target {0} 被拒绝，因为无效", value);
                    }
                }
            }
        }

        /// <summary>
        /// Serialized so the Inspector shows whether a target is set; TargetChanged keeps it in
        /// step.
        /// </summary>
        [SerializeField]
        bool _debugHasTarget;

        /// <summary>
        /// Set on the first Refresh and never cleared, so the Inspector shows that Refresh has been
        /// called.
        /// </summary>
        [SerializeField]
        bool _isRrefreshCalled;

        /// <summary>
        /// OnOpen 和 OnClose事件
        /// </summary>
        public event Action<View> OnOpen, OnClose;

        /// <summary>
        /// 判断现在是否Open的方法: GameObject.activeSelf.
        /// Close等价与SetActive(false)
        /// 所以OnDisable等价于OnSetClose
        /// </summary>
        public bool IsOpen
        {
            get
            {
                // activeSelf ignores the parents, so a view under an inactive parent still counts
                // as open.
                return gameObject.activeSelf;
            }
        }

        /// <summary>
        /// 鼠标进入事件
        /// </summary>
        public virtual void OnMouseEnter()
        {
        }

        /// <summary>
        /// 鼠标退出事件
        /// </summary>
        public virtual void OnMouseExit()
        {
        }

        /// <summary>
        /// Target变化事件
        /// </summary>
        /// <param name="newTarget"></param>
        /// <param name="oldTarget"></param>
        protected virtual void OnTargetChanged(object newTarget, object oldTarget)
        {

        }

        /// <summary>
        /// Unity事件方法。注意，只在编辑器的添加组件的时候被调用
        /// </summary>
        protected virtual void Reset()
        {
            // Subclasses that override AutoFill get their fields filled here as well as from the
            // AutoFill context menu.
            this.AutoFill();
        }

        /// <summary>
        /// Unity事件方法。几乎在每次编辑时都会被调用
        /// </summary>
        protected virtual void OnValidate()
        {
        }

        protected virtual void OnDestroy()
        {
            // Clearing the target on destroy runs OnTargetUnset for whatever was held.
            Target = null;
        }

        /// <summary>
        /// 是否可以激活自己。
        /// </summary>
        public virtual bool IsCanOpen
        {
            get
            {
                return true;
            }
        }

        protected virtual void Awake()
        {
            this.RectTrans = GetComponent<RectTransform>();
            // Unity calls OnValidate only in the editor, so calling it here runs the same checks
            // in builds.
            this.OnValidate();
        }

        protected virtual void Start()
        {
        }

        protected void CallOnOpen()
        {
            // Marking dirty on every open makes the next Refresh run RefreshOnDirty.
            this.SetDirty();
            if (this.OnOpen != null)
            {
                this.OnOpen(this);
            }
        }

        protected virtual void OnEnable()
        {
            this.CallOnOpen();
        }

        protected virtual void OnDisable()
        {
            this.CallOnClose();
        }

        /// <summary>
        /// 自动填充
        /// </summary>
        [ContextMenu("AutoFill")]
        void AutoFillContextMenu()
        {
            this.AutoFill();
        }

        protected virtual void AutoFill()
        {
        }

        protected void CallOnClose()
        {
            if (this.OnClose != null)
            {
                this.OnClose(this);
            }
        }

        /// <summary>
        /// open的统一途径（open的架构级的实现方法）
        /// 不需要在子类override，而应该override OpenImpl
        /// </summary>
        public void Open()
        {
            // When IsCanOpen is false, nothing happens and no event is raised.
            if (this.IsCanOpen)
            {
                this.OpenImpl();
            }
        }

        public void Open(object target)
        {
            // Opening comes first, so the target is still assigned even when IsCanOpen blocked the
            // open.
            this.Open();
            this.Target = target;
        }

        /// <summary>
        /// Close的统一途径，（close的架构级的实现方法）
        /// 不需要在子类override，而应该override CloseImpl
        /// </summary>
        public void Close()
        {
            // Closing is not gated by IsCanOpen.
            this.CloseImpl();
        }

        protected virtual void OpenImpl()
        {
            this.gameObject.SetActive(true);
        }

        protected virtual void CloseImpl()
        {
            this.gameObject.SetActive(false);
        }

        /// <summary>
        /// 转换状态
        /// </summary>
        public void ToggleOpen()
        {
            this.SetOpen(!this.IsOpen);
        }

        /// <summary>
        /// 置于最前
        /// </summary>
        public void SetFront()
        {
            // In a uGUI hierarchy the last sibling is drawn on top of its siblings.
            RectTrans.SetAsLastSibling();
        }

        /// <summary>
        /// 验证Target合法
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        protected virtual bool OnValidateTarget(object target)
        {
            return true;
        }

        private void TargetChanged(object newTarget, object oldTarget)
        {
            this._debugHasTarget = newTarget != null;
            // The order is: unset the old target, set the new one, notify the change, mark dirty;
            // a null on either side skips its hook.
            if (oldTarget != null)
            {
                this.OnTargetUnset(oldTarget);
            }
            if (newTarget != null)
            {
                this.OnTargetSet(newTarget);
            }
            this.OnTargetChanged(newTarget, oldTarget);
            this.SetDirty();
        }

        protected virtual void OnTargetSet(object target)
        {
        }

        protected virtual void OnTargetUnset(object target)
        {
        }

        /// <summary>
        /// 脏了
        /// </summary>
        public void SetDirty()
        {
            this.IsDirty = true;
        }

        /// <summary>
        /// 外界只读的脏标记
        /// </summary>
        public bool IsDirty { get; private set; }

        public void OnPointerEnter(PointerEventData eventData)
        {
            this.OnMouseEnter();
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            this.OnMouseExit();
        }

        /// <summary>
        /// 总在刷新
        /// </summary>
        protected virtual void RefreshAlways()
        {

        }

        /// <summary>
        /// 脏了的时候刷新
        /// </summary>
        protected virtual void RefreshOnDirty()
        {

        }

        /// <summary>
        /// 外界刷新
        /// </summary>
        public void Refresh()
        {
            this._isRrefreshCalled = true;
            this.RefreshAlways();
            // The flag is cleared after RefreshOnDirty, so a SetDirty call made inside it is
            // cleared too.
            if (this.IsDirty)
            {
                this.RefreshOnDirty();
                this.IsDirty = false;
            }
        }

        /// <summary>
        /// 用bool设置open（将调用Open或者Close）
        /// </summary>
        /// <param name="b"></param>
        public void SetOpen(bool b)
        {
            // Skipped when the state already matches, so OpenImpl or CloseImpl run only on a real
            // change.
            if (this.IsOpen != b)
            {
                if (b)
                {
                    this.Open();
                }
                else
                {
                    this.Close();
                }
            }
        }

        public void DetectAndSetDirty<T>(ref T lastDirty, T dirty)
        {
            // Example: lastDirty 3 with dirty 5 stores 5 and marks dirty, and a following call
            // with 5 does nothing. Equality uses the type's default comparer.
            if (!EqualityComparer<T>.Default.Equals(lastDirty, dirty))
            {
                lastDirty = dirty;
                this.SetDirty();
            }
        }
    }

    public static class ViewUtils
    {
        /// <summary>
        /// Example: three views and two targets give views 0 and 1 their targets and open them,
        /// while view 2 gets null and closes.
        /// </summary>
        public static void SetTargetsAndOpen<ViewT, TargetT>(IList<ViewT> views, IList<TargetT> targets)
        where ViewT : View
        where TargetT : class
        {
            SetTargets(views, targets);
            OpenHasTarget(views);
        }

        /// <summary>
        /// 把有Target的界面打开，没target的界面关闭
        /// </summary>
        /// <param name="views"></param>
        public static void OpenHasTarget<ViewT>(IList<ViewT> views) where ViewT : View
        {
            for (int i = 0; i < views.Count; i++)
            {
                if (views[i].Target != null)
                {
                    // Open still respects each view's IsCanOpen.
                    views[i].Open();
                }
                else
                {
                    views[i].Close();
                }
            }
        }

        /// <summary>
        /// 设置所有View的目标，剩下没用目标的设为null
        /// </summary>
        /// <param name="views"></param>
        /// <param name="targets"></param>
        private static void SetTargets<ViewT, TargetT>(IList<ViewT> views, IList<TargetT> targets)
        where ViewT : View
        where TargetT : class
        {
            // Targets beyond the view count are logged and dropped.
            if (views.Count < targets.Count)
            {
                Debug.LogError("View数量不够");
            }
            for (int i = 0; i < views.Count; i++)
            {
                if (i < targets.Count)
                {
                    var view = views[i];

                    view.Target = targets[i];
                }
                else
                {
                    var view = views[i];
                    // Views left without a target get null, which runs OnTargetUnset on any
                    // previous target.
                    view.Target = null;
                }
            }
        }

        /// <summary>
        /// 刷新所有Open的
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="views"></param>
        public static void RefreshOpen<T>(IList<T> views) where T : View
        {
            foreach (var view in views)
            {
                // Closed views are skipped, so their dirty flags wait until they are open and
                // refreshed.
                if (view.IsOpen)
                {
                    view.Refresh();
                }
            }
        }

        public static void CloseAll(IList<View> views)
        {
            foreach (var view in views)
            {
                // Every view in the list is closed, whether or not it has a target.
                view.Close();
            }
        }
    }
}
