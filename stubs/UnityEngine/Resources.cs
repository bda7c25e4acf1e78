// Stand-in for UnityEngine.Resources (Unity engine): loads from the Resources root ($RESOURCES_ROOT or the
// first Assets/Resources found from the working directory upwards). `path.*` gives a TextAsset; a .prefab
// JSON file gives a GameObject view (a template: Instantiate makes the live copy); art with no file is a
// blank placeholder named after its path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static string s_Root;
        static readonly Dictionary<(string, Type), Object> s_Cache = new Dictionary<(string, Type), Object>();

        /// <summary>Types that are art: with no file they load as a named blank placeholder.</summary>
        static readonly Type[] s_ArtTypes =
        {
            typeof(Sprite), typeof(Texture2D), typeof(Texture), typeof(AudioClip), typeof(AnimationClip), typeof(Material), typeof(Shader), typeof(Font),
            typeof(Mesh), typeof(RuntimeAnimatorController), typeof(AnimatorOverrideController), typeof(Audio.AudioMixer),
        };

        internal static string Root
        {
            get
            {
                if (s_Root != null) return s_Root;
                var env = Environment.GetEnvironmentVariable("RESOURCES_ROOT");
                if (!string.IsNullOrEmpty(env)) return s_Root = Path.GetFullPath(env);
                foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                    for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                    {
                        var candidate = Path.Combine(dir.FullName, "Assets", "Resources");
                        if (Directory.Exists(candidate)) return s_Root = candidate;
                    }
                return s_Root = Path.Combine(Directory.GetCurrentDirectory(), "Assets", "Resources");
            }
        }

        internal static void ClearCache()
        {
            s_Cache.Clear();
            s_Root = null;
        }

        /// <summary>The files `path.*` (not .meta), matching names without regard to case.</summary>
        internal static string[] FindFiles(string path)
        {
            path = path.Replace('\\', '/').Trim('/');
            string dir = Root;
            var parts = path.Split('/');
            for (int i = 0; i < parts.Length - 1; i++)
            {
                var next = Path.Combine(dir, parts[i]);
                if (!Directory.Exists(next))
                {
                    next = Directory.Exists(dir) ? Directory.GetDirectories(dir).FirstOrDefault(d => string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase)) : null;
                    if (next == null) return new string[0];
                }
                dir = next;
            }
            if (!Directory.Exists(dir)) return new string[0];
            var name = parts[parts.Length - 1];
            return Directory.GetFiles(dir)
                .Where(f => !f.EndsWith(".meta") && string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase))
                .OrderBy(f => f, StringComparer.Ordinal).ToArray();
        }
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type type)
        {
            if (path == null) return null;
            if (s_Cache.TryGetValue((path, type), out var cached) && Object.IsAlive(cached)) return cached;
            var result = LoadUncached(path, type);
            if (result != null) s_Cache[(path, type)] = result;
            return result;
        }

        static Object LoadUncached(string path, Type type)
        {
            var files = FindFiles(path);
            var prefab = files.FirstOrDefault(f => f.EndsWith(".prefab", StringComparison.OrdinalIgnoreCase));
            var other = files.FirstOrDefault(f => f != prefab);
            var name = Path.GetFileName(path.TrimEnd('/'));

            if (prefab != null && (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)))
            {
                var go = ViewLoader.Load(prefab, name);
                if (go == null || type == typeof(Object) || type == typeof(GameObject)) return go;
                return go.GetComponent(type);
            }
            if (type == typeof(TextAsset) || type == typeof(Object) && other != null)
            {
                var file = other ?? prefab;
                return file == null ? null : new TextAsset(File.ReadAllBytes(file)) { name = name };
            }
            // This gives a blank placeholder for art that is not found, while Unity's
            // Resources.Load returns null.
            foreach (var art in s_ArtTypes)
                if (type.IsAssignableFrom(art) && type != typeof(Object)) return Placeholder(type, name);
            return null;
        }

        static Object Placeholder(Type type, string name)
        {
            if (type == typeof(Sprite)) return Sprite.Placeholder(name);
            if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(1, 1) { name = name };
            if (type == typeof(Material)) return new Material(null) { name = name };
            var o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }

        /// <summary>
        /// This loads synchronously inside the call, while Unity's LoadAsync completes over later
        /// frames.
        /// </summary>
        public static ResourceRequest LoadAsync<T>(string path) where T : Object => new ResourceRequest { m_Asset = Load(path, typeof(T)) };

        /// <summary>
        /// This unloads nothing, and cached objects stay in s_Cache, while Unity frees assets
        /// nothing references.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }
}
