using UnityEngine;

namespace Fenratro.Hexagon
{
    /// <summary>
    /// Conversion matrices between cube coordinates and the plane for pointy-top and flat-top
    /// layouts, with the Y rotation that the cell model needs for each.
    /// </summary>
    public class HexOrientation
    {
        private static readonly float Sqrt3 = Mathf.Sqrt(3f);

        public static readonly HexOrientation layout_pointy = new HexOrientation(
            Sqrt3, Sqrt3 / 2f, 0f, 1.5f,
            Sqrt3 / 3f, -1f / 3f, 0f, 2f / 3f, 0f);

        public static readonly HexOrientation layout_flat = new HexOrientation(
            1.5f, 0f, Sqrt3 / 2f, Sqrt3,
            2f / 3f, 0f, -1f / 3f, Sqrt3 / 3f, 30f);

        public readonly float f0, f1, f2, f3;
        public readonly float b0, b1, b2, b3;

        /// <summary>
        /// Y rotation in degrees given to a cell model laid out with this orientation.
        /// </summary>
        public readonly float hexangle;

        private HexOrientation(float f0, float f1, float f2, float f3, float b0, float b1, float b2, float b3, float hexangle)
        {
            this.f0 = f0; this.f1 = f1; this.f2 = f2; this.f3 = f3;
            this.b0 = b0; this.b1 = b1; this.b2 = b2; this.b3 = b3;
            this.hexangle = hexangle;
        }
    }
}
