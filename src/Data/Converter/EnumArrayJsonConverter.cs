/*
 * Converts an EnumArray to and from a JSON object with Newtonsoft.Json, one property per enum
 * member, passing values through the caller's serializer so its settings and converters also apply
 * to them.
 */
using System;
using Fenratro.Utility;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Fenratro.Data.Converter
{
    /// <summary>
    /// Writes an EnumArray as a JSON object from member name to value; on reading, names that are
    /// no member are skipped and missing members keep their default.
    /// </summary>
    public class EnumArrayJsonConverter<TEnum, TValue> : Newtonsoft.Json.JsonConverter<EnumArray<TEnum, TValue>>
        where TEnum : struct, IConvertible, IComparable, IFormattable
    {
        public override void WriteJson(JsonWriter writer, EnumArray<TEnum, TValue> value, JsonSerializer serializer)
        {
            if (value == null)
            {
                writer.WriteNull();
                return;
            }
            writer.WriteStartObject();
            for (int i = 0; i < value.Count; i++)
            {
                // Every slot is written in index order and named by its key's ToString, so each
                // member always yields one property.
                writer.WritePropertyName(EnumArray<TEnum, TValue>.KeyAt(i).ToString());
                serializer.Serialize(writer, value[i]);
            }
            writer.WriteEndObject();
        }

        public override EnumArray<TEnum, TValue> ReadJson(JsonReader reader, Type objectType, EnumArray<TEnum, TValue> existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
                return null;
            // existingValue is ignored; each read builds a fresh array.
            var result = new EnumArray<TEnum, TValue>();
            foreach (var property in JObject.Load(reader).Properties())
            {
                // Enum.TryParse here is case-sensitive and also takes numeric strings such as "3";
                // IsDefined then drops numbers with no member, so "99" is skipped.
                if (Enum.TryParse(property.Name, out TEnum key) && Enum.IsDefined(typeof(TEnum), key))
                    result[key] = property.Value.ToObject<TValue>(serializer);
            }
            return result;
        }
    }
}
