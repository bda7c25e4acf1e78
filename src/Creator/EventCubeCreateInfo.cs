/*
 * Builds the scene object for one event cube as an asynchronous creation step. CreateModel
 * resolves the prefab, loading it by path when only a path was given, and takes an instance from
 * the world pool. It positions the instance from the cube's stored entry in the EventCube manager
 * and sets up its box collider. It then attaches NPC-free transform, interaction and culling
 * components to the owning entity before marking the step done.
 */
using Artemis;
using System.Threading.Tasks;
using UnityEngine;
using Fenratro.Components;
using Fenratro.Data;
using Fenratro.Features;
using Fenratro.Flow;
using Fenratro.Utility;

namespace Fenratro.Creator
{
    public class EventCubeCreateInfo : CreateInfo
    {
        /// <summary>
        /// Set only by the path constructor; the prefab constructor leaves it null, and an already
        /// supplied prefab is never replaced by a load.
        /// </summary>
        private string prefabPath;
        private Entity owner;

        private GameObject prefab;
        private EventCube eventCube;

        public EventCubeCreateInfo(GameObject prefab, Entity owner, EventCube eventCube)
        {
            this.prefab = prefab;
            this.owner = owner;
            this.eventCube = eventCube;
        }
        
        public EventCubeCreateInfo(string prefabPath, Entity owner, EventCube eventCube)
        {
            this.prefabPath = prefabPath;
            this.owner = owner;
            this.eventCube = eventCube;
        }

        public override async Task CreateModel()
        {
            if (!prefabPath.IsNullOrEmpty() && prefab == null)
            {
                prefab = await Game.Resource.LoadAsync<GameObject>(prefabPath);
            }

            // A failed load logs and returns early, leaving isDone unset.
            if(prefab == null)
            {
                Logger.Log($"生成EventCube: {eventCube.Id}, 好慘, 連prefab都找不到, 請檢察路徑");
                return;
            }

            // The manager is created on first use so the indexer below has an instance to read
            // from.
            if (Game.GameData.EventCube == null)
            {
                Game.GameData.EventCube = new EventCubeManager();
            }

            var model = prefab == null ? new GameObject() : Game.WorldPool.GetObjectFromPool(prefab.name, prefab);
            model.tag = "EventCube";
            // Position and rotation come from the manager's entry for this Id, while scale,
            // collider size and the trigger flag come from the EventCube definition itself.
            var eventcubedata = Game.GameData.EventCube[eventCube.Id];
            var layer = LayerMask.NameToLayer("EventCube");
            model.layer = layer;
            model.transform.Traversal(child => child.gameObject.layer = layer);
            // Example: prefab "Box" and Id "E01" give the name "Box_E01".
            model.name = string.Format("{0}_{1}", prefab.name, eventCube.Id);
            if(eventCube.IsOnTerrain) model.OnTerrain(eventcubedata.Position);
            else model.transform.localPosition = eventcubedata.Position;
            model.transform.localEulerAngles = eventcubedata.Rotation;
            model.transform.localScale = eventCube.Scale;
            var collider = model.AddComponentIfNotExist<BoxCollider>();
            collider.isTrigger = eventCube.IsTrigger;
            collider.size = eventCube.ColliderSize;

            EventCubeComponent objectComponent = new EventCubeComponent(model, eventCube);
            var transformComponent = new TransformComponent(model.transform.position, model.transform.forward);
            owner?.AddComponent(objectComponent);
            owner?.AddComponent(transformComponent);

            InteractiveComponent interactiveComponent = new InteractiveComponent(eventCube.InteractiveEvent);
            owner?.AddComponent(interactiveComponent);
            var trigger = model.AddComponentIfNotExist<InteractiveTrigger>();
            trigger.RegisteredEvent(interactiveComponent);

            CullingComponent cullingComponent = new CullingComponent();
            owner?.AddComponent(cullingComponent);

            model.gameObject.SetActive(false);
            isDone = true;
        }

        public override string ToString()
        {
            return eventCube.Id;
        }
    }
}
