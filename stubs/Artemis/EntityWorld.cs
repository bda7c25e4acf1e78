// Stand-in for Artemis (entity-component-system): EntityWorld, Entity, IComponent, entity templates,
// EntitySystem / EntityComponentProcessingSystem, Aspect, the managers and the attributes.
// Entities hold at most one component per component type (GetComponent<T> matches the exact type).
// Changes to an entity's components reach the systems when the world updates or the entity is
// refreshed: a system then holds the entities that have all the component types of its aspect
// (OnAdded / OnRemoved), and Update processes them. Systems marked [ArtemisEntitySystem] and
// templates marked [ArtemisEntityTemplate(name)] in the loaded assemblies are registered when the
// world is first used. A template name that no template answers gives a bare entity.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Artemis.Attributes;
using Artemis.Interface;
using Artemis.Manager;
using Artemis.System;

namespace Artemis.Interface
{
    /// <summary>A component: plain data attached to an entity.</summary>
    public interface IComponent { }

    /// <summary>Builds an entity from arguments; registered by name with [ArtemisEntityTemplate].</summary>
    public interface IEntityTemplate
    {
        Entity BuildEntity(Entity entity, EntityWorld entityWorld, params object[] args);
    }
}

namespace Artemis.Attributes
{
    /// <summary>Marks a system that the world registers itself.</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class ArtemisEntitySystemAttribute : Attribute
    {
    }

    /// <summary>Marks a template that the world registers under the given name.</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class ArtemisEntityTemplateAttribute : Attribute
    {
        public string Name { get; }
        public ArtemisEntityTemplateAttribute(string name) { Name = name; }
    }
}

namespace Artemis
{
    /// <summary>An entity: an id with components.</summary>
    public sealed class Entity
    {
        private readonly Dictionary<Type, IComponent> components = new Dictionary<Type, IComponent>();

        internal Entity(EntityWorld world, long uniqueId)
        {
            EntityWorld = world;
            UniqueId = uniqueId;
        }

        public EntityWorld EntityWorld { get; }
        public long UniqueId { get; }
        internal bool DeletingState { get; set; }

        /// <summary>The components, in the order they were added.</summary>
        public IEnumerable<IComponent> Components => components.Values;

        public IComponent AddComponent(IComponent component)
        {
            if (component == null) throw new ArgumentNullException(nameof(component));
            components[component.GetType()] = component;
            EntityWorld.EntityManager.MarkChanged(this);
            return component;
        }

        public T GetComponent<T>() where T : IComponent =>
            components.TryGetValue(typeof(T), out var c) ? (T)c : default;

        internal bool Has(Type type) => components.ContainsKey(type);

        internal void RemoveAllComponents() => components.Clear();

        public override string ToString() => $"Entity {UniqueId}";
    }

    /// <summary>Which component types a system wants.</summary>
    public class Aspect
    {
        private readonly Type[] all;

        private Aspect(Type[] all) { this.all = all; }

        public static Aspect All(params Type[] types) => new Aspect(types);

        public static Aspect Empty() => new Aspect(Type.EmptyTypes);

        public bool Interests(Entity entity) => all.Length > 0 && all.All(entity.Has);
    }

    /// <summary>The world: entities, systems and templates.</summary>
    public class EntityWorld
    {
        private readonly Dictionary<string, IEntityTemplate> templates = new Dictionary<string, IEntityTemplate>();
        private bool initialized;

        public EntityWorld()
        {
            EntityManager = new EntityManager(this);
            SystemManager = new SystemManager(this);
        }

        public EntityManager EntityManager { get; }

        public SystemManager SystemManager
        {
            get { EnsureInitialized(); return systemManager; }
            private set => systemManager = value;
        }
        private SystemManager systemManager;

        /// <summary>Registers the attributed systems and templates of the loaded assemblies, once.</summary>
        private void EnsureInitialized()
        {
            if (initialized) return;
            initialized = true;
            foreach (var type in LoadedTypes())
            {
                if (type.IsAbstract || type.ContainsGenericParameters) continue;
                var system = type.GetCustomAttribute<ArtemisEntitySystemAttribute>();
                if (system != null && typeof(EntitySystem).IsAssignableFrom(type))
                    systemManager.SetSystem((EntitySystem)Activator.CreateInstance(type));
                var template = type.GetCustomAttribute<ArtemisEntityTemplateAttribute>();
                if (template != null && typeof(IEntityTemplate).IsAssignableFrom(type))
                    templates[template.Name] = (IEntityTemplate)Activator.CreateInstance(type);
            }
        }

        private static IEnumerable<Type> LoadedTypes()
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly.IsDynamic) continue;
                Type[] types;
                try { types = assembly.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (var t in types) yield return t;
            }
        }

        public Entity CreateEntity() => EntityManager.Create();

        public Entity CreateEntityFromTemplate(string templateTag, params object[] templateArgs)
        {
            EnsureInitialized();
            var entity = CreateEntity();
            if (templateTag != null && templates.TryGetValue(templateTag, out var template))
                entity = template.BuildEntity(entity, this, templateArgs) ?? entity;
            return entity;
        }

        /// <summary>Brings the systems up to date with the entities' components, then processes them.</summary>
        public void Update()
        {
            EnsureInitialized();
            EntityManager.RefreshChanged();
            systemManager.Process();
        }

        /// <summary>Removes every entity.</summary>
        public void Clear()
        {
            EntityManager.RemoveAll();
        }
    }
}

namespace Artemis.Manager
{
    /// <summary>The entities of a world.</summary>
    public class EntityManager
    {
        private readonly EntityWorld world;
        private readonly List<Entity> entities = new List<Entity>();
        private readonly List<Entity> changed = new List<Entity>();
        private long nextUniqueId = 1;

        internal EntityManager(EntityWorld world) { this.world = world; }

        public IEnumerable<Entity> ActiveEntities => entities;

        internal Entity Create()
        {
            var entity = new Entity(world, nextUniqueId++);
            entities.Add(entity);
            return entity;
        }

        internal void MarkChanged(Entity entity)
        {
            if (!changed.Contains(entity)) changed.Add(entity);
        }

        internal void Refresh(Entity entity)
        {
            changed.Remove(entity);
            if (entities.Contains(entity)) world.SystemManager.Refresh(entity);
        }

        internal void RefreshChanged()
        {
            foreach (var e in changed.ToArray()) Refresh(e);
        }

        /// <summary>Removes the entity now: the systems drop it and its components go.</summary>
        public void Remove(Entity entity)
        {
            if (entity == null || !entities.Remove(entity)) return;
            changed.Remove(entity);
            entity.DeletingState = true;
            world.SystemManager.RemoveEntity(entity);
            entity.RemoveAllComponents();
        }

        internal void RemoveAll()
        {
            foreach (var e in entities.ToArray()) Remove(e);
        }
    }

    /// <summary>The systems of a world.</summary>
    public class SystemManager
    {
        private readonly EntityWorld world;
        private readonly List<EntitySystem> systems = new List<EntitySystem>();

        internal SystemManager(EntityWorld world) { this.world = world; }

        public T SetSystem<T>(T system) where T : EntitySystem
        {
            systems.Add(system);
            foreach (var e in world.EntityManager.ActiveEntities) system.Check(e);
            return system;
        }

        public T GetSystem<T>() where T : EntitySystem =>
            (T)systems.FirstOrDefault(s => s is T);

        internal void Refresh(Entity entity)
        {
            foreach (var s in systems) s.Check(entity);
        }

        internal void RemoveEntity(Entity entity)
        {
            foreach (var s in systems) s.Remove(entity);
        }

        internal void Process()
        {
            foreach (var s in systems.ToArray()) s.Process();
        }
    }
}

namespace Artemis.System
{
    /// <summary>A system: keeps the entities its aspect wants and processes them.</summary>
    public abstract class EntitySystem
    {
        private readonly List<Entity> actives = new List<Entity>();

        protected EntitySystem() : this(Aspect.Empty()) { }

        protected EntitySystem(Aspect aspect) { Aspect = aspect; }

        public Aspect Aspect { get; }

        /// <summary>The entities this system holds.</summary>
        public IEnumerable<Entity> ActiveEntities => actives;

        public virtual void OnAdded(Entity entity) { }

        public virtual void OnRemoved(Entity entity) { }

        protected virtual void ProcessEntities(IList<Entity> entities) { }

        internal void Check(Entity entity)
        {
            bool wants = !entity.DeletingState && Aspect.Interests(entity);
            bool has = actives.Contains(entity);
            if (wants && !has) { actives.Add(entity); OnAdded(entity); }
            else if (!wants && has) { actives.Remove(entity); OnRemoved(entity); }
        }

        internal void Remove(Entity entity)
        {
            if (actives.Remove(entity)) OnRemoved(entity);
        }

        public virtual void Process()
        {
            ProcessEntities(actives.ToList());
        }
    }

    /// <summary>A system that processes each entity having components T1 and T2.</summary>
    public abstract class EntityComponentProcessingSystem<T1, T2> : EntitySystem
        where T1 : IComponent where T2 : IComponent
    {
        protected EntityComponentProcessingSystem() : base(Aspect.All(typeof(T1), typeof(T2))) { }

        public abstract void Process(Entity entity, T1 component1, T2 component2);

        protected override void ProcessEntities(IList<Entity> entities)
        {
            foreach (var e in entities)
                if (!e.DeletingState) Process(e, e.GetComponent<T1>(), e.GetComponent<T2>());
        }
    }
}
