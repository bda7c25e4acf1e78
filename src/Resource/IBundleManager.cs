using System.Threading.Tasks;
using UnityEngine;

namespace Fenratro.Resource
{
    /// <summary>
    /// Finds the bundle that holds an asset and loads and unloads bundles with their dependencies.
    /// </summary>
    public interface IBundleManager
    {
        string GetBundleName(string path);

        AssetBundle LoadBundle(string bundleName);

        Task<AssetBundle> LoadBundleAsync(string bundleName);

        void UnloadBundle(string bundleName, bool unloadAllLoadedObjects = true);

        void UnloadALL();

        string[] GetAllBundleReferenceCount();
    }
}
