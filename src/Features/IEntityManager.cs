/*
 * Declares the world's entity operations. It makes the player entity, or one of an EntityType with
 * an optional id and template arguments. It finds entities by string id, by UniqueId, by type, or
 * as those active in a system T. It deletes them by the same keys or all at once, and reads
 * components of type T by id, UniqueId, group or across all entities.
 */
using System.Collections.Generic;
using Artemis;
using Artemis.Interface;
using Artemis.System;

namespace Fenratro.Features
{
    /// <summary>
    /// Creates, finds and deletes the world's entities by UniqueId, id and group.
    /// </summary>
    public interface IEntityManager
    {
        Entity CreatePlayerEntity(params object[] templateArgs);
        Entity CreateEntity(EntityType type, string id = null);
        Entity CreateEntity(EntityType type, string id, params object[] templateArgs);
        Entity GetPlayerEntity();
        Entity GetEntity(string id);
        Entity GetEntity(long uniqueId);
        IEnumerable<Entity> GetEntities(EntityType type);
        IEnumerable<Entity> GetAllEntities();
        IEnumerable<Entity> GetActiveEntities<T>() where T : EntitySystem;
        void DeleteEntities(EntityType group);
        void DeleteEntity(string id);
        void DeleteEntity(Entity entity);
        void DeleteEntity(long uniqueId);
        void DeleteAllEntities();
        T GetComponent<T>(string id) where T : class, IComponent;
        T GetComponent<T>(long uniqueId) where T : class, IComponent;
        IEnumerable<T> GetComponents<T>(EntityType group) where T : class, IComponent;
        IEnumerable<T> GetComponents<T>() where T : class, IComponent;
    }
}
