using System.Reflection;

namespace FileHelpers
{
    /// <summary>Represents a linker by <i>field</i></summary>
    public class FieldLinker : ILinker
    {
        private FieldInfo fieldInfo = null;

        /// <summary>Create the FiledLinker</summary>
        /// <param name="fieldInfo">The field to link</param>
        public FieldLinker(FieldInfo fieldInfo)
        {
            this.fieldInfo = fieldInfo;
        }

        /// <summary>Defines the linker method</summary>
        /// <param name="obj">The source object</param>
        /// <param name="value">The value to link to the object</param>
        public void Link(object obj, object value)
        {
            // Writes the field directly and bypasses any property setter, so no change
            // notification fires. obj must be of the declaring type, or reflection throws.
            fieldInfo.SetValue(obj, value);
        }
    }
}
