/*
 * A Newtonsoft.Json converter that writes a Unity Color as an eight-digit hex string and reads six
 * or eight hex digits back, with or without a leading '#'.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;

namespace Fenratro.Data.Converter
{
    /// <summary>
    /// Writes a Color as the short HTML form "#RRGGBBAA".
    /// </summary>
    public class ShortColorConverter : Newtonsoft.Json.JsonConverter<Color>
    {
        public override void WriteJson(JsonWriter writer, Color value, JsonSerializer serializer)
        {
            // Each channel is clamped to 0..1 and rounded to a byte: 0.5 gives 127.5, which
            // Math.Round's half-to-even rule makes 128.
            int Byte(float f) => (int)Math.Round(Math.Clamp(f, 0f, 1f) * 255f);
            writer.WriteValue($"#{Byte(value.r):X2}{Byte(value.g):X2}{Byte(value.b):X2}{Byte(value.a):X2}");
        }

        public override Color ReadJson(JsonReader reader, Type objectType, Color existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            string text = (reader.Value as string)?.Trim().TrimStart('#');
            if (string.IsNullOrEmpty(text) || (text.Length != 6 && text.Length != 8))
                return existingValue;
            // With six digits the fourth channel falls past the text, so alpha is 1.
            float Channel(int i) => i * 2 < text.Length ? Convert.ToInt32(text.Substring(i * 2, 2), 16) / 255f : 1f;
            return new Color(Channel(0), Channel(1), Channel(2), Channel(3));
        }
    }
}
