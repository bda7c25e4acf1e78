/*
 * Loads and unloads asset bundles from GameConfig.AssetBundlePath using a bundle sheet that is
 * read from disk when the instance is built. The sheet maps asset paths to bundle names and lists
 * each bundle's dependencies. Both public loads bring in a bundle's dependencies before the bundle
 * itself and add one reference to each. UnloadBundle takes one reference from each in the same way
 * and unloads a bundle when its count reaches zero. The loaded map holds one LoadedBundleReference
 * per bundle; during an asynchronous load that entry holds the pending request, which concurrent
 * callers share.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using Fenratro.Data;
using Fenratro.Utility;
using MessagePack;
using MessagePack.Resolvers;
using Newtonsoft.Json;
using UnityEngine;

namespace Fenratro.Resource
{
    public class BundleManagerBySheet : IBundleManager
    {
        static BundleManagerBySheet _bundleManager = null;

        AssetBundleSheet bundleSheet;

        public readonly string AssetBundlePath = GameConfig.AssetBundlePath;

        Dictionary<string, LoadedBundleReference> loaded = new Dictionary<string, LoadedBundleReference>();

        Dictionary<string, AssetBundleCreateRequest> awaiters = new Dictionary<string, AssetBundleCreateRequest>();

        /// <summary>
        /// The first byte picks the format: '{' means a UTF-8 JSON sheet, and anything else is read
        /// as LZ4-compressed MessagePack with a contractless resolver that also fills private
        /// members. A missing file leaves the sheet null.
        /// </summary>
        private BundleManagerBySheet()
        {
            if (File.Exists(GameConfig.AssetBundleSheet))
            {
                var arry = File.ReadAllBytes(GameConfig.AssetBundleSheet);
                if (arry[0] == '{')
                    bundleSheet = JsonConvert.DeserializeObject<AssetBundleSheet>(Encoding.UTF8.GetString(arry));
                else
                    bundleSheet = MessagePackSerializer.Deserialize<AssetBundleSheet>(arry, MessagePackSerializerOptions.Standard.WithResolver(ContractlessStandardResolverAllowPrivate.Instance).WithCompression(MessagePackCompression.Lz4Block));
            }
            else
            {
                Logger.Log(GameConfig.AssetBundleSheet + "檔案不存在，此為正式遊戲必要檔案。在編輯器中看到此訊息可不理會。", Logger.LogLevel.ERROR);
                bundleSheet = null;
            }
        }

        /// <summary>
        /// When the sheet could not be read, the cached instance is dropped. This call then returns
        /// null, and each later call builds a new instance and checks the file again.
        /// </summary>
        public static BundleManagerBySheet Instance()
        {
            if (_bundleManager == null)
            {
                _bundleManager = new BundleManagerBySheet();
            }

            if (_bundleManager.bundleSheet == null)
            {
                _bundleManager = null;
            }

            return _bundleManager;
        }

        /// <summary>
        /// 取得AssetBundle名稱
        /// </summary>
        /// <param name="path">assetPath</param>
        /// <returns>null 則找不到這個檔案</returns>
        public string GetBundleName(string path)
        {
            if (bundleSheet == null)
                return null;

            var bundleName = bundleSheet.GetBundleName(path);

            return bundleName;
        }

        /// <summary>
        /// Runs inside LoadBundle's lock. A dependency that is already loaded only gains a count. A
        /// newly loaded one starts at one and records the requesting bundle in ReferencedBy. A
        /// dependency whose file fails to load is skipped.
        /// </summary>
        void LoadAllDependencies(string bundleName)
        {
            var allDependencies = bundleSheet.GetAllDependencies(bundleName);
            if (allDependencies == null)
                return;

            foreach (var item in allDependencies)
            {
                var dependencyBundleName = item;
                if (loaded.ContainsKey(dependencyBundleName))
                {
                    loaded[dependencyBundleName].AddReference(bundleName);
                }
                else
                {
                    var bundle = AssetBundle.LoadFromFile(AssetBundlePath + dependencyBundleName);
                    if (bundle != null)
                    {
                        LoadedBundleReference loadedBundleReference = new LoadedBundleReference(bundle);
                        loadedBundleReference.ReferencedBy.Add(bundleName);
                        loaded.Add(dependencyBundleName, loadedBundleReference);
                    }
                }
            }
        }

        /// <summary>
        /// The dependencies and the bundle are handled under the lock on loaded, which UnloadBundle
        /// and LoadAsync also take, so their count changes do not interleave. An already-loaded
        /// bundle gains one count, and a new one starts at one.
        /// </summary>
        public AssetBundle LoadBundle(string bundleName)
        {
            if (bundleSheet == null)
                return null;

            lock (loaded)
            {
                LoadAllDependencies(bundleName);

                if (loaded.ContainsKey(bundleName))
                {
                    loaded[bundleName].AddReference(bundleName);
                }
                else
                {
                    var bundle = AssetBundle.LoadFromFile(AssetBundlePath + bundleName);
                    if (bundle != null)
                    {
                        loaded.Add(bundleName, new LoadedBundleReference(bundle));
                    }
                }
            }

            return loaded[bundleName].Bundle;
        }

        /// <summary>
        /// Each dependency goes through LoadAsync, so it gains a count exactly as in the
        /// synchronous path, and the bundle itself is loaded last.
        /// </summary>
        public async Task<AssetBundle> LoadBundleAsync(string bundleName)
        {
            var t = System.DateTime.Now;
            if (bundleSheet == null)
                return null;

            var dependency = bundleSheet.GetAllDependencies(bundleName);
            // Dependencies load one after another before the bundle itself.
            for (int count = dependency == null ? 0 : dependency.Length, i = 0; i < count; ++i)
            {
                await LoadAsync(dependency[i]);
            }
            return await LoadAsync(bundleName);
        }

        /// <summary>
        /// Only the lookup and the creation of an entry happen under the lock; the await runs
        /// outside it, because C# does not allow await inside a lock. A caller that finds an entry
        /// whose request is still pending gains a count and awaits that same request instead of
        /// starting a second load.
        /// </summary>
        async Task<AssetBundle> LoadAsync(string bundleName)
        {
            if (bundleName.IsNullOrEmpty()) return null;

            var st = System.DateTime.Now;

            AssetBundle bundle = null;
            LoadedBundleReference loadedBundleReference = null;

            lock (loaded)
            {
                if (loaded.ContainsKey(bundleName))
                {
                    loadedBundleReference = loaded[bundleName];
                    loadedBundleReference.AddReference(bundleName);
                    if (loadedBundleReference.Bundle != null)
                    {
                        return loadedBundleReference.Bundle;
                    }
                }
                else
                {
                    var req = AssetBundle.LoadFromFileAsync(AssetBundlePath + bundleName);
                    loadedBundleReference = new LoadedBundleReference(bundleName, req);
                    loaded.Add(bundleName, loadedBundleReference);
                }
            }

            if (loadedBundleReference != null)
            {
                await loadedBundleReference.BundleRequest;
            }
            
            // The first caller to resume moves the finished bundle out of the request and clears
            // the request. Later calls find BundleRequest null, so SetBundle leaves Bundle as it
            // is.
            loadedBundleReference.SetBundle();

            // A failed load removes the entry only if the map still holds this same object. A
            // newer entry created for the name after an earlier removal is left in place.
            if (loadedBundleReference.Bundle == null)
            {
                lock (loaded)
                {
                    if (loaded.ContainsKey(bundleName) && loaded[bundleName] == loadedBundleReference)
                        loaded.Remove(bundleName);
                }
            }

            return loadedBundleReference.Bundle;
        }

        /// <summary>
        /// Keys are collected first and removed after the loop, because a Dictionary cannot be
        /// changed while it is being enumerated. Resources.UnloadUnusedAssets then frees assets
        /// that are no longer referenced.
        /// </summary>
        public void UnloadALL()
        {
            // 需要卸載的BundleName
            HashSet<string> hs = new HashSet<string>();
            foreach (var item in loaded)
            {
                if (item.Value.ReferenceCount == 0)
                {
                    item.Value.Bundle.Unload(true);
                    hs.Add(item.Key);
                }
            }

            foreach (var bundleName in hs)
            {
                loaded.Remove(bundleName);
            }

            Resources.UnloadUnusedAssets();
        }

        //請勿反複呼叫卸載同一個bundle，會出問題
        //同一個bundleName請勿呼叫兩次!!!
        private void _unloadBundle(string bundleName, bool unloadAllLoadedObjects = true)
        {
            // Each call removes one count. Only the call that brings the count to zero unloads the
            // bundle and drops its entry.
            if (loaded.ContainsKey(bundleName))
            {
                if (loaded[bundleName].SubReference(bundleName))
                {
                    loaded[bundleName].Bundle.Unload(unloadAllLoadedObjects);
                    loaded.Remove(bundleName);
                }
            }
        }

        /// <summary>
        /// Mirrors the load: each dependency loses one count, then the bundle does. For example, if
        /// A depends on B and LoadBundleAsync("A") runs twice, both reach 2. The first
        /// UnloadBundle("A") leaves both at 1, and the second brings both to 0 and unloads them.
        /// </summary>
        public void UnloadBundle(string bundleName, bool unloadAllLoadedObjects = true)
        {
            if (bundleSheet == null)
                return;

            lock (loaded)
            {
                string[] dependency = bundleSheet.GetAllDependencies(bundleName);
                foreach (var dependencyBundle in dependency ?? new string[0])
                {
                    _unloadBundle(dependencyBundle, unloadAllLoadedObjects);
                }
                _unloadBundle(bundleName, unloadAllLoadedObjects);
            }
        }

        /// <summary>
        /// Builds one text block per loaded bundle, holding its count and then the tab-indented
        /// names in ReferencedBy. Every block starts with the same label, so sorting orders the
        /// blocks by bundle name.
        /// </summary>
        public string[] GetAllBundleReferenceCount()
        {
            List<string> result = new List<string>();
            foreach (var item in loaded)
            {
                var i = "";
                i += string.Format("名稱 : {0} 被使用次數 = {1}\r\n", item.Key, item.Value.ReferenceCount);

                foreach (var p in item.Value.ReferencedBy)
                {
                    i += string.Format("\t{0}\r\n", p);
                }

                result.Add(i);
            }
            result.Sort();
            return result.ToArray();
        }
    }

    /// <summary>
    /// Pairs a bundle with its reference count. The request constructor leaves Bundle null until
    /// SetBundle copies the finished result, and the bundle constructor serves synchronous loads.
    /// Both start the count at one, for the load that created the entry.
    /// </summary>
    class LoadedBundleReference
    {
        public AssetBundleCreateRequest BundleRequest;
        public AssetBundle Bundle
        {
            get { return _bundle; }
            set { _bundle = value; }
        }

        public int ReferenceCount { get; private set; }

        /// <summary>
        /// Filled only when a bundle is first loaded as a dependency. Later references raise the
        /// count but are not added to this list.
        /// </summary>
        public List<string> ReferencedBy { get; private set; }

        string bundleName = "";
        AssetBundle _bundle = null;

        public LoadedBundleReference(string bundleName, AssetBundleCreateRequest bundleRequest)
        {
            _bundle = null;
            BundleRequest = bundleRequest;
            ReferenceCount = 1;
            ReferencedBy = new List<string>();
            this.bundleName = bundleName;
        }

        public LoadedBundleReference(AssetBundle bundle)
        {
            _bundle = bundle;
            ReferenceCount = 1;
            ReferencedBy = new List<string>();
            bundleName = _bundle.name;
        }

        internal void SetBundle()
        {
            if (BundleRequest != null)
            {
                _bundle = BundleRequest.assetBundle;
                BundleRequest = null;
            }
        }

        /// <summary>
        /// The parent name is not recorded; only the count changes.
        /// </summary>
        internal void AddReference(string parent)
        {
            ReferenceCount++;
        }

        /// <summary>
        /// Returns true only for the call that brings the count to exactly zero.
        /// </summary>
        internal bool SubReference(string parent)
        {
            ReferenceCount--;
            if (ReferenceCount == 0)
            {
                return true;
            }
            return false;
        }
    }
}
