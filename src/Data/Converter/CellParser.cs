using System.Collections.Generic;
using System.Text;

namespace Fenratro.Data.Converter
{
    /// <summary>
    /// Reads the list cells of the tables: a run of groups "(a, b, c)(d, e, f)", each group a
    /// comma-separated list of parts. Parentheses inside a group nest; text outside the groups
    /// is ignored.
    /// </summary>
    public static class CellParser
    {
        /// <summary>
        /// The groups of a cell, each split into trimmed parts; a part count above 0 makes the
        /// last part take the rest of the group, commas included.
        /// </summary>
        public static List<string[]> Groups(string cell, int maxParts = 0)
        {
            var result = new List<string[]>();
            if (string.IsNullOrWhiteSpace(cell))
                return result;

            int depth = 0;
            var current = new StringBuilder();
            foreach (char c in cell)
            {
                if (c == '(')
                {
                    if (depth++ == 0)
                    {
                        current.Clear();
                        continue;
                    }
                }
                else if (c == ')' && depth > 0)
                {
                    if (--depth == 0)
                    {
                        result.Add(Split(current.ToString(), maxParts));
                        continue;
                    }
                }
                if (depth > 0)
                    current.Append(c);
            }
            return result;
        }

        /// <summary>
        /// Splits at the commas that are outside parentheses.
        /// </summary>
        public static string[] Split(string text, int maxParts = 0)
        {
            var parts = new List<string>();
            var current = new StringBuilder();
            int depth = 0;
            foreach (char c in text)
            {
                if (c == '(') depth++;
                else if (c == ')') depth--;
                if (c == ',' && depth == 0 && (maxParts <= 0 || parts.Count < maxParts - 1))
                {
                    parts.Add(current.ToString().Trim());
                    current.Clear();
                    continue;
                }
                current.Append(c);
            }
            parts.Add(current.ToString().Trim());
            return parts.ToArray();
        }

        /// <summary>
        /// Writes groups back in the form Groups reads.
        /// </summary>
        public static string Join(IEnumerable<IEnumerable<object>> groups)
        {
            var text = new StringBuilder();
            foreach (var group in groups)
                text.Append('(').Append(string.Join(", ", group)).Append(')');
            return text.ToString();
        }
    }
}
