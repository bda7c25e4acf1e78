/*
 * Load returns null and CheckHasResource returns false for every path, so this provider never
 * supplies a resource.
 */
using UnityEngine;

namespace Fenratro.Resource
{
    public class EditorResourceProvider : ObjectResourceProvider
    {
        const string Prefix = "Assets/";

        public EditorResourceProvider(ICoroutineRunner runner) : base(runner)
        {
        }

        public override T Load<T>(string path)
        {
            return null;
        }

        public override bool CheckHasResource(string path) => false;
    }
}
