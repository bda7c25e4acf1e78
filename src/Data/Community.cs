/*
 * Tracks community state per id: whether the entry is open, plus a favorability record created
 * along with it. Community is a dictionary whose indexer creates a closed entry the first time an
 * id is read, and treats assigning null as removal.
 */
using System.Diagnostics.CodeAnalysis;
using MessagePack;
using Fenratro.Data.Converter;
using Fenratro.Utility;
using Newtonsoft.Json;

namespace Fenratro.Data
{
    public class CommunityData {
        public bool isOpen { get; set; } = false;

        public FavorabilityData Favorability { get; set; }

        public CommunityData(bool isOpen) {
            this.isOpen = isOpen;
            Favorability = new FavorabilityData();
        }

        public CommunityData() {
            Favorability = new FavorabilityData();
        }
    }

    [MessagePackFormatter(typeof(InheritableDictionaryFormatter<string, CommunityData, Community>))]
    public class Community : InheritableDictionary<string, CommunityData>
    {
        [IgnoreMember]
        [JsonIgnore]
        public IDataProvider Data => Game.Data;

        public Community()
        {
        }


        public override CommunityData this[string id]
        {
            get
            {
                // Reading an id that is not present adds a new closed entry, so plain lookups grow
                // the dictionary.
                if (!ContainsKey(id)) {
                    CommunityData data = new CommunityData(false);
                    Add(id, data);
                    return data;
                }
                return base[id];
            }

            set {
                // An existing non-null entry is dropped first so that Add does not meet a
                // duplicate key. A null value leaves that id removed.
                if (ContainsKey(id) && base[id] != null) {
                    Remove(id);
                }

                if (value != null) {
                    Add(id, value);
                }
            }
        }
    }
}
