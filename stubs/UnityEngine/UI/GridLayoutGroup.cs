// Stand-in for Unity's GridLayoutGroup (UnityEngine.UI): holds the cell size, spacing and the
// row or column constraint of a grid; nothing is laid out.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class GridLayoutGroup : UIBehaviour
    {
        public enum Constraint { Flexible = 0, FixedColumnCount = 1, FixedRowCount = 2 }

        public Vector2 cellSize = new Vector2(100, 100);
        public Constraint constraint;
    }
}
