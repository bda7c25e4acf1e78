/*
 * An infinite scroll made finite: movement is clamped, and each update sets the content size along
 * the scroll axis to itemSize times dataCount before the base update runs. For example, 20 units
 * and 5 items give 100.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    public class WGLimitedScroll : WGInfiniteScroll
    {
        protected override void ScrollSetting()
        {
            scrollRect.movementType = ScrollRect.MovementType.Clamped;
        }

        public override void UpdateWidget(int dataCount = -1, bool isRest = false)
        {
            Vector2 size = rectTransform.sizeDelta;
            if (direction == Direction.Vertical) size.y = itemSize * dataCount;
            else size.x = itemSize * dataCount;
            rectTransform.sizeDelta = size;
            base.UpdateWidget(dataCount, isRest);
        }
    }
}
