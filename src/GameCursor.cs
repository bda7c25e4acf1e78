using Fenratro.Resource;
using UnityEngine;

namespace Fenratro
{
    /// <summary>
    /// The game's mouse cursor: the animated cursor of the view at PrefabPath, kept across scene
    /// loads. Without the view the system cursor stays.
    /// </summary>
    public class GameCursor
    {
        public const string PrefabPath = "UI/Cursor/GameCursor";

        public CursorItem Item { get; private set; }

        public GameCursor(IResourceProvider resource)
        {
            var prefab = resource.Load<GameObject>(PrefabPath);
            if (prefab == null)
                return;
            var obj = Object.Instantiate(prefab);
            Object.DontDestroyOnLoad(obj);
            Item = obj.GetComponent<CursorItem>();
            Item?.StartItem();
        }
    }
}
