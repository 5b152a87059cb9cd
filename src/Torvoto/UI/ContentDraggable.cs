/*
 * Drag-and-drop slot for UI content. While dragging, DragTrans is lifted onto the enclosing Canvas
 * and follows the pointer. On release, the slot under the pointer receives, swaps or combines the
 * content, and then DragTrans goes back. Subclasses supply the content and the rules by overriding
 * Content, IsCanPutContent, IsCanCombineContent, Put and Combine; the base holds no content and
 * accepts everything.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Torvoto.Utils;

namespace Torvoto.UI
{
	/// <summary>
	/// 实现可以拖放的UI组建
	/// </summary>
	public class ContentDraggable: Draggable
    {
        /// <summary>
        /// DragTrans会被设置为拖动开始时的父结点，因此脱离了原来的父结点。
        /// </summary>
        [Tooltip("被拖动的Transform")]
        public Transform DragTrans;

        [Tooltip("可选，拖动完成后回到的位置")]
        public Transform BackTrans;


        /// <summary>
        /// Both fields are saved at drag start; the parent is always restored, but the local
        /// position only when BackTrans is empty.
        /// </summary>
        public Vector3 _originalLocalPos;
        public Transform _originalParent;

        /// <summary>
        /// Null in the base, which HandleDrop treats as an empty slot.
        /// </summary>
        public virtual object Content
        {
            get
            {
                return null;
            }
        }

        public virtual bool IsCanPutContent(object content)
        {
            return true;
        }

        public virtual bool IsCanCombineContent(object content)
        {
            return false;
        }

        public virtual void Put(object content)
        {

        }

        public virtual void Combine(object content)
        {

        }

        /// <summary>
        /// 处理拖放事件。是组件的主要逻辑
        /// </summary>
        /// <param name="end"></param>
        private void HandleDrop(ContentDraggable end)
        {
            // Dropping on nothing or back on the source leaves both slots unchanged.
            if (end != null && end != this)
            {
                // Both contents are read before any Put, so the swap branch still has the target's
                // old content after clearing it.
                object content = this.Content;
                object originalContent = end.Content;
                // Each side must accept the other's content; when the target is empty, the source
                // is asked about null.
                if (!(end.IsCanPutContent(content) && this.IsCanPutContent(end.Content)))
                {
                }
                else if (end.Content == null)
                {
                    // Move: the target is empty, so the source is cleared and the target gets the
                    // content.
                    this.Put(null);
                    end.Put(content);
                }
                else if (end.IsCanCombineContent(content))
                {
                    this.Put(null);
                    end.Combine(content);
                }
                else
                {
                    // Swap example: the source holds A and the target holds B, with no combine
                    // allowed; the target is cleared, the source gets B, then the target gets A.
                    end.Put(null);
                    this.Put(originalContent);
                    end.Put(content);
                }
            }
            else
            {
                // nothing todo
            }
        }

        public override void OnBeginDrag(PointerEventData eventData)
        {
            base.OnBeginDrag(eventData);

            _originalLocalPos = DragTrans.localPosition;
            _originalParent = DragTrans.parent;
            // worldPositionStays true keeps the item in the same on-screen place after it leaves
            // its slot's hierarchy.
            DragTrans.SetParent(DragTrans.GetComponentInRemoteParent<Canvas>().transform, true);
            // The last sibling is drawn over the Canvas's other children.
            DragTrans.SetAsLastSibling();
            // The item under the pointer must not hide the slot it is dropped on from the raycast.
            var group = DragTrans.GetComponent<CanvasGroup>();
            if (group == null) group = DragTrans.gameObject.AddComponent<CanvasGroup>();
            group.blocksRaycasts = false;
        }

        public override void OnEndDrag(PointerEventData eventData)
        {
            base.OnEndDrag(eventData);

            var eventRes = eventData.pointerCurrentRaycast;

            // The first ContentDraggable on the hit object or its parents is the drop target; a
            // miss gives null.
            var end = eventRes.gameObject == null ? null : eventRes.gameObject.GetComponentInParent<ContentDraggable>();
            this.HandleDrop(end);
            // OnBeginDrag guaranteed a CanvasGroup, so this turns raycast hits on the item back
            // on.
            DragTrans.GetComponent<CanvasGroup>().blocksRaycasts = true;

            // The item returns to its slot before its position is reset, so the saved local
            // position applies in the original parent's space.
            DragTrans.SetParent(_originalParent, true);
            if (BackTrans == null)
            {
                DragTrans.localPosition = _originalLocalPos;
            }
            else
            {
                DragTrans.position = BackTrans.position;
            }
        }

        public override void OnDrag(PointerEventData eventData)
        {
            base.OnDrag(eventData);
            this.SetDraggedPos();
        }

        private void SetDraggedPos()
        {
            // The mouse's screen pixel position is written directly as the world position.
            DragTrans.position = Input.mousePosition;
        }
    }
}
