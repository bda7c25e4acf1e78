using System;
using DG.Tweening;
using UnityEngine.UI;

namespace Fenratro.UI
{
    /// <summary>
    /// A full-screen black image over everything: DoFade(false) fades it in so the screen goes
    /// black, DoFade(true) fades it away; onComplete runs when the fade ends.
    /// </summary>
    public class UIBlackScreen : UIForm
    {
        public Image Black;

        public void DoFade(bool fadeIn, float time, Action onComplete)
        {
            Black.DOKill();
            Black.DOFade(fadeIn ? 0 : 1, time).OnComplete(() =>
            {
                Black.raycastTarget = !fadeIn;
                onComplete?.Invoke();
            });
        }
    }
}
