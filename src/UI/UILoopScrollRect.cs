using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Fenratro.UI
{
    /// <summary>
    /// Scroll list that keeps cells only for the data rows in view: cells are made from the cell
    /// prefab at the end or the start as the view reaches them and removed once they fall out of
    /// it. Subclasses give the scroll axis; each cell's UIScrollCellBase learns the row it shows.
    /// </summary>
    public abstract class UILoopScrollRect : UIBehaviour
    {
        public RectTransform content;

        [SerializeField] protected RectTransform viewport;

        [SerializeField] protected GameObject cellPrefab;

        /// <summary>
        /// Number of data rows.
        /// </summary>
        public int totalCount;

        [SerializeField] protected float contentSpacing;

        public Action<int> OnClickItem;
        public Action<int> OnSelect;
        public Action<int> OnEnter;
        public Action OnExit;

        protected GridLayoutGroup m_GridLayout;

        /// <summary>
        /// How far past the view a cell may lie before it is removed.
        /// </summary>
        protected float threshold = 0;

        /// <summary>
        /// +1 when content grows along the axis, -1 when against it.
        /// </summary>
        protected int directionSign = 1;

        /// <summary>
        /// First data row with a cell, and one past the last.
        /// </summary>
        protected int itemTypeStart = 0;
        protected int itemTypeEnd = 0;

        /// <summary>
        /// Length of content that the cells take, from the start of the first cell.
        /// </summary>
        private float contentLength;

        protected override void Awake()
        {
            if (viewport == null) viewport = GetComponent<RectTransform>();
            m_GridLayout = content.GetComponent<GridLayoutGroup>();
        }

        protected abstract float GetSize(RectTransform item);

        protected abstract float GetDimension(Vector2 vector);

        protected abstract Vector2 GetVector(float value);

        protected abstract bool UpdateItems(Bounds viewBounds, Bounds contentBounds);

        /// <summary>
        /// Drops every cell and fills the view again from the first row.
        /// </summary>
        public void RefillCells()
        {
            for (int i = content.childCount - 1; i >= 0; i--)
                ReturnCell(content.GetChild(i));
            itemTypeStart = itemTypeEnd = 0;
            contentLength = 0;
            content.anchoredPosition = Vector2.zero;
            LateUpdate();
        }

        protected virtual void LateUpdate()
        {
            // Adds or removes one cell a side per pass until the cells match the view.
            for (int i = 0; i < 100; i++)
            {
                float start = -GetDimension(content.anchoredPosition);
                float viewLength = Mathf.Abs(GetDimension(viewport.rect.size));
                var viewBounds = new Bounds(GetVector(start + directionSign * viewLength / 2), GetVector(viewLength));
                var contentBounds = new Bounds(GetVector(directionSign * contentLength / 2), GetVector(contentLength));
                if (!UpdateItems(viewBounds, contentBounds)) break;
            }
        }

        protected float NewItemAtEnd()
        {
            if (itemTypeEnd >= totalCount) return 0;
            RectTransform cell = NewCell(itemTypeEnd);
            cell.SetAsLastSibling();
            itemTypeEnd++;
            float size = GetSize(cell);
            contentLength += size;
            return size;
        }

        protected float NewItemAtStart()
        {
            if (itemTypeStart <= 0) return 0;
            itemTypeStart--;
            RectTransform cell = NewCell(itemTypeStart);
            cell.SetAsFirstSibling();
            float size = GetSize(cell);
            contentLength += size;
            return size;
        }

        protected float DeleteItemAtEnd()
        {
            if (itemTypeEnd - itemTypeStart <= 1) return 0;
            Transform cell = content.GetChild(content.childCount - 1);
            float size = GetSize(cell as RectTransform);
            ReturnCell(cell);
            itemTypeEnd--;
            contentLength -= size;
            return size;
        }

        protected float DeleteItemAtStart()
        {
            if (itemTypeEnd - itemTypeStart <= 1) return 0;
            Transform cell = content.GetChild(0);
            float size = GetSize(cell as RectTransform);
            ReturnCell(cell);
            itemTypeStart++;
            contentLength -= size;
            return size;
        }

        private RectTransform NewCell(int index)
        {
            GameObject cell = Instantiate(cellPrefab);
            cell.transform.SetParent(content, false);
            cell.GetComponent<UIScrollCellBase>()?.ScrollCellIndex(index, this);
            return cell.GetComponent<RectTransform>();
        }

        private void ReturnCell(Transform cell)
        {
            cell.GetComponent<UIScrollCellBase>()?.ScrollCellReturn();
            cell.SetParent(null);
            Destroy(cell.gameObject);
        }
    }
}
