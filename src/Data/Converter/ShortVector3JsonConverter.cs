using System;
using System.Globalization;
using Newtonsoft.Json;
using UnityEngine;

namespace Fenratro.Data.Converter
{
    /// <summary>
    /// Writes a Vector3 as the short string "x,y,z" instead of an object with every property.
    /// </summary>
    public class ShortVector3JsonConverter : Newtonsoft.Json.JsonConverter<Vector3>
    {
        public override void WriteJson(JsonWriter writer, Vector3 value, JsonSerializer serializer)
        {
            writer.WriteValue(string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", value.x, value.y, value.z));
        }

        public override Vector3 ReadJson(JsonReader reader, Type objectType, Vector3 existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            if (reader.TokenType != JsonToken.String)
                return Vector3.zero;
            return (Vector3)new Vector3Converter().StringToField((string)reader.Value);
        }
    }
}
