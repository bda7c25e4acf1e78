/*
 * Loads assets from Unity's built-in Resources folders, removing the path's extension before the
 * lookup. Each result is cached under the full path as given, and null results are cached too. The
 * synchronous and asynchronous loads share one cache, so whichever stores a path first serves
 * later requests for it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Fenratro.Data;
using Fenratro.Utility;
using Object = UnityEngine.Object;

namespace Fenratro.Resource
{
    public class BuiltinResourceProvider : ObjectResourceProvider
    {
        public BuiltinResourceProvider(ICoroutineRunner runner) : base(runner)
        {
        }

        /// <summary>
        /// The extension is cut only for the lookup, so "UI/icon.png" is loaded as "UI/icon" but
        /// stored under "UI/icon.png". A missing asset is cached as null and is not retried.
        /// </summary>
        public override T Load<T>(string path)
        {
            var extension = path.LastIndexOf('.');
            string dir = path;
            if (extension != -1)
            {
                dir = path.Substring(0, extension);
            }

            if (Loaded.ContainsKey(path))
            {
                return Loaded[path] as T;
            }
            var obj = UnityEngine.Resources.Load<T>(dir);
            Loaded.Add(path, obj);
            return obj;
        }

        public override async Task<T> LoadAsync<T>(string path)
        {
            if (Loaded.ContainsKey(path))
            {
                return Loaded[path] as T;
            }

            // Like Load, the path is loaded without its extension here.
            var extension = path.LastIndexOf('.');
            string dir = extension != -1 ? path.Substring(0, extension) : path;
            var req = UnityEngine.Resources.LoadAsync<T>(dir);

            if (req == null)
            {
                Loaded.Add(path, null);
                return null;
            }

            await req;

            // Another call for the same path may have filled the cache while this one awaited.
            // Checking again keeps Add from throwing on a duplicate key.
            if (!Loaded.ContainsKey(path))
                Loaded.Add(path, req.asset);

            return req.asset as T;
        }

        private Dictionary<string, Object> Loaded = new Dictionary<string, Object>();

        private Dictionary<string, UnityEngine.ResourceRequest> Loading = new Dictionary<string, UnityEngine.ResourceRequest>();
    }
}
