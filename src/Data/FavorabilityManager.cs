/*
 * Maps ids to FavorabilityData and serializes through InheritableDictionaryFormatter. Reading an
 * unknown id adds and returns a default record, so the getter never returns null for a fresh id.
 * Assigning null removes an existing entry.
 */
using MessagePack;
using Fenratro.Data.Converter;
using Fenratro.Utility;

namespace Fenratro.Data
{
    [MessagePackFormatter(typeof(InheritableDictionaryFormatter<string, FavorabilityData, FavorabilityManager>))]
    public class FavorabilityManager : InheritableDictionary<string, FavorabilityData>
    {
        /// <summary>
        /// Excluded from MessagePack output; it only forwards to Game.Data.
        /// </summary>
        [IgnoreMember]
        public IDataProvider Data => Game.Data;

        //好感度字典

        public override FavorabilityData this[string id]
        {
            get
            {
                if (!ContainsKey(id))
                {
                    FavorabilityData data = new FavorabilityData();
                    Add(id, data);
                }
                return base[id];
            }

            set
            {
                if (ContainsKey(id) && base[id] != null)
                {
                    Remove(id);
                }

                if (value != null)
                {
                    Add(id, value);
                }
            }
        }
    }
}
