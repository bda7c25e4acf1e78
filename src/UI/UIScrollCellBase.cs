/*
 * A button used as a cell of a UILoopScrollRect. ScrollCellIndex binds the cell to a data index
 * and its owning scroll rect, and ScrollCellReturn unbinds it. The pointer and selection overrides
 * run the base Button behaviour first, then report the bound index to the scroll rect's callbacks.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Fenratro.UI
{
    public class UIScrollCellBase : Button
    {
        public UILoopScrollRect scrollRect;
        public Button cellBtn;
        public Text text;

        /// <summary>
        /// Data index of the row this cell shows, -1 until bound; cells are reused, so it changes
        /// with each ScrollCellIndex call.
        /// </summary>
        int realIndex = -1;

        public virtual void ScrollCellIndex(int idx, UILoopScrollRect scrollrect)
        {
            realIndex = idx;
            scrollRect = scrollrect;
        }

        public virtual void ScrollCellReturn()
        {
            // With the owner cleared, events still run the Button behaviour but no longer reach
            // the scroll callbacks.
            scrollRect = null;
        }

        public virtual void SetCellView(object param) { }

        /// <summary>
        /// A keyboard or gamepad submit and a mouse click both report through OnClickItem, so the
        /// owner sees a single click path.
        /// </summary>
        public override void OnSubmit(BaseEventData eventData)
        {
            
            base.OnSubmit(eventData);
            if (scrollRect != null)
                scrollRect.OnClickItem?.Invoke(realIndex);
            Debug.Log(gameObject.name + " 被點到");
        }

        public override void OnPointerClick(PointerEventData eventData)
        {
            base.OnPointerClick(eventData);
            if (scrollRect != null)
                scrollRect.OnClickItem?.Invoke(realIndex);
            Debug.Log(gameObject.name + " 被點到");
        }

        public override void OnSelect(BaseEventData eventData)
		{
            base.OnSelect(eventData);
            if (scrollRect != null)
                scrollRect.OnSelect?.Invoke(realIndex);
            Debug.Log(gameObject.name + " 被滑進");
        }

        public override void OnPointerEnter(PointerEventData eventData)
        {
            base.OnPointerEnter(eventData);
            if (scrollRect != null)
                scrollRect.OnEnter?.Invoke(realIndex);
            Debug.Log(gameObject.name + " 被滑進");
        }

        /// <summary>
        /// Exit reports no index, unlike the other events.
        /// </summary>
        public override void OnPointerExit(PointerEventData eventData)
        {
            base.OnPointerExit(eventData);
            if (scrollRect != null)
                scrollRect.OnExit?.Invoke();
            Debug.Log(gameObject.name + " 被滑出");
        }

        protected override void DoStateTransition(SelectionState state, bool instant)
        {
            base.DoStateTransition(state, instant);
        }
    }
}
