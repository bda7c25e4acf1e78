using System;

namespace FileHelpers
{
    /// <summary>
    /// <p>Descibes a field/property is been reflected by other field/property</p>
    /// <p>Commonly the reflected field/property is use only by program logic and no by user</p>
    /// </summary>
    /// <remarks>
    /// <code>
    /// // Example
    /// [DelimitedRecord(";")]
    /// public class Example1
    /// {
    ///     [FieldOrder(1)]
    ///     public string Name;
    ///     
    ///     [FieldOrder(2), FieldConverter(ConverterKind.Date, "dd/MM/yyyy")]
    ///     public DateTime Date;
    /// 
    ///     [FieldHidden, LinkTo("Date")]
    ///     public int Days;
    /// 
    ///     [FieldHidden, LinkTo("Date")]
    ///     public string DayOfWeek;
    /// }
    /// </code>
    /// </remarks>
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false),
    ]
    sealed class LinkToAttribute : Attribute
    {
        /// <summary>
        /// Link this field/property to other field/property
        /// </summary>
        /// <param name="fieldName">The other field/property name</param>
        /// 
        public LinkToAttribute(string fieldName)
        {
            // The name is stored as given, and nothing here checks that a member by that name
            // exists. Only fields can take this attribute, once each, and being internal it
            // applies only within this assembly.
            this.FieldName = fieldName;
        }

        /// <summary>The other field/property name</summary>
        public string FieldName
        {
            // This is set only by the constructor, so the link target cannot change after
            // creation.
            get;
            private set;
        }
    }
}
