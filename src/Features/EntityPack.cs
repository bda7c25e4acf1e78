/*
 * Per-entity record kept by EntityManager: the Artemis entity with its unique id, its group type
 * and its optional string id, used to unregister it on deletion.
 */
using Artemis;

namespace Fenratro.Features
{
    class EntityPack
    {
        public long uniqueId;
        public Entity entity;
        public string id;
        public EntityType type;

        public EntityPack(long uniqueId, Entity entity, EntityType type, string id)
        {
            this.uniqueId = uniqueId;
            this.entity = entity;
            this.type = type;
            this.id = id;
        }
    }
}
