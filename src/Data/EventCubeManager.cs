/*
 * Caches EventCubeData by id and builds each entry lazily the first time the indexer reads an id,
 * using the EventCube definition fetched through Game.Data. The dictionary is serialized by
 * MessagePack through InheritableDictionaryFormatter, and the Data accessor is excluded from
 * serialization.
 */
using MessagePack;
using System;
using Fenratro.Data.Converter;
using Fenratro.Utility;

namespace Fenratro.Data
{
    [MessagePackFormatter(typeof(InheritableDictionaryFormatter<string, EventCubeData, EventCubeManager>))]
    public class EventCubeManager : InheritableDictionary<string, EventCubeData>
    {
        [IgnoreMember]
        public IDataProvider Data => Game.Data;
        public override EventCubeData this[string id]
        {
            get
            {
                // On a miss, a missing definition throws. An exception from the EventCubeData
                // constructor is rethrown with the id and its details, and no entry is added.
                if (!ContainsKey(id))
                {
                    EventCube eventCube = Data.Get<EventCube>(id);
                    if (eventCube == null)
                    {
                        throw new Exception($"請檢查{nameof(CharacterBehaviour)}.txt 是否有該ID : {id}");
                    }
                    try
                    {
                        EventCubeData eventCubeData = new EventCubeData(eventCube);
                        Add(id, eventCubeData);
                    }
                    catch (Exception e)
                    {
                        throw new Exception($"找不到或讀取錯誤，{nameof(EventCubeData)} ID = {id} , 其他資訊: {e}");
                    }
                }
                return base[id];
            }
            set
            {
                // Assigning null removes a non-null entry and adds nothing. Assigning a value
                // replaces a non-null entry with it.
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
        }
    }
}
