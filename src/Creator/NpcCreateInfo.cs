/*
 * Builds the in-world model and state machine for one NPC as an asynchronous creation step.
 * CreateModel resolves the NPC prefab and a shared state-machine prefab, and takes instances of
 * both from the world pool. It places the model from the behaviour entry named by behaviourId and
 * gives it physics and a capsule collider. It then registers controller, transform, NPC, state
 * machine, avatar, interaction and culling components on the owner. The NPC also gets a scheduler
 * component when its behaviour names one, or otherwise a standing animation override.
 */
using Artemis;
using System.Threading.Tasks;
using UnityEngine;
using Fenratro.Components;
using Fenratro.Actor;
using Fenratro.Data;
using Fenratro.FSM.NPC;
using Fenratro.Features;
using Fenratro.Features.Wearing;
using Fenratro.Flow;
using Fenratro.Utility;

namespace Fenratro.Creator
{
    public class NpcCreateInfo : CreateInfo
    {
        /// <summary>
        /// Static, so the state-machine prefab is loaded once and reused by every NpcCreateInfo; a
        /// failed load leaves it null and the next call tries again.
        /// </summary>
        private static GameObject fsmPrefab;

        private string prefabPath;
        private Entity owner;

        private GameObject prefab;
        private Npc npc;
        private string behaviourId;
        private CharacterExteriorData exterior;

        public NpcCreateInfo(GameObject prefab, Entity owner, CharacterExteriorData exterior, Npc npc, string behaviourId)
        {
            this.prefab = prefab;
            this.owner = owner;
            this.npc = npc;
            this.behaviourId = behaviourId;
            this.exterior = exterior;
        }
        
        public NpcCreateInfo(string prefabPath, Entity owner, CharacterExteriorData exterior, Npc npc, string behaviourId)
        {
            this.prefabPath = prefabPath;
            this.owner = owner;
            this.npc = npc;
            this.behaviourId = behaviourId;
            this.exterior = exterior;
        }

        public override async Task CreateModel()
        {
            if (!prefabPath.IsNullOrEmpty() && prefab == null)
            {
                prefab = await Game.Resource.LoadAsync<GameObject>(prefabPath);
            }

            // Both failure paths below return before anything is taken from the pool, leaving
            // isDone unset.
            if (prefab == null)
            {
                Logger.Log($"生成NPC: {npc.Id}, 好慘, 連defaultModel的prefab都找不到, 請檢察defaultModel路徑");
                return;
            }

            if (fsmPrefab == null)
            {
                var fsmPath = "FSM/NPCStateMachine";
                fsmPrefab = await Game.Resource.LoadAsync<GameObject>(fsmPath);
                if (fsmPrefab == null)
                {
                    Logger.Log($"找不到NPCStateMachine, 路徑: {fsmPath}");
                    return;
                }
            }

            var fsmObject = Game.WorldPool.GetObjectFromPool("NPCStateMachine", fsmPrefab);
            // Appends the NPC Id, e.g. a name "NPCStateMachine" with Id "N01" becomes
            // "NPCStateMachine_N01".
            fsmObject.name += string.Format("_{0}", npc.Id);

            var behaviour = Game.GameData.Behaviour[behaviourId];
            var model = Game.WorldPool.GetObjectFromPool(prefab.name, prefab);
            model.tag = "Npc";
            var layer = LayerMask.NameToLayer("Npc");
            model.layer = layer;
            model.transform.Traversal(child => child.gameObject.layer = layer);
            model.name = string.Format("{0}_{1}", prefab.name, npc.Id);
            // Position and facing come from the behaviour entry, not from the Npc definition.
            model.OnTerrain(behaviour.Position);
            model.transform.forward = behaviour.Forward;
            var rigidbody = model.AddComponentIfNotExist<Rigidbody>();
            rigidbody.mass = 50f;
            // Rotation is frozen so physics cannot rotate the model; only translation is
            // simulated.
            rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
            var collider = model.AddComponentIfNotExist<CapsuleCollider>();
            // With center y 0.925 and height 1.9 the capsule spans y -0.025 to 1.875 in model
            // space, with radius 0.25.
            collider.center = new Vector3(0, 0.925f, 0);
            collider.height = 1.9f;
            collider.radius = 0.25f;
            collider.isTrigger = npc.IsTrigger;
            
            NPCActorController actorController = model.AddComponentIfNotExist<NPCActorController>();
            actorController.OverrideDefault(exterior, "00");
            NpcComponent objectComponent = new NpcComponent(model, npc, behaviour);
            var transformComponent = new TransformComponent(model.transform.position, model.transform.forward);
            var fsm = fsmObject.GetComponent<NPCStateMachine>();
            owner?.AddComponent(actorController);
            owner?.AddComponent(transformComponent);
            owner?.AddComponent(objectComponent);
            owner?.AddComponent(fsm);
            AvatarComponent avatarComponent = new AvatarComponent(model);
            // The exterior's own InfoId is preferred; when it is null or empty the Npc's
            // CharacterInfoId is used instead.
            if (exterior.InfoId.IsNullOrEmpty())
                avatarComponent.Apply(exterior.Id, npc.CharacterInfoId);
            else
                avatarComponent.Apply(exterior.Id, exterior.InfoId);
            owner?.AddComponent(avatarComponent);
            InteractiveComponent interactiveComponent = new InteractiveComponent(behaviour.InteractiveEvent);
            owner?.AddComponent(interactiveComponent);
            var trigger = model.AddComponentIfNotExist<InteractiveTrigger>();
            trigger.RegisteredEvent(interactiveComponent);

            CullingComponent cullingComponent = new CullingComponent();
            owner?.AddComponent(cullingComponent);

            // A named scheduler takes precedence over the behaviour's standing animation; this
            // method never applies both.
            if (!string.IsNullOrEmpty(behaviour.SchedulerId))
            {
                // The path comes from formatting GameConfig.SchedulerPath with the language and
                // the scheduler Id.
                var path = string.Format(GameConfig.SchedulerPath, GameConfig.Language, behaviour.SchedulerId);
                NpcSchedulerComponent schedulerComponent = new NpcSchedulerComponent(Game.Updater.Frame);
                owner?.AddComponent(schedulerComponent);
                schedulerComponent.SetScheduler(path);
            }
            else
            {
                if (behaviour?.Animation != null)
                {
                    actorController.OverrideStand(behaviour.Animation);
                }
            }

            // The model is left inactive after setup.
            model.gameObject.SetActive(false);
            isDone = true;
        }

        public override string ToString()
        {
            return npc.Id;
        }
    }
}
