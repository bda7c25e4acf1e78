/*
 * Scroll list that wraps around. Movement steps the content by whole items and jumps to the other
 * end when it passes either limit, and UpdateItem maps unbounded item indexes back into the data
 * range. The previous/next arrows and scrolling are enabled only when there are more items than
 * fit on screen.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
	public class WGLoopScroll : WGInfiniteScroll
	{
		[SerializeField] private GameObject previous;
		[SerializeField] private GameObject next;

		protected override void OnDisable()
		{
			base.OnDisable();
			previous.SetActive(false);
			next.SetActive(false);
		}

		protected override void ScrollSetting()
		{
			// Unrestricted movement lets the content pass its ends, so the wrap checks in Movement
			// decide where it lands.
			scrollRect.movementType = ScrollRect.MovementType.Unrestricted;
		}

		public override void Movement(int value)
		{
			Vector2 offset = (direction == Direction.Vertical)
			? new Vector2(0, itemSize * -value)
			: new Vector2(itemSize * -value, 0);
			rectTransform.anchoredPosition += offset;

			if (direction == Direction.Vertical)
			{
				// Example: itemSize 100 and dataCount 5 give max 400. A move of -1 from y 400
				// reaches 500 and resets to 0, and a move of 1 from 0 reaches -100 and jumps to
				// 400.
				float max = itemSize * (dataCount - 1);
				int min = 0;
				if (rectTransform.anchoredPosition.y > max)
				{
					rectTransform.anchoredPosition = Vector2.zero;
				}
				else if (rectTransform.anchoredPosition.y < min)
				{
					rectTransform.anchoredPosition = new Vector2(0, max);
				}
			}
			else
			{
				// Horizontal content runs over negative x, so the same wrap uses the range -max to
				// 0.
				float max = itemSize * (dataCount - 1);
				int min = 0;
				if (rectTransform.anchoredPosition.x < -max)
				{
					rectTransform.anchoredPosition = Vector2.zero;
				}
				else if (rectTransform.anchoredPosition.x > min)
				{
					rectTransform.anchoredPosition = new Vector2(-max, 0);
				}
			}
		}

		public override void UpdateWidget(int dataCount = -1, bool isRest = false)
		{
			base.UpdateWidget(dataCount, isRest);
			bool isEnable = (dataCount != 0 && dataCount > DisPlayCount) ? true : false;
			IsEnable = isEnable;
			previous.SetActive(isEnable);
			next.SetActive(isEnable);
		}

		protected override void UpdateItem(IScrollItme scrollItem)
		{
			int dataIndex = -1;
			var index = scrollItem.Index;
			// Only a looping list remaps. The C# remainder keeps the sign, so with dataCount 5,
			// index -1 maps to 4, -5 maps to 0 and 7 maps to 2.
			if (dataCount > DisPlayCount)
			{
				if (index < 0)
				{
					int temp = index % dataCount;
					dataIndex = temp == 0 ? 0 : dataCount + temp;
				}
				else if (index >= dataCount)
				{
					dataIndex = index % dataCount;
				}
				else
				{
					dataIndex = index;
				}
			}
			else
			{
				dataIndex = index;
			}

			// The item's index is replaced before the base binds data, so the base reads a
			// position inside the data range.
			scrollItem.Index = dataIndex;
			base.UpdateItem(scrollItem);
		}
	}
}
