using System.Linq;
using Fenratro.Utility;
using MessagePack;
using MessagePack.Formatters;

namespace Fenratro.Data
{
    /// <summary>
    /// The traits a character has, by id. A save keeps only the ids; the rows come back from
    /// Trait.txt.
    /// </summary>
    [MessagePackFormatter(typeof(CharacterTraitDataFormatter))]
    public class CharacterTraitData : InheritableDictionary<string, Trait>
    {
        /// <summary>
        /// The product of the traits' multipliers of a type for a target (1: none applies).
        /// </summary>
        public float GetTraitEffect(TraitEffectType type, object target = null)
        {
            return Values.Where(x => x != null).Aggregate(1f, (value, trait) => value * trait.GetEffect(type, target));
        }

        /// <summary>
        /// Takes the rows again from the table (after a load).
        /// </summary>
        public void Refresh()
        {
            foreach (string id in Keys.ToList())
                this[id] = Game.Data.Get<Trait>(id);
        }
    }

    public class CharacterTraitDataFormatter : IMessagePackFormatter<CharacterTraitData>
    {
        public void Serialize(ref MessagePackWriter writer, CharacterTraitData value, MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }
            writer.WriteArrayHeader(value.Count);
            foreach (string id in value.Keys)
                writer.Write(id);
        }

        public CharacterTraitData Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
                return null;
            var result = new CharacterTraitData();
            int count = reader.ReadArrayHeader();
            for (int i = 0; i < count; i++)
            {
                string id = reader.ReadString();
                result.Add(id, Game.Data?.Get<Trait>(id));
            }
            return result;
        }
    }
}
