/*
 * Reads files from GameConfig.ExternalDirectory on local storage. Images come back as a Texture2D
 * or a centred Sprite, and LoadBytes returns raw file contents. Both loads rewrite Config paths
 * the same way, and both return null when the directory is unset or the file is missing.
 */
using UnityEngine;
using System.IO;
using System;
using Fenratro.Data;

namespace Fenratro.Resource
{
    public class ExternalResourceProvider : ObjectResourceProvider
    {
        private string ExternalDirectory = GameConfig.ExternalDirectory;

        public ExternalResourceProvider(ICoroutineRunner runner) : base(runner)
        {
        }

        public override T Load<T>(string path)
        {
            // A path that contains both "Config" and the current language drops "/" plus the
            // language. With Language "zh", "Config/zh/Items.bytes" becomes "Config/Items.bytes".
            if (path.Contains("Config") && path.Contains(GameConfig.Language))
                path = path.Replace("/" + GameConfig.Language, "");

            if (string.IsNullOrEmpty(ExternalDirectory))
                return null;

            var filePath = Path.Combine(ExternalDirectory, path);
            var type = typeof(T);

            if (!File.Exists(filePath))
            {
                return null;
            }

            // Only these two types are built; any other type returns null even when the file
            // exists.
            if (type == typeof(Texture2D) || type == typeof(Sprite))
            {
                byte[] fileData = File.ReadAllBytes(filePath);
                // The 2x2 size is only a starting size, because LoadImage resizes the texture to
                // the decoded image.
                Texture2D texture = new Texture2D(2, 2);
                texture.LoadImage(fileData);
                if (type == typeof(Sprite))
                {
                    // Pivot is normalized, so (0.5,0.5) centres it on the image, as Unity
                    // expects normalized pivots.
                    return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f)) as T;
                }
                else
                {
                    return texture as T;
                }
            }

            return null;
        }

        /// <summary>
        /// Overrides the TextAsset-based default, so any file type can be read as bytes after the
        /// same Config path rewrite.
        /// </summary>
        public override byte[] LoadBytes(string path)
        {
            if (path.Contains("Config") && path.Contains(GameConfig.Language))
                path = path.Replace("/" + GameConfig.Language, "");

            if (string.IsNullOrEmpty(ExternalDirectory))
                return null;

            var filePath = Path.Combine(ExternalDirectory, path);

            if (!File.Exists(filePath))
            {
                return null;
            }

            return File.ReadAllBytes(filePath);
        }
    }
}
