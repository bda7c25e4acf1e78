using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using Fenratro.Resource;
using FileHelpers;
using UnityEngine;

namespace Fenratro.Data
{
    /// <summary>
    /// The tables of the game. Table T is the tab-separated file
    /// Config/{Language}/TextFiles/{T's class name} (GameConfig.TextFilePath), read through the
    /// resource provider the first time the code asks for T. Its first line is a header naming the
    /// columns and is skipped; the other non-blank lines are rows, columns in FieldOrder order.
    /// Once the rows are read, each LinkTo id column fills its hidden member from the table it
    /// names (a list member takes comma-separated ids), and then every row that is an
    /// IAfterItemParse finishes itself. A table without a file is empty.
    /// </summary>
    public class DataManager : IDataProvider
    {
        private readonly IResourceProvider resource;

        private readonly Dictionary<Type, IDictionary> tables = new Dictionary<Type, IDictionary>();

        private static readonly MethodInfo readTable =
            typeof(DataManager).GetMethod(nameof(ReadTable), BindingFlags.NonPublic | BindingFlags.Instance);

        public DataManager(IResourceProvider resource)
        {
            this.resource = resource;
        }

        public T Get<T>(string id) where T : Item
        {
            if (id == null)
                return null;
            return Get<T>().TryGetValue(id, out T item) ? item : null;
        }

        public Dictionary<string, T> Get<T>() where T : Item
        {
            return (Dictionary<string, T>)GetTable(typeof(T));
        }

        private IDictionary GetTable(Type type)
        {
            if (tables.TryGetValue(type, out IDictionary table))
                return table;

            try
            {
                return (IDictionary)readTable.MakeGenericMethod(type).Invoke(this, null);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        private Dictionary<string, T> ReadTable<T>() where T : Item, new()
        {
            var table = new Dictionary<string, T>();
            // Registered before linking, so rows may link to rows of their own table.
            tables.Add(typeof(T), table);

            string path = string.Format(GameConfig.TextFilePath, GameConfig.Language) + typeof(T).Name;
            TextAsset asset = resource.Load<TextAsset>(path);
            if (asset == null)
                return table;

            T[] rows;
            try
            {
                var engine = new FileHelperEngine<T>(new UTF8Encoding(false));
                rows = engine.ReadString(RowsOf(asset.text));
            }
            catch (Exception e)
            {
                tables.Remove(typeof(T));
                throw new InvalidDataException($"{typeof(T).Name}.txt: {e.Message}", e);
            }

            foreach (T row in rows)
            {
                if (string.IsNullOrEmpty(row.Id))
                    continue;
                if (table.ContainsKey(row.Id))
                    Logger.LogError($"{typeof(T).Name}.txt: 重複的編號 {row.Id}，以後面的為準");
                table[row.Id] = row;
            }

            Link(typeof(T), table.Values);

            foreach (T row in table.Values)
            {
                (row as IAfterItemParse)?.OnAfterItemParse(resource, this);
            }
            return table;
        }

        /// <summary>
        /// The text without its header line and without blank lines.
        /// </summary>
        private static string RowsOf(string text)
        {
            var lines = text.TrimStart('\uFEFF').Replace("\r\n", "\n").Split('\n');
            return string.Join("\n", lines.Skip(1).Where(line => line.Trim().Length > 0));
        }

        /// <summary>
        /// Fills each LinkTo target from the id column that names it.
        /// </summary>
        private void Link<T>(Type type, IEnumerable<T> rows)
        {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
            foreach (FieldInfo idField in type.GetFields(flags))
            {
                var link = idField.GetCustomAttribute<LinkToAttribute>(true);
                if (link == null)
                    continue;

                ILinker linker;
                Type targetType;
                FieldInfo targetField = type.GetField(link.FieldName, flags);
                if (targetField != null)
                {
                    linker = new FieldLinker(targetField);
                    targetType = targetField.FieldType;
                }
                else
                {
                    PropertyInfo targetProperty = type.GetProperty(link.FieldName, flags);
                    if (targetProperty == null)
                        throw new InvalidDataException($"{type.Name}: LinkTo 找不到 {link.FieldName}");
                    linker = new PropertyLinker(targetProperty);
                    targetType = targetProperty.PropertyType;
                }

                foreach (T row in rows)
                {
                    linker.Link(row, Resolve(targetType, idField.GetValue(row)?.ToString()));
                }
            }
        }

        /// <summary>
        /// The row (or list of rows, for a List target) that the ids name; unknown ids are left
        /// out, and an empty cell gives null or an empty list.
        /// </summary>
        private object Resolve(Type targetType, string ids)
        {
            bool isList = targetType.IsGenericType && targetType.GetGenericTypeDefinition() == typeof(List<>);
            Type itemType = isList ? targetType.GetGenericArguments()[0] : targetType;
            string[] keys = (ids ?? string.Empty).Split(',').Select(x => x.Trim()).Where(x => x.Length > 0).ToArray();

            if (!isList)
            {
                if (keys.Length == 0)
                    return null;
                IDictionary table = GetTable(itemType);
                return table.Contains(keys[0]) ? table[keys[0]] : null;
            }

            var list = (IList)Activator.CreateInstance(targetType);
            if (keys.Length == 0)
                return list;
            IDictionary rows = GetTable(itemType);
            foreach (string key in keys)
            {
                if (rows.Contains(key))
                    list.Add(rows[key]);
                else
                    Logger.LogError($"{itemType.Name}.txt 沒有編號 {key}");
            }
            return list;
        }
    }
}
