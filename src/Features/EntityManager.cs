/*
 * Tracks entities created through it in three indexes over one Artemis EntityWorld: packs by
 * unique id, unique ids by optional string id, and unique-id sets per EntityType. All creation
 * runs through one private CreateEntity. It returns any entity already registered under the string
 * id, requires the player id for PLAYER entities, picks a template or a blank entity, then
 * registers the pack in each index. Every DeleteEntity overload ends in the unique-id one, which
 * unregisters the entity from all indexes before removing it from the world. Lookups by id or type
 * read only these indexes.
 */
using System;
using System.Collections.Generic;
using Artemis;
using System.Linq;
using Artemis.Interface;
using Artemis.System;
using Fenratro.Utility;

namespace Fenratro.Features
{
    class EntityManager : IEntityManager
    {
        EntityWorld world;
        Dictionary<long, EntityPack> allEntities = new Dictionary<long, EntityPack>();
        /// <summary>
        /// Only entities created with a non-empty string id appear here, and each id maps to
        /// exactly one unique id.
        /// </summary>
        Dictionary<string, long> entityUniqueIdById = new Dictionary<string, long>();

        /// <summary>
        /// Holds one set per EntityType value. It is indexed both by the enum and by integer
        /// position.
        /// </summary>
        EnumArray<EntityType, HashSet<long>> groups = new EnumArray<EntityType, HashSet<long>>();

        public EntityManager(EntityWorld world)
        {
            this.world = world;
            // Every slot needs a set before use, because CreateEntity and GetEntities index groups
            // without null checks.
            for (int i = 0; i < groups.Count; i++)
            {
                groups[i] = new HashSet<long>();
            }
        }

        Entity CreateEntity(EntityType type, string id, string template, params object[] templateArgs)
        {
            // A repeated string id returns the registered entity whatever type or template is
            // requested. Calling CreateEntity(NPC, "a") twice yields the same entity and logs on
            // the second call.
            if (!id.IsNullOrEmpty() && entityUniqueIdById.ContainsKey(id))
            {
                Logger.Log($"重複建立Entity id = {id} UniqueId = {entityUniqueIdById[id]}");
                var target = entityUniqueIdById[id];
                return allEntities[target].entity;
            }

            // This check runs after the duplicate check, so a second player request returns the
            // existing player. A PLAYER request with any other id returns null, and no entity is
            // created.
            if (type == EntityType.PLAYER && id != GameConfig.Player)
            {
                Logger.Log($"類型 {type.ToString("g")} 的 Entity 的 ID 必須是 : {GameConfig.Player} 。");
                return null;
            }

            Entity entity = null;
            // CreateEntity(type, id) reaches here with a null template and gets a blank entity,
            // because that call binds to this overload in its normal form.
            if (template.IsNullOrEmpty())
            {
                entity = world.CreateEntity();
            }
            else
            {
                entity = world.CreateEntityFromTemplate(template, templateArgs);
            }

            // Registration happens only after the world entity exists. The pack keeps the id and
            // type so DeleteEntity can find every index entry.
            var pack = new EntityPack(entity.UniqueId, entity, type, id);
            allEntities.Add(entity.UniqueId, pack);
            groups[type].Add(entity.UniqueId);
            if (!id.IsNullOrEmpty())
            {
                entityUniqueIdById.Add(id, entity.UniqueId);
            }
            return entity;
        }

        public Entity CreatePlayerEntity(params object[] templateArgs)
        {
            // This call resolves to the public overload with params arguments, so the player is
            // built from PlayerTemplate.
            return CreateEntity(EntityType.PLAYER, GameConfig.Player, templateArgs);
        }

        public Entity CreateEntity(EntityType type, string id = null)
        {
            return CreateEntity(type, id, null, null);
        }

        public Entity CreateEntity(EntityType type, string id, params object[] templateArgs)
        {
            string template = null;
            // Types without a case keep a null template and get a blank entity.
            switch (type)
            {
                case EntityType.PLAYER:
                    template = "PlayerTemplate";
                    break;
                case EntityType.NPC:
                    template = "NpcTemplate";
                    break;
                case EntityType.EVENTCUBE:
                    template = "EventCubeTemplate";
                    break;
            }

            return CreateEntity(type, id, template, templateArgs);
        }

        public Entity GetPlayerEntity()
        {
            Entity entity = GetEntity(GameConfig.Player);
            return entity;
        }

        public Entity GetEntity(string id)
        {
            if (!id.IsNullOrEmpty() && entityUniqueIdById.ContainsKey(id))
            {
                var target = entityUniqueIdById[id];
                Entity entity = allEntities[target].entity;
                return entity;
            }

            return null;
        }

        public Entity GetEntity(long uniqueId)
        {
            if (allEntities.ContainsKey(uniqueId))
            {
                Entity entity = allEntities[uniqueId].entity;
                return entity;
            }

            return null;
        }

        public IEnumerable<Entity> GetEntities(EntityType type)
        {
            return groups[type].Select(uniqueId => allEntities[uniqueId].entity);
        }

        public IEnumerable<Entity> GetAllEntities()
        {
            return allEntities.Values.Select(pack => pack.entity);
        }

        public IEnumerable<Entity> GetActiveEntities<T>() where T : EntitySystem
        {
           // Each call runs a world update before reading the system's ActiveEntities.
           world.Update();
            return world.SystemManager.GetSystem<T>().ActiveEntities;
        }

        public void DeleteEntities(EntityType group)
        {
            // The set is copied first because DeleteEntity removes from this same HashSet, and
            // changing it inside the foreach would throw.
            List<long> list = new List<long>(groups[group]);
             foreach (var uniqueId in list)
             {
                 DeleteEntity(uniqueId);
             }
        }

        public void DeleteEntity(string id)
        {
            if (id.IsNullOrEmpty()) return;

            if (entityUniqueIdById.ContainsKey(id))
            {
                var uniqueId = entityUniqueIdById[id];
                DeleteEntity(uniqueId);
            }
        }

        public void DeleteEntity(Entity entity)
        {
            if (entity == null) return;

            long uniqueId = entity.UniqueId;
            DeleteEntity(uniqueId);
        }

        public void DeleteEntity(long uniqueId) 
        {
            EntityPack entityPack = null;
            if (allEntities.ContainsKey(uniqueId))
            {
                entityPack = allEntities[uniqueId];
            }
             
            // An unknown unique id, including one already deleted, is logged and ignored.
            if (entityPack == null)
            {
                Logger.Log("entity uniqueId: " + uniqueId + " , 不在控制之中");
                return;
            }

            var entity = entityPack.entity;

            // The pack's id and type locate the other two index entries. All three indexes are
            // cleared before the world removal.
            allEntities.Remove(uniqueId);

            var id = entityPack.id;
            if (!id.IsNullOrEmpty() && entityUniqueIdById.ContainsKey(id))
            {
                entityUniqueIdById.Remove(id);
            }

            var type = entityPack.type;
            if (groups[type].Contains(uniqueId))
            {
                groups[type].Remove(uniqueId);
            }

            world.EntityManager.Remove(entity);
        }

        public void DeleteAllEntities()
        {
            // Clears the three indexes and then calls world.Clear(). The group sets themselves are
            // kept and reused.
            entityUniqueIdById.Clear();
            allEntities.Clear();
            for (int i = 0; i < groups.Count; i++)
            {
                groups[i].Clear();
            }
            world.Clear();
        }

        /// <summary>
        /// Returns null both when the id is unknown and when the entity lacks T.
        /// </summary>
        public T GetComponent<T>(string id) where T : class, IComponent
        {
            var entity = GetEntity(id);
            if (entity != null)
            {
                var component = entity.GetComponent<T>();
                if (component != null)
                {
                    return component;
                }
            }
            return null;
        }

        public T GetComponent<T>(long uniqueId) where T : class, IComponent
        {
            var entity = GetEntity(uniqueId);
            if (entity != null)
            {
                var component = entity.GetComponent<T>();
                if (component != null)
                {
                    return component;
                }
            }
            return null;
        }

        /// <summary>
        /// Builds a new list, which is empty rather than null when no entity in the group has T.
        /// </summary>
        public IEnumerable<T> GetComponents<T>(EntityType group) where T : class, IComponent
        {
            var entities = GetEntities(group);
            var result = new List<T>();
            if (entities != null)
            {
                foreach (var entity in entities)
                {
                    var component = entity.GetComponent<T>();
                    if (component != null)
                    {
                        result.Add(component);
                    }
                }
            }
            return result;
        }

        public IEnumerable<T> GetComponents<T>() where T : class, IComponent
        {
            var entities = GetAllEntities();
            List<T> result = new List<T>();
            if (entities != null)
            {
                foreach (var entity in entities)
                {
                    var component = entity.GetComponent<T>();
                    if (component != null)
                    {
                        result.Add(component);
                    }
                }
            }
            return result;
        }
    }
}
