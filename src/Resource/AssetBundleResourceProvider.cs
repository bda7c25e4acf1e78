/*
 * Resolves asset and scene paths to asset bundles through the bundle manager, and acts as one link
 * in the chain of resource providers. Each load first makes the path start with Assets/ and asks
 * the manager which bundle holds it. It then loads that bundle and checks that the bundle contains
 * the path before loading the asset. A failure at any step returns null or false, so the caller
 * can try the next provider. Unloading by path unloads the whole bundle that owns the asset.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace Fenratro.Resource
{
    public class AssetBundleResourceProvider : ObjectResourceProvider
    {
        private IBundleManager assetbundles;

        public AssetBundleResourceProvider(ICoroutineRunner runner) : base(runner)
        {
            // Obtained once at construction. If it is null, CheckActive reports false and
            // ResourceManager leaves this provider out of its chain.
            assetbundles = BundleManagerBySheet.Instance();
        }

        public bool CheckActive()
        {
            if (assetbundles == null)
            {//沒有執行模式的 BundleManager 時 關閉此Provider
                return false;
            }

            return true;
        }

        public override T Load<T>(string path)
        {
            if (assetbundles == null)
            {
                Logger.LogError("BundleManager 初始化出了問題");
                return null;
            }

            string assetPath = string.Empty;

            // Both capitalisations count as already prefixed; for example, UI/Icon.png becomes
            // Assets/UI/Icon.png.
            if (!path.StartsWith("Assets/") && !path.StartsWith("assets/"))
            {
                assetPath = "Assets/" + path;
            }
            else
            {
                assetPath = path;
            }

            string bundleName = assetbundles.GetBundleName(assetPath);

            // A null or empty bundle name means the path belongs to no bundle.
            if (string.IsNullOrEmpty(bundleName))
                return null;

            AssetBundle bundle = assetbundles.LoadBundle(bundleName);

            if (bundle == null)
                return null;

            if (bundle.Contains(assetPath)==false)
                return null;

            T obj = default(T);

            // For a prefab path and a MonoBehaviour type, the prefab is loaded as a GameObject. T
            // is then taken from its root object with GetComponent, which yields null when the
            // root lacks it.
            if (assetPath.EndsWith(".prefab")
                && typeof(MonoBehaviour).IsAssignableFrom(typeof(T)))
            {
                var asset = bundle.LoadAsset<GameObject>(assetPath);
                obj = asset.GetComponent<T>();
            }
            else
            {
                obj = bundle.LoadAsset<T>(assetPath);
            }

            return obj;
        }

        public override async Task<T> LoadAsync<T>(string path)
        {
            if (assetbundles == null)
            {
                Logger.LogError("BundleManager 初始化出了問題");
                return null;
            }

            string assetPath = string.Empty;

            // Both capitalisations of the "Assets/" prefix count as already prefixed.
            if (!path.StartsWith("Assets/") && !path.StartsWith("assets/"))
            {
                assetPath = "Assets/" + path;
            }
            else
            {
                assetPath = path;
            }

            string bundleName = assetbundles.GetBundleName(assetPath);

            if (bundleName == null) return null;
            var task = assetbundles.LoadBundleAsync(bundleName);

            if (task == null) return null;
            await task;

            // task.Result is the loaded bundle; a null bundle ends the lookup with null.
            if (task.Result == null) return null;

            if (task.Result.Contains(assetPath)==false)
                return null;

            if (assetPath.EndsWith(".prefab")
                && typeof(MonoBehaviour).IsAssignableFrom(typeof(T)))
            {
                var goRequest = task.Result.LoadAssetAsync<GameObject>(assetPath);
                if (goRequest == null) return null;
                await goRequest;
                // The cast yields null for an asset that is not a GameObject, and null is then
                // returned without calling GetComponent.
                var go = goRequest.asset as GameObject;
                return go == null ? null : go.GetComponent<T>();
            }

            var request = task.Result.LoadAssetAsync<T>(assetPath);

            if (request == null) return null;
            await request;
            return request.asset as T;
        }

        public override async Task<bool> LoadSceneAsync(string path)
        {
            // Here the prefix test ignores case, so a path starting with ASSETS/ also counts as
            // prefixed.
            if (!path.StartsWith("Assets/", StringComparison.OrdinalIgnoreCase))
            {
                path = "Assets/" + path;
            }

            string bundleName = assetbundles.GetBundleName(path);

            if (bundleName == null) {
                Logger.Log("AssetBundleResourceProvider bundleName == null");
                return false;
            }
                
            var task = assetbundles.LoadBundleAsync(bundleName);

            if (task == null)
            {
                Logger.Log("AssetBundleResourceProvider request == null");
                return false;
            }

            await task;

            if (task.Result == null)
            {
                Logger.Log("AssetBundleResourceProvider request.Result == null");
                return false;
            }

            // Once the bundle is loaded, the scene is opened by its path through SceneManager.
            AsyncOperation sceneRequest = SceneManager.LoadSceneAsync(path);
            if (sceneRequest == null)
            {
                Logger.Log("AssetBundleResourceProvider sceneRequest == null");
                return false;
            }
            await sceneRequest;
            // The await ends when the operation finishes, and isDone reports whether it completed.
            return sceneRequest.isDone;
        }

        public override void Unload(string assetPath)
        {
            // Unlike the loads, this adds the prefix only when Assets/ appears nowhere in the
            // path.
            if (!assetPath.Contains("Assets/"))
            {
                assetPath = "Assets/" + assetPath;
            }

            string bundleName = assetbundles.GetBundleName(assetPath);

            if (string.IsNullOrEmpty(bundleName))
                return;

            // Unloads the entire bundle that holds the asset, passing true to the manager's
            // UnloadBundle.
            assetbundles.UnloadBundle(bundleName, true);
        }

        public override string[] GetAllBundleReferenceCount()
        {
            return assetbundles.GetAllBundleReferenceCount();
        }

        public override string ToString()
        {
            string str = string.Empty;
            // Each reference count entry is placed on its own line, ending in a carriage return
            // and line feed.
            string[] strs = GetAllBundleReferenceCount();
            for (int i = 0; i < strs.Length; i++)
            {
                str += strs[i] + "\r\n";
            }

            return str;
        }

        private bool unloading;

        public override void Unload()
        {
            // Guards against re-entry: if Game.Resource.Unload leads back here, the nested call
            // returns at once. The finally block clears the flag even when that call throws.
            if (unloading) return;
            unloading = true;
            try
            {
                Game.Resource.Unload();
            }
            finally
            {
                unloading = false;
            }
        }
    }
}
