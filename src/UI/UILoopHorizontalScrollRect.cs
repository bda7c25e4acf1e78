/*
 * Horizontal version of a looping scroll rect. It supplies the x-axis measurements the base class
 * works with, and on each call it decides whether to add or remove one item at each end of the
 * content. GetSize, GetDimension and GetVector convert between items, vectors and a single scalar
 * along x; GetVector negates the value. UpdateItems compares the view bounds with the content
 * bounds, using a threshold that grows to fit the largest item added, so items are not removed
 * right after being added.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    [DisallowMultipleComponent]
    [AddComponentMenu("UI/Loop Horizontal Scroll Rect", 50)]
    public class UILoopHorizontalScrollRect : UILoopScrollRect
    {
        /// <summary>
        /// Gives the item's extent along x, including spacing. With a grid layout every item counts
        /// as the grid's cell width; otherwise the item's preferred width is used. For example,
        /// spacing 4 and cell width 100 gives 104.
        /// </summary>
        protected override float GetSize(RectTransform item)
        {
            float size = contentSpacing;
            if (m_GridLayout != null)
            {
                size += m_GridLayout.cellSize.x;
            }
            else
            {
                size += LayoutUtility.GetPreferredWidth(item);
            }
            return size;
        }

        protected override float GetDimension(Vector2 vector)
        {
            return vector.x;
        }

        protected override Vector2 GetVector(float value)
        {
            return new Vector2(-value, 0);
        }

        protected override void Awake()
        {
            base.Awake();

            // This is assigned after base.Awake, so this value wins over anything base.Awake sets.
            directionSign = 1;
            GridLayoutGroup layout = content.GetComponent<GridLayoutGroup>();
            // Only a grid constrained to a fixed row count is accepted; any other constraint is
            // logged as an error, but Awake still completes.
            if (layout != null && layout.constraint != GridLayoutGroup.Constraint.FixedRowCount)
            {
                Debug.LogError("[LoopHorizontalScrollRect] unsupported GridLayoutGroup constraint");
            }
        }

        /// <summary>
        /// Changes at most one item at each end per call and returns true if any add or delete
        /// reported a positive size.
        /// </summary>
        protected override bool UpdateItems(Bounds viewBounds, Bounds contentBounds)
        {
            bool changed = false;
            if (viewBounds.max.x > contentBounds.max.x)
            {
                float size = NewItemAtEnd();
                if (size > 0)
                {
                    // The threshold keeps deletion away from the edge. If an item of size 100 is
                    // added while the threshold is below 100, the threshold becomes 110, so
                    // content must reach more than 110 past the view before an end item is
                    // deleted.
                    if (threshold < size)
                        threshold = size * 1.1f;

                    changed = true;
                }
            }
            else if (viewBounds.max.x < contentBounds.max.x - threshold)
            {
                // An end item is deleted only when the content extends past the view's right edge
                // by more than the threshold.
                float size = DeleteItemAtEnd();
                if (size > 0)
                    changed = true;
            }

            // The start side mirrors the end side, using the left edges of the view and the
            // content.
            if (viewBounds.min.x < contentBounds.min.x)
            {
                float size = NewItemAtStart();
                if (size > 0)
                {
                    if (threshold < size)
                        threshold = size * 1.1f;

                    changed = true;
                }
            }
            else if (viewBounds.min.x > contentBounds.min.x + threshold)
            {
                float size = DeleteItemAtStart();
                if (size > 0)
                    changed = true;
            }

            return changed;
        }
    }
}
