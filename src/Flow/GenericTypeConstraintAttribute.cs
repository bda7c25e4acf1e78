using System;

namespace Fenratro.Flow
{
	/// <summary>
	/// The type arguments that a generic node accepts.
	/// </summary>
	public enum TypeConstraint
	{
		/// <summary>
		/// The number types, which arithmetic works on.
		/// </summary>
		AllPrimitive
	}

	/// <summary>
	/// Limits the type argument of a generic node class; the graph reader refuses any other.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
	public sealed class GenericTypeConstraintAttribute : Attribute
	{
		public TypeConstraint Constraint { get; private set; }

		public GenericTypeConstraintAttribute(TypeConstraint constraint)
		{
			Constraint = constraint;
		}

		public bool Accepts(Type type)
		{
			switch (Constraint)
			{
				case TypeConstraint.AllPrimitive: return (type.IsPrimitive && type != typeof(bool) && type != typeof(char)) || type == typeof(decimal);
				default: return true;
			}
		}
	}
}
