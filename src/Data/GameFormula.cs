/*
 * Evaluates a formula string by recursive descent, one method per precedence level: Sum handles +
 * and -, Product handles * / %, Power handles ^, Unary handles a leading sign, and Atom handles
 * numbers, parentheses, variables and calls. A fresh Parser is made for each evaluation. It holds
 * the text and a cursor pos that every level advances through Take, so nothing carries over
 * between calls. All arithmetic is in double and is cast to float only at the end.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using FileHelpers;

namespace Fenratro.Data
{
    /// <summary>
    /// A named arithmetic formula (GameFormula.txt) over variables that the caller passes, for
    /// example "attacker_attack * slv / 10 + 5". It knows + - * / %, ^ (power), parentheses,
    /// unary minus and the functions min, max, abs, floor, ceil, round, clamp(x, lo, hi), sqrt and
    /// pow. A variable that the caller does not pass throws.
    /// </summary>
    public class GameFormula : Item
    {
        [FieldOrder(10)]
        [DisplayName("公式")]
        public string Formula { get; set; } = string.Empty;

        [FieldOrder(20)]
        [DisplayName("備註")]
        public string Remark { get; set; } = string.Empty;

        /// <summary>
        /// With no variables, any name that is not a function call throws KeyNotFoundException.
        /// </summary>
        public float Evaluate() => Evaluate(null);

        public float Evaluate(Dictionary<string, int> variables)
        {
            // Parsing and evaluation happen in one pass with nothing cached, so the formula is
            // read again on every call.
            return (float)new Parser(Formula, variables).Parse();
        }

        /// <summary>
        /// The result rounded toward zero.
        /// </summary>
        public int EvaluateToInt(Dictionary<string, int> variables) => (int)Evaluate(variables);

        private class Parser
        {
            private readonly string text;
            private readonly Dictionary<string, int> variables;
            private int pos;

            public Parser(string text, Dictionary<string, int> variables)
            {
                this.text = text ?? string.Empty;
                this.variables = variables;
            }

            public double Parse()
            {
                double value = Sum();
                Skip();
                // Text left after a complete expression, such as the ")" in "1+2)", throws instead
                // of being ignored.
                if (pos < text.Length)
                    throw new FormatException($"公式多餘的文字: {text.Substring(pos)}");
                return value;
            }

            private double Sum()
            {
                // Operators at this level apply left to right: "10 - 3 - 2" is 5. For
                // "attacker_attack * slv / 10 + 5" with attacker_attack 30 and slv 2, Product
                // gives 30 * 2 / 10 = 6, then Sum adds 5 for 11.
                double value = Product();
                while (true)
                {
                    if (Take('+')) value += Product();
                    else if (Take('-')) value -= Product();
                    else return value;
                }
            }

            private double Product()
            {
                double value = Power();
                while (true)
                {
                    // Division or % by zero follows double rules and gives infinity or NaN rather
                    // than throwing.
                    if (Take('*')) value *= Power();
                    else if (Take('/')) value /= Power();
                    else if (Take('%')) value %= Power();
                    else return value;
                }
            }

            private double Power()
            {
                double value = Unary();
                // Power recurses on its right side, so ^ groups right to left: 2^3^2 is 2^9 = 512.
                return Take('^') ? Math.Pow(value, Power()) : value;
            }

            private double Unary()
            {
                // A sign binds tighter than ^, because Power takes its base from Unary: -2^2 is
                // (-2)^2 = 4.
                if (Take('-')) return -Unary();
                if (Take('+')) return Unary();
                return Atom();
            }

            private double Atom()
            {
                Skip();
                if (Take('('))
                {
                    double value = Sum();
                    Expect(')');
                    return value;
                }
                int start = pos;
                // A number is any run of digits and dots, so "1.2.3" is taken whole and then
                // throws from double.Parse.
                if (pos < text.Length && (char.IsDigit(text[pos]) || text[pos] == '.'))
                {
                    while (pos < text.Length && (char.IsDigit(text[pos]) || text[pos] == '.'))
                        pos++;
                    return double.Parse(text.Substring(start, pos - start), CultureInfo.InvariantCulture);
                }
                // A name starts with a letter or '_', since a leading digit was already taken as a
                // number, and may hold digits after that.
                while (pos < text.Length && (char.IsLetterOrDigit(text[pos]) || text[pos] == '_'))
                    pos++;
                if (start == pos)
                    throw new FormatException($"公式無法解析: {text}");
                string name = text.Substring(start, pos - start);
                // A name followed by '(' is a call. Function names are lowercased, so MAX(1,2)
                // works, while variable names are looked up as written.
                if (Take('('))
                    return Call(name.ToLowerInvariant());
                if (variables != null && variables.TryGetValue(name, out int variable))
                    return variable;
                throw new KeyNotFoundException($"公式缺少參數: {name}");
            }

            private double Call(string name)
            {
                var args = new List<double>();
                // "f()" gives an empty argument list; extra arguments are accepted and ignored.
                if (!Take(')'))
                {
                    do args.Add(Sum()); while (Take(','));
                    Expect(')');
                }
                // A missing argument throws only when the chosen function asks for it.
                double Arg(int i) => i < args.Count ? args[i] : throw new FormatException($"{name} 參數不足");
                switch (name)
                {
                    case "min": return Math.Min(Arg(0), Arg(1));
                    case "max": return Math.Max(Arg(0), Arg(1));
                    case "abs": return Math.Abs(Arg(0));
                    case "floor": return Math.Floor(Arg(0));
                    case "ceil": return Math.Ceiling(Arg(0));
                    // Math.Round rounds halves to even: round(2.5) is 2 and round(3.5) is 4.
                    case "round": return Math.Round(Arg(0));
                    // For clamp(15, 0, 10), Max(15, 0) is 15, then Min(15, 10) gives 10.
                    case "clamp": return Math.Min(Math.Max(Arg(0), Arg(1)), Arg(2));
                    case "sqrt": return Math.Sqrt(Arg(0));
                    case "pow": return Math.Pow(Arg(0), Arg(1));
                    default: throw new FormatException($"公式未知的函式: {name}");
                }
            }

            private void Skip()
            {
                while (pos < text.Length && char.IsWhiteSpace(text[pos]))
                    pos++;
            }

            private bool Take(char c)
            {
                // Every Take skips whitespace first, so spaces may stand between any tokens but
                // not inside a number or name.
                Skip();
                if (pos < text.Length && text[pos] == c)
                {
                    pos++;
                    return true;
                }
                return false;
            }

            private void Expect(char c)
            {
                if (!Take(c))
                    throw new FormatException($"公式缺少 '{c}': {text}");
            }
        }
    }
}
