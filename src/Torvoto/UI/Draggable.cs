/*
 * Base component that registers for the EventSystem's begin-drag, drag and end-drag callbacks with
 * empty virtual handlers that subclasses override.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Torvoto.UI
{
    public class Draggable : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public virtual void OnBeginDrag(PointerEventData eventData)
        {
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
        }
    }
}
