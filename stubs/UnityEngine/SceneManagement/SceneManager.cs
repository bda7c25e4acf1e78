// Stand-in for UnityEngine.SceneManagement (Unity engine): one scene that stays as it is; a scene load
// completes at once and changes nothing (no scene files are written).
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => new AsyncOperation();
    }
}
