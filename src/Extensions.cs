using Artemis;
using Artemis.Interface;

namespace Fenratro
{
    /// <summary>
    /// Extension methods that every Fenratro namespace sees without a using.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// Same as string.IsNullOrEmpty, callable on a null string.
        /// </summary>
        public static bool IsNullOrEmpty(this string text) => string.IsNullOrEmpty(text);

        /// <summary>
        /// The first component of the entity that is a T or derives from T, or null. GetComponent
        /// only finds a component of exactly the type T.
        /// </summary>
        public static T GetBaseComponent<T>(this Entity entity) where T : class, IComponent
        {
            if (entity == null)
                return null;
            foreach (IComponent component in entity.Components)
            {
                if (component is T found)
                    return found;
            }
            return null;
        }
    }
}
