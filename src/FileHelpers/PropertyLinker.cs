using System.Reflection;

namespace FileHelpers
{
    /// <summary>Represents a linker by <i>property</i></summary>
    public class PropertyLinker : ILinker
    {
        private PropertyInfo propInfo = null;

        /// <summary>Create the PropertyLinker</summary>
        /// <param name="propInfo">The property to link</param>
        public PropertyLinker(PropertyInfo propInfo)
        {
            this.propInfo = propInfo;
        }

        /// <summary>Defines the linker method</summary>
        /// <param name="obj">The source object</param>
        /// <param name="value">The value to link to the object</param>
        public void Link(object obj, object value)
        {
            // Goes through the property's setter, so its checks and notifications run. The null
            // index suits only non-indexed properties, and a property without a setter throws.
            propInfo.SetValue(obj, value, null);
        }
    }
}
