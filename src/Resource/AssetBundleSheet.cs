using System.Collections.Generic;

namespace Fenratro.Resource
{
    /// <summary>
    /// The bundle build's index: which bundle holds each asset path and which bundles each bundle
    /// depends on.
    /// </summary>
    public class AssetBundleSheet
    {
        public Dictionary<string, string> Assets = new Dictionary<string, string>();

        public Dictionary<string, string[]> Dependencies = new Dictionary<string, string[]>();

        /// <summary>
        /// Null when no bundle holds the path.
        /// </summary>
        public string GetBundleName(string path)
        {
            if (path == null || Assets == null)
                return null;
            return Assets.TryGetValue(path, out string name) ? name : null;
        }

        /// <summary>
        /// Null when the bundle has no dependencies listed.
        /// </summary>
        public string[] GetAllDependencies(string bundleName)
        {
            if (bundleName == null || Dependencies == null)
                return null;
            return Dependencies.TryGetValue(bundleName, out string[] list) ? list : null;
        }
    }
}
