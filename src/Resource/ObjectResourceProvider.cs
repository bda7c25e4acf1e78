/*
 * Base class for the resource providers, whose subclasses must supply the synchronous Load. The
 * other members give defaults that either build on Load or do nothing; for example, LoadBytes
 * reads a TextAsset and LoadAsync falls back to Load. Each provider also carries a Successor link
 * for chaining.
 */
using System;
using System.Threading.Tasks;
using Fenratro.Data;
using Fenratro.Utility;
using Object = UnityEngine.Object;

namespace Fenratro.Resource
{
    public abstract class ObjectResourceProvider : IChainedResourceProvider, IResourceProvider
    {
        protected ICoroutineRunner runner;

        public ObjectResourceProvider(ICoroutineRunner runner)
        {
            this.runner = runner;
        }

        /// <summary>
        /// 加載出來也已經有實體物件
        /// </summary>
        public abstract T Load<T>(string path) where T : Object;

        /// <summary>
        /// 被請求去加載
        /// </summary>
        public virtual byte[] LoadBytes(string path)
        {
            // Unity's bool conversion treats a null or destroyed object as false, so a missing
            // TextAsset gives null.
            var txt = this.Load<UnityEngine.TextAsset>(path);
            if (txt)
                return txt.bytes;
            else
                return null;
        }

        /// <summary>
        /// A provider without its own asynchronous load logs an error and then returns the
        /// synchronous result.
        /// </summary>
        public virtual async Task<T> LoadAsync<T>(string path) where T : Object
        {
            Logger.Log($"{this.GetType().Name} 並未實作非同步載入 !! path = {path}", Logger.LogLevel.ERROR);
            await 0;
            return Load<T>(path);
        }

        public virtual Task<bool> LoadSceneAsync(string path)
        {
            return null;
        }

        public virtual void Unload(string path) { }

        public IChainedResourceProvider Successor { get; set; }

        public virtual bool CheckHasResource(string path) => false;

        public virtual string[] GetAllBundleReferenceCount() => null;

        public virtual void Unload()
        {
        }

        /// <summary>
        /// 重置讀取器
        /// </summary>
        /// <param name="dontCatchType">不須重置的類型</param>
        public virtual void Reset(ICoroutineRunner runner, params Type[] dontCatchType)
        {
        }
    }
}
