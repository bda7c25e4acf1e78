using System;

namespace Fenratro
{
    /// <summary>
    /// The name a field, property, enum member or class is shown under in tables and editors.
    /// Unlike System.ComponentModel's, it is valid on fields.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public sealed class DisplayNameAttribute : Attribute
    {
        public DisplayNameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
