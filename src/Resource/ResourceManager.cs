/*
 * Chains the resource providers in a fixed order: built-in, external, asset bundle, dummy. Each
 * request is answered by walking that chain from its head until a provider succeeds. Reset builds
 * the chain and must run before any load; the constructor calls it. When nothing is found, the
 * object, async and scene loads log the miss and return null or false. Unload calls are passed to
 * every provider in turn.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace Fenratro.Resource
{
    /// <summary>
    /// 資源管理器
    /// </summary>
    public class ResourceManager : IResourceProvider
    {
        private AssetBundleResourceProvider assetBundleResourceProvider = null;

        private HashSet<System.Type> dontCatchType;
        private IChainedResourceProvider provider;

        public ResourceManager(ICoroutineRunner runner,
            [Ninject.Optional] params System.Type[] dontCatchType)
        {
            Reset(runner, dontCatchType);
        }

        public void Reset(ICoroutineRunner runner, [Ninject.Optional] params System.Type[] dontCatchType)
        {
            assetBundleResourceProvider = new AssetBundleResourceProvider(runner);

            var providers = new IChainedResourceProvider[]{
                new BuiltinResourceProvider(runner),
                new ExternalResourceProvider(runner),
                assetBundleResourceProvider,
                new DummyResourceProvider(runner),
            };

            // Links each provider to the next and skips the asset bundle provider when it is
            // inactive. At i=0, Builtin links to External. At i=1 the next provider is the bundle
            // provider, so External links to Dummy and i becomes 2. The bundle provider's own link
            // to Dummy is still set, and then the loop ends, giving Builtin, External, Dummy.
            for (int i = 0; i < providers.Length - 1; i++)
            {
				if (providers[i + 1] is AssetBundleResourceProvider 
                    && !assetBundleResourceProvider.CheckActive())
                {
                    providers[i].Successor = providers[i + 2];
                    i++;
                }
                
                providers[i].Successor = providers[i + 1];
            }
            
            // Every request starts at the built-in provider.
            provider = providers[0];

            this.dontCatchType = new HashSet<System.Type>(dontCatchType);
        }

        /// <summary>
        /// 內建,外部,AssetBundle 的 Load
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="path"></param>
        /// <returns></returns>
        public T Load<T>(string path) where T : Object
        {
            T result = null;
            IChainedResourceProvider source = provider;

            // The loop only asks providers that have a successor, so the last link in the chain,
            // the dummy provider, is not asked by Load. The first non-null result wins.
            while (source.Successor != null)
            {
                result = source.Load<T>(path);

                if (result == null)
                {
                    source = source.Successor;
                    continue;
                }

                break;
            }

            if (result == null)
            {
                // A miss is logged, not thrown; callers receive null.
                Logger.LogError("Can't find resource " + path + " !!");
            }

            return result;
        }

        /// <summary>
        /// 內建,外部,AssetBundle 的 LoadBytes
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public byte[] LoadBytes(string path)
        {
            IChainedResourceProvider source = provider;

            // Unlike Load, this walks every provider including the last one, and returns the first
            // non-null byte array.
            while (source != null)
            {
                byte[] data = source.LoadBytes(path);

                if (data != null)
                {
                    return data;
                }

                source = source.Successor;
            }

            Logger.LogError("Can't find resource " + path + " !!");
            return null;
        }

        /// <summary>
        /// 內建,外部,AssetBundle 的 LoadAsync
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="path"></param>
        /// <returns></returns>
        public async Task<T> LoadAsync<T>(string path) where T : Object
        {
            T obj = default;
            IChainedResourceProvider source = provider;

            while (source.Successor != null)
            {
                var loading = source.LoadAsync<T>(path);
                // A provider may return a null task instead of a running one, and that also counts
                // as a miss.
                if (loading == null)
                {
                    source = source.Successor;
                    continue;
                }

                await loading;

                if (loading.Result == null)
                {
                    source = source.Successor;
                    continue;
                }

                obj = loading.Result;
                break;
            }

            if (obj == null)
            {
                Logger.LogError("Can't find resource " + path + " !!");
            }

            return obj;
        }

        static void DefaultProgressCallback(string resourceName, float progress)
        {}

        /// <summary>
        /// 內建,外部,AssetBundle 的 LoadSceneAsync
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public async Task<bool> LoadSceneAsync(string path)
        {
            // Leading and trailing whitespace is removed before any provider sees the path.
            path = path.Trim();
            IChainedResourceProvider source = provider;
            while (source.Successor != null)
            {
                Logger.Log($"[ { source.GetType().Name} ] 嘗試載入場景: {path}");
                var loadSceneTask = source.LoadSceneAsync(path);

                if (loadSceneTask == null)
                {
                    source = source.Successor;
                    continue;
                }

                await loadSceneTask;

                // A false result means this provider could not find or open the scene, so the next
                // one is tried.
                if (!loadSceneTask.Result)
                {
                    Logger.Log("找不到場景: " + path + " in " + source.GetType().Name);
                    source = source.Successor;
                    continue;
                }

                return true;
            }

            Logger.Log("完蛋了!! 完全找不到場景: " + path + " !!");
            return false;
        }

        /// <summary>
        /// 卸載未使用的資源
        /// </summary>
        public void Unload()
        {
            // Every provider in the chain gets the unload call, in order, and none can stop the
            // walk.
            IChainedResourceProvider source = provider;
            while (source != null)
            {
                source.Unload();

                source = source.Successor;
            }
        }

        /// <summary>
        /// 卸載未使用的資源
        /// </summary>
        public void Unload(string assetPath)
        {
            var source = provider;
            while (source != null)
            {
                source.Unload(assetPath);

                source = source.Successor;
            }
        }

        /// <summary>
        /// 檢查是否有資源
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public bool CheckHasResource(string path)
        {
            var source = provider;
            while (source != null)
            {
                // Returns true as soon as any provider reports the path.
                if (source.CheckHasResource(path))
                    return true;

                source = source.Successor;
            }

            return false;
        }

        public string[] GetAllBundleReferenceCount()
        {
            var source = provider;
            while (source != null)
            {
                // The first non-null array wins, so only one provider's reference counts are
                // returned.
                var info = source.GetAllBundleReferenceCount();

                if (info != null)
                {
                    return info;
                }

                source = source.Successor;
            }

            return null;
        }
    }
}
