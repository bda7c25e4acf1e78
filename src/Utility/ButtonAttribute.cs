using System;

namespace Fenratro.Utility
{
	/// <summary>
	/// Marks a method that the editor shows as a button in the component's inspector. It has no
	/// effect at run time.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
	public class ButtonAttribute : Attribute
	{
	}
}
