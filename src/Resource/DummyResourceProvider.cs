/*
 * Returns placeholder objects whatever the path: a new cube primitive for GameObject, a new blank
 * 32x32 texture for Texture2D, and null for any other type. Nothing is cached.
 */
using UnityEngine;

namespace Fenratro.Resource
{
    public class DummyResourceProvider : ObjectResourceProvider
    {
        public DummyResourceProvider(ICoroutineRunner runner) : base(runner)
        {
        }

        public override T Load<T>(string path)
        {
            object t = null;
            var type = typeof(T);
            if (type == typeof(GameObject))
            {
                t = GameObject.CreatePrimitive(PrimitiveType.Cube);
            }
            else if (type == typeof(Texture2D))
            {
                t = new Texture2D(32, 32);
            }

            return t as T;
        }
    }
}
