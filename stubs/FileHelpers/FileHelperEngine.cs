// Stand-in for FileHelpers (delimited flat files): DelimitedRecord, FieldOrder, FieldConverter,
// FieldHidden, ConverterBase, ILinker and FileHelperEngine<T>(Encoding).ReadString.
// A record's columns are its fields and properties (public or not, inherited too) that carry
// [FieldOrder], in FieldOrder order; [FieldHidden] members are not columns. Each line is split on the
// record's delimiter; a column goes through its [FieldConverter] type when it has one, else is
// converted by the member type (string, numbers, bool, enums by name or number, nullable of these).
// An empty cell without a converter, and a missing trailing column, leave the member as the record's
// constructor set it; extra columns are ignored, blank lines are skipped. LinkTo is applied by the
// project's own code (src/FileHelpers, DataManager).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;

namespace FileHelpers
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DelimitedRecordAttribute : Attribute
    {
        public string Delimiter { get; }
        public DelimitedRecordAttribute(string delimiter) { Delimiter = delimiter; }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class FieldOrderAttribute : Attribute
    {
        public int Order { get; }
        public FieldOrderAttribute(int order) { Order = order; }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class FieldHiddenAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class FieldConverterAttribute : Attribute
    {
        public Type ConverterType { get; }
        public object[] Args { get; }

        public FieldConverterAttribute(Type customConverter, params object[] args)
        {
            ConverterType = customConverter;
            Args = args;
        }

        internal ConverterBase Create() => (ConverterBase)Activator.CreateInstance(ConverterType, Args != null && Args.Length > 0 ? Args : null);
    }

    /// <summary>Base of custom column converters.</summary>
    public abstract class ConverterBase
    {
        public abstract object StringToField(string from);

        public virtual string FieldToString(object from) => from?.ToString() ?? string.Empty;
    }

    /// <summary>Sets a linked member of a record.</summary>
    public interface ILinker
    {
        void Link(object obj, object value);
    }

    public class BadUsageException : Exception
    {
        public BadUsageException(string message) : base(message) { }
    }

    public class ConvertException : Exception
    {
        public ConvertException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>Reads delimited text into records of a type.</summary>
    public abstract class FileHelperEngine
    {
        private sealed class Column
        {
            public MemberInfo Member;
            public Type Type;
            public ConverterBase Converter;

            public void Set(object record, object value)
            {
                if (Member is FieldInfo f) f.SetValue(record, value);
                else ((PropertyInfo)Member).SetValue(record, value);
            }
        }

        private readonly Type recordType;
        private readonly string delimiter;
        private readonly List<Column> columns = new List<Column>();

        /// <summary>The encoding is that of the text's source; ReadString reads text that is already decoded.</summary>
        protected FileHelperEngine(Type recordType, Encoding encoding)
        {
            this.recordType = recordType;
            var record = recordType.GetCustomAttribute<DelimitedRecordAttribute>(true)
                ?? throw new BadUsageException($"The record class {recordType.Name} must be marked with the [DelimitedRecord] attribute");
            delimiter = record.Delimiter;

            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            var members = new List<(int order, int depth, MemberInfo member, Type type)>();
            var properties = new HashSet<string>();
            int depth = 0;
            for (var t = recordType; t != null && t != typeof(object); t = t.BaseType, depth++)
            {
                foreach (var f in t.GetFields(flags)) members.Add((0, depth, f, f.FieldType));
                // An overridden property is one column, read through its most derived declaration.
                foreach (var p in t.GetProperties(flags))
                    if (p.GetIndexParameters().Length == 0 && properties.Add(p.Name)) members.Add((0, depth, p, p.PropertyType));
            }
            foreach (var (_, _, member, type) in members
                .Where(m => Attribute.IsDefined(m.member, typeof(FieldOrderAttribute), true) && !Attribute.IsDefined(m.member, typeof(FieldHiddenAttribute), true))
                .Select(m => (order: m.member.GetCustomAttribute<FieldOrderAttribute>(true).Order, m.depth, m.member, m.type))
                .OrderBy(m => m.order).ThenByDescending(m => m.depth))
            {
                if (member is PropertyInfo p && p.GetSetMethod(true) == null)
                    throw new BadUsageException($"The property {recordType.Name}.{p.Name} has no setter");
                columns.Add(new Column
                {
                    Member = member,
                    Type = type,
                    Converter = member.GetCustomAttribute<FieldConverterAttribute>(true)?.Create(),
                });
            }
        }

        /// <summary>Reads every non-blank line of the text as one record.</summary>
        protected object[] ReadStringAsObjects(string source)
        {
            var result = new List<object>();
            var lines = (source ?? string.Empty).Split('\n');
            for (int n = 0; n < lines.Length; n++)
            {
                string line = lines[n].TrimEnd('\r');
                if (line.Trim().Length == 0) continue;
                result.Add(ReadLine(line, n + 1));
            }
            return result.ToArray();
        }

        private object ReadLine(string line, int lineNumber)
        {
            object record = Activator.CreateInstance(recordType, true);
            string[] cells = line.Split(new[] { delimiter }, StringSplitOptions.None);
            for (int i = 0; i < columns.Count && i < cells.Length; i++)
            {
                var column = columns[i];
                string cell = cells[i];
                try
                {
                    if (column.Converter != null)
                    {
                        object value = column.Converter.StringToField(cell);
                        if (value != null || !column.Type.IsValueType) column.Set(record, value);
                    }
                    else if (cell.Length > 0)
                        column.Set(record, Convert(cell, column.Type));
                }
                catch (Exception e)
                {
                    throw new ConvertException($"Line: {lineNumber} Column: {i + 1} ({column.Member.Name}): cannot convert \"{cell}\" to {column.Type.Name}: {e.Message}", e);
                }
            }
            return record;
        }

        private static object Convert(string text, Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(string)) return text;
            string trimmed = text.Trim();
            if (type.IsEnum)
            {
                if (long.TryParse(trimmed, NumberStyles.Integer, CultureInfo.InvariantCulture, out long number))
                    return Enum.ToObject(type, number);
                return Enum.Parse(type, trimmed, true);
            }
            if (type == typeof(bool))
            {
                if (trimmed == "1") return true;
                if (trimmed == "0") return false;
                return bool.Parse(trimmed);
            }
            return System.Convert.ChangeType(trimmed, type, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>Reads delimited text into records of T.</summary>
    public class FileHelperEngine<T> : FileHelperEngine where T : class
    {
        public FileHelperEngine(Encoding encoding) : base(typeof(T), encoding) { }

        public T[] ReadString(string source) => ReadStringAsObjects(source).Cast<T>().ToArray();
    }
}
