using System.Collections.Generic;
using System.Linq;
using FileHelpers;

namespace Fenratro.Data.Converter
{
    /// <summary>
    /// A cell of comma-separated strings, "a,b,c"; blanks are dropped, an empty cell is an empty
    /// list.
    /// </summary>
    public class StringListConverter : ConverterBase
    {
        public override object StringToField(string from)
        {
            if (string.IsNullOrWhiteSpace(from))
                return new List<string>();
            return from.Split(',').Select(x => x.Trim()).Where(x => x.Length > 0).ToList();
        }

        public override string FieldToString(object from)
        {
            return from is IEnumerable<string> list ? string.Join(",", list) : string.Empty;
        }
    }
}
