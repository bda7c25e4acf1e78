using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
	/// <summary>
	/// 垂直循环滚动Rect.
	/// </summary>
	[DisallowMultipleComponent]
	[AddComponentMenu("UI/Loop Vertical Scroll Rect", 51)]
	public class UILoopVerticalScrollRect : UILoopScrollRect
	{
		/// <summary>
		/// 返回尺寸大小.
		/// </summary>
		/// <param name="item">Item.</param>
		protected override float GetSize(RectTransform item)
		{

			// Each item takes its height plus the spacing; a grid uses its fixed cell height
			// instead of the item's preferred height.
			float size = contentSpacing;
			if (m_GridLayout != null)
			{
				size += m_GridLayout.cellSize.y;
			}
			else
			{
				size += LayoutUtility.GetPreferredHeight(item);
			}
			return size;
		}

		//返回尺寸矢量.
		protected override float GetDimension(Vector2 vector)
		{
			return vector.y;
		}

		protected override Vector2 GetVector(float value)
		{
			return new Vector2(0, value);
		}

		protected override void Awake()
		{
			base.Awake();

			// -1 makes content positions grow downward along y.
			directionSign = -1;
			GridLayoutGroup layout = content.GetComponent<GridLayoutGroup>();
			// Only column-constrained grids can lay out rows vertically.
			if (layout != null && layout.constraint != GridLayoutGroup.Constraint.FixedColumnCount)
			{
				Debug.LogError("[LoopHorizontalScrollRect] unsupported GridLayoutGroup constraint");
			}
		}
		/// <summary>
		/// 更新边界.
		/// </summary>
		/// <param name="viewBounds">View bounds.</param>
		/// <param name="contentBounds">Content bounds.</param>
		protected override bool UpdateItems(Bounds viewBounds, Bounds contentBounds)
		{
			bool isChange = false;
			// 往哪个方向  出屏幕
			//往下
			if (viewBounds.min.y < contentBounds.min.y + 1)
			{
				// Within one unit of the bottom edge the next item is added at the end.
				float size = NewItemAtEnd();
				//size>0 说明还有新的
				if (size > 0)
				{
					// check if we need to update existing thresholds
					//更新阈值时用到
					if (threshold < size)
					{
						// After each add the threshold becomes 10% above the item size, so a
						// freshly added item is not at once removed as out of view.
						threshold = size * 1.1f;
					}

					isChange = true;
				}

            }
			else if (viewBounds.min.y > contentBounds.min.y + threshold)
			{
				// delete item at end
				float size = DeleteItemAtEnd();
				if (size > 0)
				{
					isChange = true;
				}
			}
			//往上
			if (viewBounds.max.y > contentBounds.max.y - 1)
			{
				// add new items at start
				float size = NewItemAtStart();
				// Both the end and the start are checked, so one call can add or remove at each
				// side.
				if (size > 0)
				{
					// check if we need to update existing thresholds
					if (threshold < size)
					{
						threshold = size * 1.1f;
					}
                    isChange = true;

                }
			}
			else if (viewBounds.max.y < contentBounds.max.y - threshold)
			{
				// delete item at start
				float size = DeleteItemAtStart();
				if (size > 0)
				{
					isChange = true;
				}
			}
			// Reports whether any item was added or removed.
			return isChange;
		}
	}

}
