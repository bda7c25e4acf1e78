// Stand-in for Unity's BaseMeshEffect and VertexHelper (UnityEngine.UI): a component that edits
// the mesh of the Graphic beside it, and the list of vertices and triangles it edits.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class BaseMeshEffect : UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }

    public class VertexHelper
    {
        private readonly List<Vector3> positions = new List<Vector3>();
        private readonly List<Color> colors = new List<Color>();
        private readonly List<Vector2> uvs = new List<Vector2>();
        private readonly List<int> indices = new List<int>();

        public void Clear()
        {
            positions.Clear(); colors.Clear(); uvs.Clear(); indices.Clear();
        }

        public void AddVert(Vector3 position, Color color, Vector2 uv0)
        {
            positions.Add(position); colors.Add(color); uvs.Add(uv0);
        }

        public void AddTriangle(int idx0, int idx1, int idx2)
        {
            indices.Add(idx0); indices.Add(idx1); indices.Add(idx2);
        }
    }
}
