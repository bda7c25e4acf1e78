using System;
using FileHelpers;

namespace Fenratro.Data.Converter
{
    /// <summary>
    /// A cell holding an enum member's name (or number); an empty cell gives default(T), a name
    /// that is no member fails the row.
    /// </summary>
    public class EnumConverter<T> : ConverterBase where T : struct
    {
        public override object StringToField(string from)
        {
            if (string.IsNullOrWhiteSpace(from))
                return default(T);
            return Parse(from);
        }

        public override string FieldToString(object from) => from?.ToString() ?? string.Empty;

        public static T Parse(string text)
        {
            return (T)Enum.Parse(typeof(T), text.Trim());
        }
    }
}
