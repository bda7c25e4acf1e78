// Stand-in for Unity's Canvas (namespace UnityEngine, UI module): marks the root of a UI tree.
// Written beside the UI stand-in; nothing is drawn.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        /// <summary>The outermost canvas above this one (itself when it has none).</summary>
        public Canvas rootCanvas
        {
            get
            {
                Canvas root = this;
                for (Transform t = transform.parent; t != null; t = t.parent)
                {
                    var c = t.GetComponent<Canvas>();
                    if (c != null) root = c;
                }
                return root;
            }
        }
    }
}
