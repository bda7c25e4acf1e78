// Stand-in for Unity's Image and RawImage (UnityEngine.UI): hold the sprite or texture they show
// and how an Image fills.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        public enum Type { Simple = 0, Sliced = 1, Tiled = 2, Filled = 3 }

        public Sprite sprite;
        public Type type = Type.Simple;
        public float alphaHitTestMinimumThreshold;

        [SerializeField] private float m_FillAmount = 1f;

        /// <summary>How much of a Filled image shows, kept between 0 and 1.</summary>
        public float fillAmount
        {
            get => m_FillAmount;
            set => m_FillAmount = Mathf.Clamp01(value);
        }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
    }
}
