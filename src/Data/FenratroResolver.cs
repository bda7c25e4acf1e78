/*
 * Resolves MessagePack formatters by asking a fixed list of resolvers in turn and caching the
 * first non-null formatter for each type, so each type is resolved only once.
 */
using MessagePack;
using MessagePack.Resolvers;
using MessagePack.Formatters;

namespace Fenratro.Data
{
    public class FenratroResolver : IFormatterResolver
    {
        public static IFormatterResolver Instance = new FenratroResolver();

        /// <summary>
        /// Order matters: the first resolver that returns a formatter wins, and the contractless
        /// resolver comes last as the fallback.
        /// </summary>
        private static readonly IFormatterResolver[] resolvers = new IFormatterResolver[]
        {
            NativeDateTimeResolver.Instance, // .NET builtin time format
            UnityTypeResolver.Instance,
            ContractlessStandardResolver.Instance
        };

        public IMessagePackFormatter<T> GetFormatter<T>() => FormatterCache<T>.formatter;

        private static class FormatterCache<T>
        {
            // ReSharper disable once StaticMemberInGenericType
            public static readonly IMessagePackFormatter<T> formatter;

            /// <summary>
            /// Runs once per T, and if no resolver has a formatter, the cached value stays null.
            /// </summary>
            static FormatterCache()
            {
                foreach (var item in resolvers)
                {
                    var f = item.GetFormatter<T>();
                    if (f != null)
                    {
                        formatter = f;
                        return;
                    }
                }
            }
        }
    }
}
