/*
 * A FileHelpers converter between a Vector3 and a comma-separated cell, always using the invariant
 * culture so the decimal separator is '.' on any locale.
 */
using System.Globalization;
using FileHelpers;
using UnityEngine;

namespace Fenratro.Data.Converter
{
    /// <summary>
    /// A cell "x,y,z" (parentheses allowed); an empty cell is Vector3.zero.
    /// </summary>
    public class Vector3Converter : ConverterBase
    {
        public override object StringToField(string from)
        {
            if (string.IsNullOrWhiteSpace(from))
                return Vector3.zero;
            // Missing components become 0 and extra ones are ignored: "(1.5, 2)" gives (1.5, 2,
            // 0). An empty component, as in "1,,3", throws from float.Parse.
            string[] parts = from.Trim().TrimStart('(').TrimEnd(')').Split(',');
            float Part(int i) => i < parts.Length ? float.Parse(parts[i].Trim(), CultureInfo.InvariantCulture) : 0f;
            return new Vector3(Part(0), Part(1), Part(2));
        }

        public override string FieldToString(object from)
        {
            var v = (Vector3)from;
            // Written without parentheses, a form StringToField reads back the same.
            return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", v.x, v.y, v.z);
        }
    }
}
