using System;
using Fenratro.Utility;
using MessagePack;
using MessagePack.Formatters;

namespace Fenratro.Data.Converter
{
    /// <summary>
    /// Writes an EnumArray (or a subclass TArray) as a map from member name to value, so a save
    /// still reads after members are added or reordered; names that are no member are skipped.
    /// </summary>
    public class EnumArrayFormatter<TEnum, TValue, TArray> : IMessagePackFormatter<TArray>
        where TEnum : struct, IConvertible, IComparable, IFormattable
        where TArray : EnumArray<TEnum, TValue>, new()
    {
        public void Serialize(ref MessagePackWriter writer, TArray value, MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }
            var formatter = options.Resolver.GetFormatterWithVerify<TValue>();
            writer.WriteMapHeader(value.Count);
            for (int i = 0; i < value.Count; i++)
            {
                writer.Write(EnumArray<TEnum, TValue>.KeyAt(i).ToString());
                formatter.Serialize(ref writer, value[i], options);
            }
        }

        public TArray Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
                return null;
            var formatter = options.Resolver.GetFormatterWithVerify<TValue>();
            var result = new TArray();
            int count = reader.ReadMapHeader();
            for (int i = 0; i < count; i++)
            {
                string name = reader.ReadString();
                TValue item = formatter.Deserialize(ref reader, options);
                if (Enum.TryParse(name, out TEnum key) && Enum.IsDefined(typeof(TEnum), key))
                    result[key] = item;
            }
            return result;
        }
    }
}
