// Stand-in for UnityEngine.Camera (Unity engine): holds its values; screen/world conversions are plain
// perspective (or orthographic) math over Screen's size. Camera.main = the enabled camera tagged MainCamera.
using System.Linq;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        /// <summary>
        /// Always the full screen width and height here, since this stub has no viewport rect or
        /// target texture; Unity's pixel size follows both.
        /// </summary>
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public float aspect => (float)Screen.width / Screen.height;

        Matrix4x4 Projection => orthographic
            ? Matrix4x4.Ortho(-orthographicSize * aspect, orthographicSize * aspect, -orthographicSize, orthographicSize, nearClipPlane, farClipPlane)
            : Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
        /// <summary>World to camera space: Unity's camera looks down -Z in view space.</summary>
        public Matrix4x4 worldToCameraMatrix => Matrix4x4.Scale(new Vector3(1, 1, -1)) * transform.worldToLocalMatrix;
        public Matrix4x4 projectionMatrix => Projection;

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var view = worldToCameraMatrix.MultiplyPoint3x4(p);
            var clip = Projection * new Vector4(view.x, view.y, view.z, 1f);
            float w = clip.w == 0f ? 1f : clip.w;
            return new Vector3((clip.x / w + 1f) * 0.5f, (clip.y / w + 1f) * 0.5f, -view.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var v = WorldToViewportPoint(p);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            var near = (Projection * worldToCameraMatrix).inverse * new Vector4(v.x * 2f - 1f, v.y * 2f - 1f, -1f, 1f);
            var nearPoint = (Vector3)near / near.w;
            var fwd = transform.forward;
            if (orthographic) return nearPoint + fwd * (v.z - nearClipPlane);
            var dir = (nearPoint - transform.position).normalized;
            return transform.position + dir * (v.z / Mathf.Max(1E-6f, Vector3.Dot(dir, fwd)));
        }
        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z);
        public Ray ViewportPointToRay(Vector3 v) => orthographic
            ? new Ray(ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane)), transform.forward)
            : new Ray(transform.position, ViewportToWorldPoint(new Vector3(v.x, v.y, 1f)) - transform.position);
        public Ray ScreenPointToRay(Vector3 p) => ViewportPointToRay(ScreenToViewportPoint(p));
    }

    /// <summary>
    /// Has no members here, unlike Unity's RenderTexture, which has constructors, width, height,
    /// format and Create.
    /// </summary>
    public sealed class RenderTexture : Texture
    {
    }
}
