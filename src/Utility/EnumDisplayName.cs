using System;
using System.Reflection;

namespace Fenratro.Utility
{
	/// <summary>
	/// Reads the DisplayName given to an enum member.
	/// </summary>
	public static class EnumDisplayName
	{
		/// <summary>
		/// The member's DisplayName, or the member name itself when it has none or is not a member.
		/// </summary>
		public static string GetEnumDisplayName(Type enumType, string memberName)
		{
			FieldInfo field = enumType.GetField(memberName, BindingFlags.Public | BindingFlags.Static);
			var attribute = field?.GetCustomAttribute<DisplayNameAttribute>(false);
			return attribute != null ? attribute.Name : memberName;
		}
	}
}
