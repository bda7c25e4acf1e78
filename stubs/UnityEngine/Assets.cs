// Stand-in for the UnityEngine asset types (Unity engine): Texture, Texture2D, Sprite, Material, Shader,
// Font, Mesh, TextAsset, AudioClip, AnimationClip, RuntimeAnimatorController, AnimatorOverrideController.
// With no art on disk they are named placeholders that hold the values set on them.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Sprite.Placeholder builds a 1×1 sprite on a 1×1 texture with the same name, and a TextAsset
    /// decodes its stored bytes again on each read of text.
    /// </summary>
    public class Texture : Object
    {
        public virtual int width { get; set; } = 1;
        public virtual int height { get; set; } = 1;
    }

    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>
        /// Format and mipChain are dropped here; a Unity Texture2D keeps the format it was made
        /// with.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        /// <summary>No image decoding: keeps the size and reports whether there were bytes.</summary>
        public bool LoadImage(byte[] data) => data != null && data.Length > 0;
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Rect textureRect => rect;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { texture = texture, rect = rect, name = texture != null ? texture.name : "" };
        internal static Sprite Placeholder(string name) => new Sprite { name = name, texture = new Texture2D(1, 1) { name = name }, rect = new Rect(0, 0, 1, 1) };
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Vector4> s_Globals = new Dictionary<string, Vector4>();
        public static void SetGlobalVector(string name, Vector4 value) => s_Globals[name] = value;
    }

    public class Material : Object
    {
        /// <summary>
        /// The shader is dropped here; Unity's constructor makes a material that uses it.
        /// </summary>
        public Material(Shader shader) { }
    }

    public sealed class Font : Object { }
    public sealed class Mesh : Object { }

    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
        /// <summary>The file as UTF-8 without its byte-order mark.</summary>
        public string text
        {
            get
            {
                int start = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, start, m_Bytes.Length - start);
            }
        }
        public byte[] bytes => m_Bytes;
        public override string ToString() => text;
    }

    public sealed class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public sealed class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public class RuntimeAnimatorController : Object { }

    /// <summary>Clips overridden by name; an original clip is known only once an override for it was set.</summary>
    public sealed class AnimatorOverrideController : RuntimeAnimatorController
    {
        readonly Dictionary<string, AnimationClip> m_Overrides = new Dictionary<string, AnimationClip>();
        public AnimatorOverrideController() { }
        public AnimatorOverrideController(RuntimeAnimatorController controller) { runtimeAnimatorController = controller; }
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public AnimationClip this[string name] { get => m_Overrides.TryGetValue(name, out var c) ? c : null; set => m_Overrides[name] = value; }
        public AnimationClip this[AnimationClip clip] { get => this[clip.name]; set => this[clip.name] = value; }
        public void GetOverrides(List<KeyValuePair<AnimationClip, AnimationClip>> overrides)
        {
            overrides.Clear();
            foreach (var kv in m_Overrides) overrides.Add(new KeyValuePair<AnimationClip, AnimationClip>(new AnimationClip { name = kv.Key }, kv.Value));
        }
    }
}
