/*
 * A MessagePack formatter for InheritableDictionary subclasses. Serialize writes a map header with
 * Count and then each enumerated key and value in turn, and Deserialize reads the same header and
 * pairs back into a new TDictionary. Both sides look up the key and value formatters from the
 * options' resolver once per call, so keys and values use whatever formatters that resolver
 * supplies.
 */
using Fenratro.Utility;
using MessagePack;
using MessagePack.Formatters;

namespace Fenratro.Data.Converter
{
    /// <summary>
    /// Writes an InheritableDictionary subclass as a plain map of its stored entries, and reads it
    /// back into a new TDictionary through Add, so no overridden indexer runs.
    /// </summary>
    public class InheritableDictionaryFormatter<TKey, TValue, TDictionary> : IMessagePackFormatter<TDictionary>
        where TDictionary : InheritableDictionary<TKey, TValue>, new()
    {
        public void Serialize(ref MessagePackWriter writer, TDictionary value, MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }
            var keyFormatter = options.Resolver.GetFormatterWithVerify<TKey>();
            var valueFormatter = options.Resolver.GetFormatterWithVerify<TValue>();
            // The header announces Count pairs, so the enumeration below has to yield exactly that
            // many entries for readers to parse the map.
            writer.WriteMapHeader(value.Count);
            foreach (var pair in value)
            {
                keyFormatter.Serialize(ref writer, pair.Key, options);
                valueFormatter.Serialize(ref writer, pair.Value, options);
            }
        }

        public TDictionary Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            // A nil token stands for a null dictionary, matching the WriteNil in Serialize.
            if (reader.TryReadNil())
                return null;
            var keyFormatter = options.Resolver.GetFormatterWithVerify<TKey>();
            var valueFormatter = options.Resolver.GetFormatterWithVerify<TValue>();
            var result = new TDictionary();
            int count = reader.ReadMapHeader();
            for (int i = 0; i < count; i++)
            {
                // Each key is read before its value, the same order Serialize writes them.
                TKey key = keyFormatter.Deserialize(ref reader, options);
                TValue item = valueFormatter.Deserialize(ref reader, options);
                result.Add(key, item);
            }
            return result;
        }
    }
}
