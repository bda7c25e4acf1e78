/*
 * Serializes Unity vectors, quaternions and colours for MessagePack. GetFormatter looks the
 * requested type up in a fixed table and returns null for any other type, so the composite
 * resolver can ask elsewhere. Each table entry is one generic FloatsFormatter, given a component
 * count and two lambdas: one splits a value into floats and the other builds it back.
 */
using System;
using System.Collections.Generic;
using MessagePack;
using MessagePack.Formatters;
using UnityEngine;

namespace Fenratro.Data
{
    /// <summary>
    /// MessagePack formatters of the Unity value types that saves hold (Vector2, Vector3,
    /// Vector4, Quaternion, Color), each written as an array of its components. MessagePack's
    /// Unity build brings these with its standard resolver; here FenratroResolver names them.
    /// </summary>
    public class UnityTypeResolver : IFormatterResolver
    {
        public static readonly IFormatterResolver Instance = new UnityTypeResolver();

        /// <summary>
        /// The table is keyed by exact type, and GetFormatter casts the stored object back to
        /// IMessagePackFormatter&lt;T&gt;, so each value must be a formatter of its key's type.
        /// </summary>
        private static readonly Dictionary<Type, object> formatters = new Dictionary<Type, object>
        {
            { typeof(Vector2), new FloatsFormatter<Vector2>(2, v => new[] { v.x, v.y }, f => new Vector2(f[0], f[1])) },
            { typeof(Vector3), new FloatsFormatter<Vector3>(3, v => new[] { v.x, v.y, v.z }, f => new Vector3(f[0], f[1], f[2])) },
            { typeof(Vector4), new FloatsFormatter<Vector4>(4, v => new[] { v.x, v.y, v.z, v.w }, f => new Vector4(f[0], f[1], f[2], f[3])) },
            { typeof(Quaternion), new FloatsFormatter<Quaternion>(4, v => new[] { v.x, v.y, v.z, v.w }, f => new Quaternion(f[0], f[1], f[2], f[3])) },
            { typeof(Color), new FloatsFormatter<Color>(4, v => new[] { v.r, v.g, v.b, v.a }, f => new Color(f[0], f[1], f[2], f[3])) },
        };

        public IMessagePackFormatter<T> GetFormatter<T>()
        {
            return formatters.TryGetValue(typeof(T), out object formatter) ? (IMessagePackFormatter<T>)formatter : null;
        }

        private class FloatsFormatter<T> : IMessagePackFormatter<T>
        {
            private readonly int count;
            private readonly Func<T, float[]> toFloats;
            private readonly Func<float[], T> fromFloats;

            public FloatsFormatter(int count, Func<T, float[]> toFloats, Func<float[], T> fromFloats)
            {
                this.count = count;
                this.toFloats = toFloats;
                this.fromFloats = fromFloats;
            }

            public void Serialize(ref MessagePackWriter writer, T value, MessagePackSerializerOptions options)
            {
                float[] floats = toFloats(value);
                writer.WriteArrayHeader(floats.Length);
                foreach (float f in floats)
                    writer.Write(f);
            }

            public T Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
            {
                // Missing components stay 0, and extra ones are read and dropped, so fromFloats
                // always gets count entries. For example, a Vector3 read from [1, 2] becomes (1,
                // 2, 0), and one read from [1, 2, 3, 4] becomes (1, 2, 3).
                var floats = new float[count];
                int length = reader.ReadArrayHeader();
                for (int i = 0; i < length; i++)
                {
                    float f = reader.ReadSingle();
                    if (i < count) floats[i] = f;
                }
                return fromFloats(floats);
            }
        }
    }
}
