using System;
using System.Collections.Generic;
using System.Linq;
using FileHelpers;

namespace Fenratro.Data.Converter
{
    /// <summary>
    /// A cell of comma-separated enum member names, "Sword,Blade"; an empty cell is an empty list.
    /// </summary>
    public class EnumListConverter<T> : ConverterBase where T : struct
    {
        public override object StringToField(string from)
        {
            if (string.IsNullOrWhiteSpace(from))
                return new List<T>();
            return from.Split(',').Where(x => x.Trim().Length > 0).Select(EnumConverter<T>.Parse).ToList();
        }

        public override string FieldToString(object from)
        {
            return from is IEnumerable<T> list ? string.Join(",", list) : string.Empty;
        }
    }
}
