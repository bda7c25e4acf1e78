// Stand-in for UnityEngine rendering components (Unity engine): Renderer, MeshRenderer, SkinnedMeshRenderer,
// MeshFilter, Light. Nothing is drawn; they hold the values set on them (bounds: a point at the object).
namespace UnityEngine
{
    public class Renderer : Component
    {
        public Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }
    public class MeshRenderer : Renderer { }
    public class MeshFilter : Component { }
    public class SkinnedMeshRenderer : Renderer { }

    public sealed class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
    }
}
