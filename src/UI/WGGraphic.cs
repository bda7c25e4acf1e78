/*
 * Wraps a Unity Graphic for widgets. Subclasses override graphic, because the base returns null
 * and both properties dereference it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    public class WGGraphic :  UIWidget
    {
        protected virtual Graphic graphic { get { return null; } }

        public bool RaycastTarget
        {
            set
            {
                // Skips the write when the value is unchanged.
                if (graphic.raycastTarget == value) return;
                graphic.raycastTarget = value;
            }
        }

        public Color Color
        {
            get { return graphic.color; }
            set { graphic.color = value; }
        }
    }
}
