/*
 * Keeps per-id runtime behaviour data and serializes it through a MessagePack formatter for
 * InheritableDictionary. The indexer builds and stores an entry on its first read of an id, using
 * the CharacterBehaviour definition in Game.Data. Initialize re-syncs the stored entries against
 * the current definitions.
 */
using MessagePack;
using System;
using Fenratro.Utility;

namespace Fenratro.Data
{
    [MessagePackFormatter(typeof(Data.Converter.InheritableDictionaryFormatter<string, CharacterBehaviourData, CharacterBehaviourManager>))]
    public class CharacterBehaviourManager : InheritableDictionary<string, CharacterBehaviourData>
    {
        /// <summary>
        /// Excluded from serialization and read from Game.Data on each access.
        /// </summary>
        [IgnoreMember]
        public IDataProvider Data => Game.Data;
        public override CharacterBehaviourData this[string id]
        {
            get
            {
                if (!ContainsKey(id))
                {
                    CharacterBehaviour ce = Data.Get<CharacterBehaviour>(id);
                    if (ce == null)
                    {
                        // A missing definition throws here, outside the try, so this message is
                        // not re-wrapped by the catch below.
                        throw new Exception($"請檢查{nameof(CharacterBehaviour)}.txt 是否有該ID : {id}");
                    }
                    try
                    {
                        CharacterBehaviourData ced = new CharacterBehaviourData(ce);
                        Add(id, ced);
                    }
                    catch (Exception e)
                    {
                        throw new Exception($"找不到或讀取錯誤，{nameof(CharacterBehaviour)} ID = {id} , 其他資訊: {e}");
                    }
                }
                return base[id];
            }
            set
            {
                // Assigning null removes an existing non-null entry and adds nothing.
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

        public void Initialize()
        {
            foreach (var pair in this)
            {
                var cb = Data.Get<CharacterBehaviour>(pair.Key);
                // Entries whose definition no longer exists are left unchanged in the dictionary
                // rather than removed.
                if (cb == null)
                {
                    continue;
                }

                pair.Value.Revert(cb);
            }
        }
    }
}
