using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Fenratro.UI
{
    /// <summary>
    /// Scroll list that shows any number of data rows with the few entries placed under its
    /// content: each entry is moved to the row it stands for and refilled through OnItemUpdated
    /// whenever the content moves or the data count changes. This component sits on the content.
    /// </summary>
    public abstract class WGInfiniteScroll : UIWidget
    {
        public enum Direction
        {
            Vertical = 0,
            Horizontal = 1,
        }

        [System.Serializable]
        public class ItemEvent : UnityEvent<IScrollItme> { }

        [SerializeField] protected ScrollRect scrollRect;

        [SerializeField] protected Direction direction = Direction.Vertical;

        /// <summary>
        /// Size of one entry along the scroll direction.
        /// </summary>
        [SerializeField] protected float itemSize = 100f;

        /// <summary>
        /// Asks the form to fill an entry for its Index.
        /// </summary>
        public ItemEvent OnItemUpdated = new ItemEvent();

        protected int dataCount;

        protected RectTransform rectTransform;

        private List<IScrollItme> items = new List<IScrollItme>();

        private Vector2 lastPosition;

        /// <summary>
        /// How many entries the list has to show rows with.
        /// </summary>
        public int DisPlayCount => items.Count;

        /// <summary>
        /// Whether the player may scroll the list.
        /// </summary>
        public bool IsEnable
        {
            get { return scrollRect == null || scrollRect.enabled; }
            set { if (scrollRect != null) scrollRect.enabled = value; }
        }

        protected override void Awake()
        {
            rectTransform = GetComponent<RectTransform>();
            items = GetComponentsInChildren<MonoBehaviour>(true).OfType<IScrollItme>().ToList();
            if (scrollRect == null)
                scrollRect = GetComponentInParent<ScrollRect>();
            ScrollSetting();
        }

        /// <summary>
        /// Sets the scroll rect's movement for this kind of list.
        /// </summary>
        protected virtual void ScrollSetting()
        {
        }

        /// <summary>
        /// Steps the content by value rows, kept inside the data.
        /// </summary>
        public virtual void Movement(int value)
        {
            float max = Mathf.Max(0, itemSize * (dataCount - DisPlayCount));
            if (direction == Direction.Vertical)
            {
                float y = Mathf.Clamp(rectTransform.anchoredPosition.y + itemSize * value, 0, max);
                rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, y);
            }
            else
            {
                float x = Mathf.Clamp(rectTransform.anchoredPosition.x - itemSize * value, -max, 0);
                rectTransform.anchoredPosition = new Vector2(x, rectTransform.anchoredPosition.y);
            }
        }

        /// <summary>
        /// Takes the new data count (-1 keeps the current one) and refills every entry; isRest
        /// brings the content back to the first row.
        /// </summary>
        public virtual void UpdateWidget(int dataCount = -1, bool isRest = false)
        {
            if (dataCount >= 0) this.dataCount = dataCount;
            if (isRest) rectTransform.anchoredPosition = Vector2.zero;
            Refresh();
        }

        /// <summary>
        /// Fills an entry whose Index is a data row, hides it otherwise.
        /// </summary>
        protected virtual void UpdateItem(IScrollItme scrollItem)
        {
            if (scrollItem.Index >= 0 && scrollItem.Index < dataCount)
                OnItemUpdated.Invoke(scrollItem);
            else
                scrollItem.UpdateWidget(null);
        }

        protected virtual void LateUpdate()
        {
            if (rectTransform.anchoredPosition != lastPosition)
                Refresh();
        }

        private bool refreshing;

        /// <summary>
        /// An item's update that asks for a refresh of this same scroll (its own data changed)
        /// is not re-entered: the items are being filled already.
        /// </summary>
        private void Refresh()
        {
            if (refreshing) return;
            refreshing = true;
            try { Fill(); }
            finally { refreshing = false; }
        }

        /// <summary>
        /// Places each entry on the row it stands for, from the first row in view.
        /// </summary>
        private void Fill()
        {
            lastPosition = rectTransform.anchoredPosition;
            float offset = direction == Direction.Vertical ? lastPosition.y : -lastPosition.x;
            int first = Mathf.FloorToInt(offset / itemSize);
            for (int i = 0; i < items.Count; i++)
            {
                IScrollItme item = items[i];
                int row = first + i;
                item.RectTransform.anchoredPosition = direction == Direction.Vertical
                    ? new Vector2(0, -row * itemSize)
                    : new Vector2(row * itemSize, 0);
                item.Index = row;
                UpdateItem(item);
            }
        }
    }
}
