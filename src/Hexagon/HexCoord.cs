using System;
using UnityEngine;

namespace Fenratro.Hexagon
{
    /// <summary>
    /// Cube coordinate of a hex cell (X + Y + Z = 0). The key "X,Y,Z" names a cell in the grid.
    /// </summary>
    [Serializable]
    public struct HexCoord : IEquatable<HexCoord>
    {
        private static readonly int[,] directions =
        {
            { 1, 0, -1 }, { 1, -1, 0 }, { 0, -1, 1 }, { -1, 0, 1 }, { -1, 1, 0 }, { 0, 1, -1 }
        };

        public int X;
        public int Y;
        public int Z;

        public HexCoord(int x, int y, int z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>
        /// Rebuilds a coordinate saved as (X, Z); Y follows from the two.
        /// </summary>
        public HexCoord(Vector2 saved)
        {
            X = Mathf.RoundToInt(saved.x);
            Z = Mathf.RoundToInt(saved.y);
            Y = -X - Z;
        }

        public string Key => GetKey();

        public string GetKey() => $"{X},{Y},{Z}";

        public HexCoord NeighborCoord(HexDirtion dir, int distance = 1)
        {
            int d = (int)dir;
            return new HexCoord(X + directions[d, 0] * distance, Y + directions[d, 1] * distance, Z + directions[d, 2] * distance);
        }

        public string NeighborKey(HexDirtion dir, int distance = 1) => NeighborCoord(dir, distance).GetKey();

        /// <summary>
        /// The direction from this cell toward target: exact when target is on one of the six
        /// straight lines, otherwise the line that passes closest to it.
        /// </summary>
        public HexDirtion Direction(HexCoord target)
        {
            int distance = Distance(this, target);
            HexDirtion best = HexDirtion.East;
            int bestDistance = int.MaxValue;
            for (int d = 0; d < 6; d++)
            {
                int off = Distance(NeighborCoord((HexDirtion)d, distance), target);
                if (off < bestDistance)
                {
                    bestDistance = off;
                    best = (HexDirtion)d;
                }
            }
            return best;
        }

        public static int Distance(HexCoord a, HexCoord b)
        {
            return (Math.Abs(a.X - b.X) + Math.Abs(a.Y - b.Y) + Math.Abs(a.Z - b.Z)) / 2;
        }

        /// <summary>
        /// Centre of the hex on the plane; X is the first axis and Y the second of the result.
        /// </summary>
        public static Vector2 HexToPixel(HexCoord hex, Vector2 origin, HexOrientation o, float size)
        {
            float x = (o.f0 * hex.X + o.f1 * hex.Y) * size;
            float y = (o.f2 * hex.X + o.f3 * hex.Y) * size;
            return new Vector2(x + origin.x, y + origin.y);
        }

        /// <summary>
        /// The hex whose area holds the point, by rounding the fractional cube coordinate.
        /// </summary>
        public static HexCoord PixelToHex(Vector2 point, Vector2 origin, HexOrientation o, float size)
        {
            float px = (point.x - origin.x) / size;
            float py = (point.y - origin.y) / size;
            float q = o.b0 * px + o.b1 * py;
            float r = o.b2 * px + o.b3 * py;
            float s = -q - r;
            int rq = Mathf.RoundToInt(q);
            int rr = Mathf.RoundToInt(r);
            int rs = Mathf.RoundToInt(s);
            float dq = Mathf.Abs(rq - q);
            float dr = Mathf.Abs(rr - r);
            float ds = Mathf.Abs(rs - s);
            if (dq > dr && dq > ds) rq = -rr - rs;
            else if (dr > ds) rr = -rq - rs;
            else rs = -rq - rr;
            return new HexCoord(rq, rr, rs);
        }

        public bool Equals(HexCoord other) => X == other.X && Y == other.Y && Z == other.Z;

        public override bool Equals(object obj) => obj is HexCoord other && Equals(other);

        public override int GetHashCode() => (X * 397) ^ (Y * 31) ^ Z;

        public override string ToString() => GetKey();
    }
}
