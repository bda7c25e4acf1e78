// Stand-in for UnityEngine.AsyncOperation / ResourceRequest / AssetBundle / AssetBundleCreateRequest /
// AssetBundleRequest (Unity engine): every operation is done at once; there are no asset bundles (loading
// one gives null).
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone => true;
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;
        public Object asset => m_Asset;
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle => null;
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset => null;
    }

    public sealed class AssetBundle : Object
    {
        AssetBundle() { }
        public static AssetBundle LoadFromFile(string path) => null;
        public static AssetBundleCreateRequest LoadFromFileAsync(string path) => new AssetBundleCreateRequest();
        public bool Contains(string name) => false;
        public T LoadAsset<T>(string name) where T : Object => null;
        public AssetBundleRequest LoadAssetAsync<T>(string name) => new AssetBundleRequest();
        public void Unload(bool unloadAllLoadedObjects) { }
    }
}
