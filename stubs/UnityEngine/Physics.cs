// Stand-in for UnityEngine physics (Unity engine): Collider, BoxCollider, CapsuleCollider, Rigidbody,
// Physics. There is no simulation: components hold their values and every query hits nothing.
using System;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    public class Collider : Component
    {
        public bool isTrigger { get; set; }
    }
    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
    }
    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
    }

    public class Rigidbody : Component
    {
        public float mass { get; set; } = 1f;
        public RigidbodyConstraints constraints { get; set; }
        /// <summary>
        /// This sets the transform at once, while Unity's MovePosition moves the body during the
        /// next physics step.
        /// </summary>
        public void MovePosition(Vector3 p) => transform.position = p;
    }
    [Flags] public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { hitInfo = default; return false; }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { hitInfo = default; return false; }
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers) { hitInfo = default; return false; }
    }

    public static class GeometryUtility
    {
        /// <summary>The six planes (left, right, bottom, top, near, far) of the camera's view, normals inwards.</summary>
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            var m = camera.projectionMatrix * camera.worldToCameraMatrix;
            Plane P(Vector4 r)
            {
                var n = new Vector3(r.x, r.y, r.z);
                float len = n.magnitude;
                return new Plane(n / len, r.w / len);
            }
            Vector4 r0 = m.GetRow(0), r1 = m.GetRow(1), r2 = m.GetRow(2), r3 = m.GetRow(3);
            return new[] { P(r3 + r0), P(r3 - r0), P(r3 + r1), P(r3 - r1), P(r3 + r2), P(r3 - r2) };
        }

        /// <summary>True when the box is inside or crosses every plane.</summary>
        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            foreach (var p in planes)
            {
                var n = p.normal;
                var far = new Vector3(n.x >= 0 ? bounds.max.x : bounds.min.x, n.y >= 0 ? bounds.max.y : bounds.min.y, n.z >= 0 ? bounds.max.z : bounds.min.z);
                if (p.GetDistanceToPoint(far) < 0f) return false;
            }
            return true;
        }
    }
}
