// Stand-in for UnityEngine.Application / RuntimePlatform / SystemLanguage (Unity engine): paths under the
// working directory, Quit() sets a flag the host reads.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        internal static bool s_QuitRequested;

        /// <summary>$PERSISTENT_DATA_PATH, else PersistentData under the working directory (created).</summary>
        public static string persistentDataPath
        {
            get
            {
                var env = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                var path = Path.GetFullPath(string.IsNullOrEmpty(env) ? Path.Combine(Directory.GetCurrentDirectory(), "PersistentData") : env);
                Directory.CreateDirectory(path);
                return path;
            }
        }
        public static string dataPath => Path.GetDirectoryName(Resources.Root) is string assets && assets.Length > 0 ? assets : Path.Combine(Directory.GetCurrentDirectory(), "Assets");
        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");
        public static bool isPlaying => true;
        /// <summary>
        /// Always reports ChineseSimplified here, unlike Unity, which reports the operating
        /// system's language.
        /// </summary>
        public static SystemLanguage systemLanguage => SystemLanguage.ChineseSimplified;
        public static void Quit() => s_QuitRequested = true;
    }

    public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, LinuxPlayer = 13 }

    public enum SystemLanguage { Chinese = 6, English = 10, Japanese = 22, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }
}
