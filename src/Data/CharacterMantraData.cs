using System.Collections.Generic;
using Fenratro.Utility;
using MessagePack;
using MessagePack.Formatters;

namespace Fenratro.Data
{
    /// <summary>
    /// The mantras a character has learned, by id; at most one of them works at a time.
    /// </summary>
    [MessagePackFormatter(typeof(GenericDictionaryFormatter<string, MantraData, CharacterMantraData>))]
    public class CharacterMantraData : EventBasedDictionary<string, MantraData>
    {
        public CharacterMantraData() : base() { }

        public CharacterMantraData(List<CharacterMantra> table)
        {
            if (table == null) return;
            foreach (CharacterMantra row in table)
            {
                if (row.Id == null) continue;
                this[row.Id] = new MantraData { Id = row.Id, Level = row.Level, MaxLevel = 10, IsWork = row.IsWork };
            }
        }

        /// <summary>
        /// Makes the mantra the working one (and no other).
        /// </summary>
        public void SetWork(string id)
        {
            foreach (var pair in this)
                pair.Value.IsWork = pair.Key == id;
        }
    }
}
