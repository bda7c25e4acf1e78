/*
 * Passes an animation event on to onAnimationFinish, and does nothing when no callback is set.
 */
using System;

namespace Fenratro.UI
{
    public class WGAnimationFinish : UIWidget
    {
        public Action onAnimationFinish;

        public void OnAnimationFinish()
        {
            onAnimationFinish?.Invoke();
        }
    }
}
