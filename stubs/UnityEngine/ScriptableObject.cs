// Stand-in for UnityEngine.ScriptableObject (Unity engine): a data object made by CreateInstance (Awake
// and OnEnable run), or read by Resources.Load from a JSON file.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            MonoBehaviour.FindMethod(type, "Awake")?.Invoke(so, null);
            MonoBehaviour.FindMethod(type, "OnEnable")?.Invoke(so, null);
            return so;
        }
    }
}
