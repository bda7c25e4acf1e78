/*
 * Turns a table cell into a flow graph and back. StringToField parses the cell with ActionLexer
 * and ActionParser, and ErrorListener makes it stop at the first error. It then builds each action
 * by reflection: FindNodeType maps a name to a FlowNode class, and a generic node is closed from
 * an explicit type argument or from the member it fills. Arguments go by position to the members
 * that InputMembers or PlainMembers list, with Read and ToValue nesting objects, arrays and
 * literals. Every failure surfaces as a FormatException carrying the whole cell text.
 */
using Antlr4.Runtime;
using Fenratro.Flow;
using Fenratro.Flow.Parser;
using FileHelpers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Fenratro.Data.Converter
{
    /// <summary>
    /// Reads a flow graph from a table cell written in the form of src/Flow/Parser/Action.g4: each
    /// top-level node becomes an input of the graph's Output, in order. Members marked
    /// [InputField(required = true)] must be given. An empty cell gives null.
    /// </summary>
    public class BaseFlowGraphConverter : ConverterBase
    {
        /// <summary>
        /// Name-to-type cache shared by all converters; FindNodeType builds it on its first call
        /// and never refreshes it.
        /// </summary>
        private static Dictionary<string, Type> nodeTypes;

        public override object StringToField(string from)
        {
            // Each call gets a fresh graph from CreateGraph, so no two cells share one.
            return Parse(from, CreateGraph());
        }

        public override string FieldToString(object from)
        {
            // Writes back the stored source text rather than rebuilding it; a null or non-graph
            // value gives an empty cell.
            return (from as BaseFlowGraph)?.Source ?? string.Empty;
        }

        /// <summary>
        /// The graph that a cell fills; a converter for a graph subclass returns one of those.
        /// </summary>
        protected virtual BaseFlowGraph CreateGraph()
        {
            return new BaseFlowGraph();
        }

        public static T Parse<T>(string text) where T : BaseFlowGraph, new()
        {
            // Empty text gives null, which the cast lets through.
            return (T)Parse(text, new T());
        }

        public static BaseFlowGraph Parse(string text, BaseFlowGraph graph)
        {
            if (string.IsNullOrWhiteSpace(text))
                return null;

            var errors = new ErrorListener(text);
            var lexer = new ActionLexer(new AntlrInputStream(text));
            // The default listeners are removed so the first lexing or parsing error throws
            // instead of being printed and recovered from.
            lexer.RemoveErrorListeners();
            lexer.AddErrorListener(errors);
            var parser = new ActionParser(new CommonTokenStream(lexer));
            parser.RemoveErrorListeners();
            parser.AddErrorListener(errors);
            ActionParser.MainContext main = parser.main();

            var nodes = new List<FlowNode>();
            foreach (ActionParser.ActionContext action in main.action())
            {
                // An action with no argument list gets an empty one.
                ActionParser.ValueContext[] args = action.arguments()?.value() ?? new ActionParser.ValueContext[0];
                // Top-level actions must build FlowNode instances; passing FlowNode as the
                // expected type also keeps a plain object from being built here.
                nodes.Add((FlowNode)Build(action.header(), args, typeof(FlowNode), text));
            }

            // A cell that is a single logical node (a battle or buffer root) is the output itself.
            graph.Output = nodes.Count == 1 && nodes[0] is LogicalNode root ? root : new LogicalNode { inputListNode = nodes };
            // Source is kept for FieldToString, and Attach runs only once Output is final.
            graph.Source = text;
            graph.Attach(graph.Output);
            return graph;
        }

        /// <summary>
        /// Creates the node (or plain object) that a header names and fills its members from args.
        /// </summary>
        private static object Build(ActionParser.HeaderContext header, ActionParser.ValueContext[] args, Type expected, string text)
        {
            string name = header.STRING() != null ? Unquote(header.STRING().GetText()) : header.GetText();
            string typeArgument = null;
            // A name such as "Get<int>" is split into "Get" and "int"; requiring lt > 0 leaves a
            // name that begins with '<' whole.
            int lt = name.IndexOf('<');
            if (lt > 0 && name.EndsWith(">"))
            {
                typeArgument = name.Substring(lt + 1, name.Length - lt - 2);
                name = name.Substring(0, lt);
            }
            return Build(name, typeArgument, args, expected, text);
        }

        private static object Build(string name, string typeArgument, ActionParser.ValueContext[] args, Type expected, string text)
        {
            // Node classes are tried first. A name that matches no node is built as a plain object
            // only when it equals the simple name of the expected type and that type is not a
            // node; anything else throws.
            Type type = FindNodeType(name);
            List<MemberInfo> members;
            if (type != null)
            {
                if (type.IsGenericTypeDefinition)
                    type = CloseGeneric(type, typeArgument, expected, text);
                members = InputMembers(type);
            }
            else if (expected != null && expected.Name == name && !typeof(FlowNode).IsAssignableFrom(expected))
            {
                type = expected;
                members = PlainMembers(type);
            }
            else
                throw new FormatException($"No node named '{name}' in flow graph: {text}");

            // Arguments fill members in order, so extra arguments throw, and so does any required
            // member after the last given argument: with members a (required) and b, an empty list
            // fails on a.
            if (args.Length > members.Count)
                throw new FormatException($"{type.Name} takes {members.Count} arguments, not {args.Length}: {text}");
            MemberInfo missing = members.Skip(args.Length).FirstOrDefault(m => m.GetCustomAttribute<InputFieldAttribute>()?.required == true);
            if (missing != null)
                throw new FormatException($"{type.Name} needs its {missing.Name}: {text}");

            // The type needs a public parameterless constructor.
            object obj = Activator.CreateInstance(type);
            Fill(obj, members, args, text);
            return obj;
        }

        private static void Fill(object obj, List<MemberInfo> members, ActionParser.ValueContext[] args, string text)
        {
            for (int i = 0; i < args.Length; i++)
            {
                MemberInfo member = members[i];
                Type type = member is FieldInfo f ? f.FieldType : ((PropertyInfo)member).PropertyType;
                object value = Read(args[i], type, text);
                try
                {
                    if (member is FieldInfo field) field.SetValue(obj, value);
                    else ((PropertyInfo)member).SetValue(obj, value);
                }
                catch (ArgumentException)
                {
                    // SetValue's ArgumentException, raised when the read value does not fit the
                    // member's type, becomes a FormatException that names the member.
                    throw new FormatException($"'{args[i].GetText()}' does not fit {obj.GetType().Name}.{member.Name}: {text}");
                }
            }
        }

        private static object Read(ActionParser.ValueContext value, Type type, string text)
        {
            if (value.@object() != null)
            {
                ActionParser.ObjectContext obj = value.@object();
                // The member's type is passed as the expected type, which decides how a generic
                // node is closed and whether a plain object is allowed.
                return Build(obj.header(), obj.arguments().value(), type, text);
            }
            if (value.array() != null)
                return ReadArray(value.array().value(), type, text);

            bool quoted = value.STRING() != null;
            string literal = quoted ? Unquote(value.STRING().GetText()) : value.GetText();
            // Only a bare null gives null; a quoted "null" stays a string.
            if (!quoted && literal == "null")
                return null;

            if (typeof(FlowNode).IsAssignableFrom(type))
            {
                // A bare node name, or a literal standing for a VariableNode of the expected type.
                if (!quoted && value.NAME() != null && FindNodeType(literal) != null)
                    return Build(literal, null, new ActionParser.ValueContext[0], type, text);
                // T comes from the member's OutputNode<T>, so 5 for an OutputNode<int> member
                // becomes a VariableNode<int> holding 5; a member with no OutputNode base cannot
                // take a literal.
                Type valueType = OutputType(type);
                if (valueType == null)
                    throw new FormatException($"'{literal}' is not a node: {text}");
                return Activator.CreateInstance(typeof(VariableNode<>).MakeGenericType(valueType), ToValue(literal, quoted, valueType, text));
            }
            return ToValue(literal, quoted, type, text);
        }

        private static object ReadArray(ActionParser.ValueContext[] values, Type type, string text)
        {
            // Arrays are sized to the values. Any other generic enumerable is filled as a List<T>
            // of its first type argument, which must then fit the member.
            if (type.IsArray)
            {
                Type element = type.GetElementType();
                Array array = Array.CreateInstance(element, values.Length);
                for (int i = 0; i < values.Length; i++)
                    array.SetValue(Read(values[i], element, text), i);
                return array;
            }
            if (type.IsGenericType && typeof(IEnumerable).IsAssignableFrom(type))
            {
                Type element = type.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                foreach (var value in values)
                    list.Add(Read(value, element, text));
                return list;
            }
            // A plain value such as a Vector3 written as [x, y, z].
            object obj = Activator.CreateInstance(type);
            List<MemberInfo> members = PlainMembers(type);
            if (values.Length > members.Count)
                throw new FormatException($"{type.Name} takes {members.Count} values, not {values.Length}: {text}");
            Fill(obj, members, values, text);
            return obj;
        }

        private static object ToValue(string literal, bool quoted, Type type, string text)
        {
            // A nullable type reads as its underlying type, so int? parses like int.
            type = Nullable.GetUnderlyingType(type) ?? type;
            try
            {
                if (type == typeof(string))
                    return literal;
                if (type.IsEnum)
                    return ToEnum(literal, type);
                // Only "1" and what bool.Parse takes, true or false in any case, are accepted.
                if (type == typeof(bool))
                    return literal == "1" || bool.Parse(literal);
                if (type == typeof(object))
                {
                    // An object member keeps quoted text as a string and otherwise tries int, then
                    // double, then bool: "3" gives an int, "3.5" a double, "true" a bool, and
                    // anything else the raw text.
                    if (quoted) return literal;
                    if (int.TryParse(literal, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) return i;
                    if (double.TryParse(literal, NumberStyles.Float, CultureInfo.InvariantCulture, out double d)) return d;
                    if (bool.TryParse(literal, out bool b)) return b;
                    return literal;
                }
                // Invariant culture makes "1.5" read the same in every locale.
                return Convert.ChangeType(literal, type, CultureInfo.InvariantCulture);
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException || e is ArgumentException)
            {
                throw new FormatException($"'{literal}' is not a {type.Name}: {text}");
            }
        }

        /// <summary>
        /// An enum member by its name, its display name or its number.
        /// </summary>
        private static object ToEnum(string literal, Type type)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                // A member's name is checked before its DisplayName. Enum.Parse then takes a name
                // in any case or a number, and its failure becomes the FormatException in ToValue.
                if (field.Name == literal || field.GetCustomAttribute<DisplayNameAttribute>()?.Name == literal)
                    return field.GetValue(null);
            }
            return Enum.Parse(type, literal, true);
        }

        /// <summary>
        /// T of OutputNode&lt;T&gt; when type is one or derives from one.
        /// </summary>
        private static Type OutputType(Type type)
        {
            // Walks up the base classes, so a class deriving from OutputNode<int> gives int.
            for (Type t = type; t != null; t = t.BaseType)
            {
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(OutputNode<>))
                    return t.GetGenericArguments()[0];
            }
            return null;
        }

        private static Type CloseGeneric(Type definition, string typeArgument, Type expected, string text)
        {
            // Drops the arity suffix, so "VariableNode`1" gives "VariableNode".
            string name = definition.Name.Split('`')[0];
            // Without an explicit type, the argument comes from the member being filled: a bare
            // VariableNode for an OutputNode<float> member becomes VariableNode<float>.
            Type argument = typeArgument != null ? FindType(typeArgument) : OutputType(expected);
            if (argument == null)
                throw new FormatException($"{name} needs its type, as in {name}<int>: {text}");
            var constraint = definition.GetCustomAttribute<GenericTypeConstraintAttribute>();
            if (constraint != null && !constraint.Accepts(argument))
                throw new FormatException($"{name} does not take {argument.Name}: {text}");
            return definition.MakeGenericType(argument);
        }

        private static Type FindType(string name)
        {
            switch (name)
            {
                case "int": return typeof(int);
                case "float": return typeof(float);
                case "double": return typeof(double);
                case "long": return typeof(long);
                case "bool": return typeof(bool);
                case "string": return typeof(string);
            }
            // Other names are looked up by simple or full name in the assembly that holds
            // FlowNode, and the first match is taken.
            return typeof(FlowNode).Assembly.GetTypes().FirstOrDefault(t => t.Name == name || t.FullName == name);
        }

        /// <summary>
        /// The node class with this name, full name or Description, or null.
        /// </summary>
        private static Type FindNodeType(string name)
        {
            if (nodeTypes == null)
            {
                var types = new Dictionary<string, Type>();
                foreach (Type type in typeof(FlowNode).Assembly.GetTypes())
                {
                    if (type.IsAbstract || !type.IsSubclassOf(typeof(FlowNode)))
                        continue;
                    // Each class is keyed by its full and its simple name without the arity
                    // suffix, and a later class with the same simple name replaces an earlier one.
                    // A Description is added only when it is not yet a key, and only the class's
                    // own attribute counts.
                    types[type.FullName.Split('`')[0]] = type;
                    types[type.Name.Split('`')[0]] = type;
                    string description = type.GetCustomAttribute<DescriptionAttribute>(false)?.Value;
                    if (!string.IsNullOrEmpty(description) && !types.ContainsKey(description))
                        types[description] = type;
                }
                nodeTypes = types;
            }
            return nodeTypes.TryGetValue(name, out Type found) ? found : null;
        }

        /// <summary>
        /// The [InputField] and [Argument] members of a node: the class's own first, then its base
        /// classes', each in declaration order.
        /// </summary>
        private static List<MemberInfo> InputMembers(Type type)
        {
            var members = new List<MemberInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;
                // Within each class, fields come before writable properties, and base members
                // follow derived ones, so positional arguments fill a subclass's inputs first.
                IEnumerable<MemberInfo> own = t.GetFields(flags).Cast<MemberInfo>().OrderBy(m => m.MetadataToken)
                    .Concat(t.GetProperties(flags).Where(p => p.CanWrite).OrderBy(m => m.MetadataToken));
                members.AddRange(own.Where(m => m.IsDefined(typeof(InputFieldAttribute)) || m.IsDefined(typeof(ArgumentAttribute))));
            }
            return members;
        }

        /// <summary>
        /// The public instance fields of a plain value, in declaration order.
        /// </summary>
        private static List<MemberInfo> PlainMembers(Type type)
        {
            // Only public instance fields count; properties are never filled here.
            return type.GetFields(BindingFlags.Public | BindingFlags.Instance).OrderBy(f => f.MetadataToken).Cast<MemberInfo>().ToList();
        }

        private static string Unquote(string quoted)
        {
            var sb = new StringBuilder();
            // Drops the first and last characters and keeps whatever follows a backslash. So a"b
            // written with an escaped quote reads as a"b, and \n reads as n; a backslash just
            // before the closing quote is kept.
            for (int i = 1; i < quoted.Length - 1; i++)
            {
                if (quoted[i] == '\\' && i + 1 < quoted.Length - 1)
                    i++;
                sb.Append(quoted[i]);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Turns a syntax error in a cell into an exception that names the cell.
        /// </summary>
        private class ErrorListener : IAntlrErrorListener<int>, IAntlrErrorListener<IToken>
        {
            private readonly string text;

            public ErrorListener(string text)
            {
                this.text = text;
            }

            /// <summary>
            /// The lexer reports through this overload and the parser through the IToken one.
            /// Throwing stops the parse at the first error, and only the column within the line is
            /// reported.
            /// </summary>
            public void SyntaxError(IRecognizer recognizer, int offendingSymbol, int line, int charPositionInLine, string msg, RecognitionException e)
            {
                throw new FormatException($"{msg} at {charPositionInLine}: {text}");
            }

            public void SyntaxError(IRecognizer recognizer, IToken offendingSymbol, int line, int charPositionInLine, string msg, RecognitionException e)
            {
                throw new FormatException($"{msg} at {charPositionInLine}: {text}");
            }
        }
    }
}
