using System.Text;
using System.Threading.Tasks;
using Object = UnityEngine.Object;

namespace Fenratro.Resource
{
    /// <summary>
    /// Loads assets by their path under the resource roots; a missing asset gives null.
    /// </summary>
    public interface IResourceProvider
    {
        T Load<T>(string path) where T : Object;

        byte[] LoadBytes(string path);

        Task<T> LoadAsync<T>(string path) where T : Object;

        Task<bool> LoadSceneAsync(string path);

        void Unload();

        void Unload(string path);

        bool CheckHasResource(string path);

        string[] GetAllBundleReferenceCount();

        /// <summary>
        /// The asset's bytes read as UTF-8 text (a byte-order mark is dropped), or null when no
        /// provider holds it.
        /// </summary>
        string LoadString(string path)
        {
            byte[] bytes = LoadBytes(path);
            if (bytes == null)
                return null;
            return new UTF8Encoding(false).GetString(bytes).TrimStart('\uFEFF');
        }
    }
}
