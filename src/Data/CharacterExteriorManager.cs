/*
 * Stores per-id exterior data, building each entry on its first indexer read from the matching
 * CharacterExterior definition in Game.Data. The collection is serialized by a MessagePack
 * formatter for InheritableDictionary.
 */
using MessagePack;
using System;
using Fenratro.Utility;

namespace Fenratro.Data
{
    [MessagePackFormatter(typeof(Data.Converter.InheritableDictionaryFormatter<string, CharacterExteriorData, CharacterExteriorManager>))]
    public class CharacterExteriorManager : InheritableDictionary<string, CharacterExteriorData>
    {
        [IgnoreMember]
        public IDataProvider Data => Game.Data;
        public override CharacterExteriorData this[string id]
        {
            get
            {
                // Only an absent key triggers a lookup. Once an entry is stored, later reads
                // return it without consulting the definition again.
                if (!ContainsKey(id))
                {
                   CharacterExterior ce = Data.Get<CharacterExterior>(id);
                    if (ce == null)
                    {
                        throw new Exception($"請檢查{nameof(CharacterExterior)}.txt 是否有該ID : {id}");
                    }
                    try
                    {
                        CharacterExteriorData ced = new CharacterExteriorData(ce);
                        Add(id, ced);
                    }
                    catch (Exception e)
                    {
                        // Wraps a construction failure with the id and the inner exception text.
                        // Nothing is added when construction fails.
                        throw new Exception($"找不到或讀取錯誤，{nameof(CharacterExterior)} ID = {id} , 其他資訊: {e}");
                    }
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
