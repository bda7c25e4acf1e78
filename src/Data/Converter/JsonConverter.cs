using FileHelpers;
using Newtonsoft.Json;

namespace Fenratro.Data.Converter
{
    /// <summary>
    /// A cell holding T as JSON; an empty cell is default(T).
    /// </summary>
    public class JsonConverter<T> : ConverterBase
    {
        public override object StringToField(string from)
        {
            if (string.IsNullOrWhiteSpace(from))
                return default(T);
            return JsonConvert.DeserializeObject<T>(from);
        }

        public override string FieldToString(object from) => JsonConvert.SerializeObject(from);
    }
}
