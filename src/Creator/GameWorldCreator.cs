using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Artemis;
using Fenratro.Data;
using Fenratro.Features;
using Fenratro.FSM.Player;
using Fenratro.Utility;
using UnityEngine;

namespace Fenratro.Creator
{
    /// <summary>
    /// Builds a map's world: the player, and the townsfolk and event cubes whose create condition
    /// holds on that map. Each entity is made through its template, which hands its CreateInfo
    /// here; the entity's game components are enabled once its model is made.
    /// </summary>
    public class GameWorldCreator
    {
        private readonly IEntityManager entityManager;
        private readonly GameWorldPool pool;

        private int total;
        private int finished;

        /// <summary>
        /// The billboard manager comes with the creator, so the billboards of what it makes
        /// follow their entities.
        /// </summary>
        public GameWorldCreator(IEntityManager entityManager, GameWorldPool pool, IBillboardManager billboards)
        {
            this.entityManager = entityManager;
            this.pool = pool;
        }

        /// <summary>
        /// True when every CreateInfo handed in has ended, made or failed.
        /// </summary>
        public bool IsDone => finished >= total;

        /// <summary>
        /// Share of the handed-in CreateInfos that have ended, 0 to 1.
        /// </summary>
        public float Progress => total == 0 ? 1f : (float)finished / total;

        /// <summary>
        /// Starts making the model of owner; when made, owner's game components are enabled.
        /// </summary>
        public void Add(Entity owner, CreateInfo info)
        {
            total++;
            Create(owner, info);
        }

        private async void Create(Entity owner, CreateInfo info)
        {
            info.isDone = false;
            try
            {
                await info.CreateModel();
            }
            catch (Exception ex)
            {
                Debug.LogError(ex.ToString());
            }
            if (info.isDone && owner != null)
                EnableComponents(owner);
            else if (!info.isDone)
                Logger.Log($"建立失敗: {info}", Logger.LogLevel.ERROR);
            finished++;
        }

        private static void EnableComponents(Entity owner)
        {
            foreach (var component in owner.Components.ToList())
            {
                (component as IGameComponent)?.OnEnabled(owner);
            }
        }

        private static void DisableComponents(Entity owner)
        {
            foreach (var component in owner.Components.ToList())
            {
                (component as IGameComponent)?.OnDisabled(owner);
            }
        }

        /// <summary>
        /// Clears the last map's townsfolk and event cubes, then makes the player (or moves it) and
        /// what the map holds.
        /// </summary>
        public void CreateWorld(string mapId, Vector3 position, Vector3 forward)
        {
            ClearWorld();
            CreatePlayer(position, forward);
            CreateNpcs();
            CreateEventCubes();
        }

        /// <summary>
        /// Makes the player at the given place, or moves the one already made there.
        /// </summary>
        public void CreatePlayer(Vector3 position, Vector3 forward)
        {
            if (forward == Vector3.zero)
                forward = Vector3.forward;
            Entity player = entityManager.GetPlayerEntity();
            var model = player?.GetComponent<ObjectComponent>()?.Model;
            if (model != null)
            {
                model.transform.position = position;
                model.transform.forward = forward;
                var transform = player.GetComponent<TransformComponent>();
                if (transform != null)
                {
                    transform.Position = transform.RecordPosition = model.transform.position;
                    transform.Forward = transform.RecordForward = model.transform.forward;
                }
                return;
            }
            if (player != null)
                entityManager.DeleteEntity(player);

            var exterior = Game.GameData.Exterior[GameConfig.Player];
            entityManager.CreatePlayerEntity(ModelPath(exterior), position, forward, exterior);
        }

        /// <summary>
        /// Writes where the player stands and faces into the game data, as a save keeps it.
        /// </summary>
        public void RecordPlayer()
        {
            var transform = entityManager.GetPlayerEntity()?.GetComponent<TransformComponent>();
            var model = entityManager.GetPlayerEntity()?.GetComponent<ObjectComponent>()?.Model;
            if (transform == null || model == null)
                return;
            Game.GameData.PlayerPostioion = transform.Position;
            Game.GameData.PlayerForward = model.transform.forward;
        }

        /// <summary>
        /// Makes each townsperson with the first of its behaviours whose create condition holds.
        /// </summary>
        public void CreateNpcs()
        {
            var npcs = Game.Data.Get<Npc>();
            if (npcs == null)
                return;
            foreach (var npc in npcs.Values)
            {
                if (npc.BehaviourId == null)
                    continue;
                string behaviourId = npc.BehaviourId.FirstOrDefault(id =>
                {
                    var behaviour = Game.Data.Get<CharacterBehaviour>(id);
                    return behaviour != null && IsTrue(behaviour.CreateCondition);
                });
                if (behaviourId == null)
                    continue;
                var exterior = Game.GameData.Exterior[npc.ExteriorId];
                entityManager.CreateEntity(EntityType.NPC, npc.Id, ModelPath(exterior), exterior, npc, behaviourId);
            }
        }

        /// <summary>
        /// Makes each event cube whose create condition holds.
        /// </summary>
        public void CreateEventCubes()
        {
            var cubes = Game.Data.Get<EventCube>();
            if (cubes == null)
                return;
            foreach (var cube in cubes.Values)
            {
                if (!IsTrue(cube.CreateCondition))
                    continue;
                string prefabPath = string.Format(EventCubePrefabPath, cube.PrefabName);
                entityManager.CreateEntity(EntityType.EVENTCUBE, cube.Id, prefabPath, cube);
            }
        }

        /// <summary>
        /// Shows the townsfolk and event cubes whose appear condition holds and hides the rest.
        /// </summary>
        public void SortOutNpcAndEventCube()
        {
            foreach (var npc in entityManager.GetComponents<NpcComponent>(EntityType.NPC))
            {
                npc.Model?.SetActive(IsTrue(npc.Behaviour.AppearCondition));
            }
            foreach (var cube in entityManager.GetComponents<EventCubeComponent>(EntityType.EVENTCUBE))
            {
                cube.Model?.SetActive(IsTrue(cube.EventCube.AppearCondition));
            }
        }

        /// <summary>
        /// Hides every event cube, as a cinematic does.
        /// </summary>
        public void HideEventCube()
        {
            foreach (var cube in entityManager.GetComponents<EventCubeComponent>(EntityType.EVENTCUBE))
            {
                cube.Model?.SetActive(false);
            }
        }

        /// <summary>
        /// Deletes the townsfolk and event cubes with their billboards, their models going back to
        /// the pool.
        /// </summary>
        public void ClearWorld()
        {
            foreach (var type in new[] { EntityType.NPC, EntityType.EVENTCUBE })
            {
                foreach (var entity in entityManager.GetEntities(type).ToList())
                {
                    DisableComponents(entity);
                    foreach (var billboard in entity.Components.OfType<BillboardComponent>().ToList())
                        billboard.Destroy();
                    pool.ReturnToPool(entity.GetBaseComponent<ObjectComponent>()?.Model);
                    var fsm = entity.GetComponent<Fenratro.FSM.NPC.NPCStateMachine>();
                    if (fsm != null)
                        pool.ReturnToPool(fsm.gameObject);
                }
                entityManager.DeleteEntities(type);
            }
        }

        /// <summary>
        /// A missing condition holds.
        /// </summary>
        private static bool IsTrue(Fenratro.Flow.BaseFlowGraph condition)
        {
            return condition == null || condition.GetValue<bool>();
        }

        private const string EventCubePrefabPath = "EventCube/{0}";

        /// <summary>
        /// The exterior's model prefab, or the default model when it has none. Resources paths go
        /// without the file extension.
        /// </summary>
        private static string ModelPath(CharacterExteriorData exterior)
        {
            string path = GameConfig.DefaultModelPath;
            if (!exterior.Model.IsNullOrEmpty())
            {
                string gender = exterior.Gender.ToString();
                string size = exterior.Size.ToString().ToLower();
                string own = string.Format(GameConfig.ModelPath, gender, size, exterior.Model);
                if (Game.Resource.Load<GameObject>(own) != null)
                    path = own;
            }
            return System.IO.Path.ChangeExtension(path, null);
        }
    }
}
