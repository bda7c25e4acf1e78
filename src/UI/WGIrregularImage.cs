/*
 * At Awake, copies the serialized alpha threshold to the Image, so clicks on pixels whose alpha is
 * below it do not hit this image.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    [RequireComponent(typeof(RectTransform), typeof(Image))]
    public class WGIrregularImage : UIWidget
    {
        [SerializeField]
        private float alphaHitTestMinimumThreshold;
        protected override void Awake()
        {
            Image img = GetComponent<Image>();
            if (img != null)
                img.alphaHitTestMinimumThreshold = alphaHitTestMinimumThreshold;
        }
    }
}
