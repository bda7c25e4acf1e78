/*
 * Declares the attributes that flow node classes and their members carry. Class-level ones give
 * the slash-separated menu path (Description), sort position (MenuOrder) and editable types
 * (EditableType). Member-level ones mark editable inputs (InputField), node-link arguments
 * (Argument), headings (Segment, Comment) and filtered members (Filter). Segment and Comment
 * derive from Unity's HeaderAttribute, so their text is kept in its header field.
 */
using UnityEngine;
using System;


namespace Fenratro.Flow
{
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
	public sealed class InputFieldAttribute : Attribute
	{
		public string Name { get; set; }

		public bool Horizontal { get; set; }

		/// <summary>
		/// No constructor parameter sets this, so it can only be given as a named argument in the
		/// attribute usage.
		/// </summary>
		public bool required { get; set; }

		/// <summary>
		/// The setter is private, so the mapping type comes only from the constructor; it is null
		/// unless passed.
		/// </summary>
		public Type MappingType { get; private set; }

		public InputFieldAttribute(string name = null, bool horizontal = false, Type mappingType = null)
		{
			this.Name = name;
            this.Horizontal = horizontal;
            this.MappingType = mappingType;
		}
	}

	[AttributeUsage(AttributeTargets.Field, Inherited = false, AllowMultiple = false)]
	public sealed class ArgumentAttribute : Attribute
	{
		public string Name { get; private set; }

		public string Description { get; private set; }

		/// <summary>
		/// The default variable is set only through a named argument, since no constructor takes
		/// it.
		/// </summary>
		public string DefaultVariable { get; set; }

		public bool Optional { get; set; }

		/// <summary>
		/// Name stays null here, while Description starts empty instead of null.
		/// </summary>
		public ArgumentAttribute()
		{
			this.Description = string.Empty;
		}

		public ArgumentAttribute(string name)
		{
			this.Name = name;
		}

		public ArgumentAttribute(string name, string desc)
		{
			this.Name = name;
			this.Description = desc;
		}

		public ArgumentAttribute(string name, string desc, bool optional)
		{
			this.Name = name;
			this.Description = desc;
			this.Optional = optional;
		}
	}

	[AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
	public sealed class DescriptionAttribute : Attribute
	{
		public string Value { get; set; }

		public DescriptionAttribute(string desc)
		{
			this.Value = desc;
		}
	}

	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event, AllowMultiple = false)]
	public sealed class FilterAttribute : Attribute
	{
		public FilterAttribute()
		{
		}
	}

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
	public sealed class SegmentAttribute : HeaderAttribute
	{
		/// <summary>
		/// Reads the base class's header field, which holds the text passed to the base
		/// constructor.
		/// </summary>
		public string Text => header;

		public SegmentAttribute(string text) : base(text)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event,
				   AllowMultiple = false)]
	public class CommentAttribute : HeaderAttribute
	{
		public string Text => header;

		public CommentAttribute(string text) : base(text)
		{
		}
	}

	/// <summary>
	/// Multiple uses are allowed, so one class can be tied to several editable types, each flagged
	/// on its own for inheritance.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = true)]
	public sealed class EditableTypeAttribute : Attribute
	{
		public Type EditableType { get; private set; }

		public bool Inherit { get; private set; }

		public EditableTypeAttribute(Type type, bool inherit = false)
		{
			EditableType = type;
			Inherit = inherit;
		}
	}

	[AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
	public sealed class MenuOrderAttribute : Attribute
	{
		public int Index { get; set; }

		public MenuOrderAttribute(int index)
		{
			Index = index;
		}
	}
}
