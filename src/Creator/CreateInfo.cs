/*
 * Builds a character model in the background and signals completion through a flag. StartCreate
 * runs the async CreateModel without awaiting it, and callers poll isDone. The player variant
 * loads or reuses a prefab, finds or spawns the player state machine, and takes the model from the
 * world pool. It then sets the model's tag, layers, placement and physics shape, adds the main
 * actor controller with default animations, and registers the parts as components of the owning
 * entity.
 */
using System.Threading.Tasks;
using Artemis;
using Artemis.Interface;
using Fenratro.Actor;
using Fenratro.Data;
using Fenratro.Features;
using Fenratro.Features.Wearing;
using Fenratro.FSM;
using Fenratro.FSM.Player;
using Fenratro.Utility;
using UnityEngine;

namespace Fenratro.Creator
{
    public abstract class CreateInfo
    {
        /// <summary>
        /// Reset by StartCreate; set true on success or when a failure is logged.
        /// </summary>
        public bool isDone = false;
        public abstract Task CreateModel();
        public void StartCreate()
        {
            isDone = false;
            try
            {
                // CreateModel is not awaited, so only exceptions thrown before its first await are
                // caught here. Later failures are logged by the continuation, which also sets isDone.
                CreateModel().ContinueWith(t =>
                {
                    Debug.LogError(t.Exception.ToString());
                    isDone = true;
                }, TaskContinuationOptions.OnlyOnFaulted);
            }
            catch (System.Exception ex)
            {
                Debug.LogError(ex.ToString());
                isDone = true;
            }
        }
    }
    public class PlayerCreateInfo : CreateInfo
    {
        private string prefabPath;
        private Entity owner;
        private Vector3 position;
        private Vector3 forward;
        private GameObject prefab;
        private CharacterExteriorData exterior;

        /// <summary>
        /// A ready prefab or a path to load is given, and the other stays null.
        /// </summary>
        public PlayerCreateInfo(GameObject prefab, Entity owner, Vector3 position, Vector3 forward, CharacterExteriorData exterior)
        {
            this.owner = owner;
            this.prefab = prefab;
            this.forward = forward;
            this.position = position;

            this.exterior = exterior;
        }

        public PlayerCreateInfo(string prefabPath, Entity owner, Vector3 position, Vector3 forward, CharacterExteriorData exterior)
        {
            this.prefabPath = prefabPath;
            this.owner = owner;
            this.forward = forward;
            this.position = position;

            this.exterior = exterior;
        }

        public override async Task CreateModel()
        {
            // A given prefab takes precedence; the path is loaded only when no prefab was passed.
            if (!prefabPath.IsNullOrEmpty() && prefab == null)
            {
                prefab = await Game.Resource.LoadAsync<GameObject>(prefabPath);
            }

            if (prefab == null)
            {
                Logger.Log($"生成玩家: 好慘, 連defaultModel的prefab都找不到, 請檢察defaultModel路徑", Logger.LogLevel.ERROR);
                // Returns without setting isDone, as does the state machine failure below.
                return;
            }
            // A state machine already in the scene is reused rather than spawned.
            var fsm = Object.FindObjectOfType<PlayerStateMachine>();
            if (fsm == null)
            {
                var fsmPath = "FSM/PlayerStateMachine";
                var fsmPrefab = await Game.Resource.LoadAsync<GameObject>(fsmPath);
                if (fsmPrefab == null)
                {
                    Logger.Log($"找不到PlayerStateMachine, 路徑: {fsmPath}", Logger.LogLevel.ERROR);
                    return;
                }
                fsm = fsmPrefab.Instantiate().GetComponent<PlayerStateMachine>();
            }


            var model = Game.WorldPool.GetObjectFromPool(prefab.name, prefab, true);
            model.tag = "Player";
            var layer = LayerMask.NameToLayer("Player");
            model.layer = layer;

            // Applies the Player layer to every descendant, not just the root.
            model.transform.Traversal((Transform child) =>
            {
                child.gameObject.layer = layer;
            });

            model.name = $"{prefab.name}_{GameConfig.Player}";
            model.OnTerrain(position);
            model.transform.forward = forward;
            model.transform.localScale = Vector3.one;


            var rigidbody = model.AddComponentIfNotExist<Rigidbody>();
            rigidbody.constraints = RigidbodyConstraints.FreezeRotation;

            var collider = model.AddComponentIfNotExist<CapsuleCollider>();
            // A centre of 0.925 with height 1.9 spans about -0.025 to 1.875 above the model's
            // origin.
            collider.center = new Vector3(0, 0.925f, 0);
            collider.height = 1.9f;
            collider.radius = 0.35f;

            var actorController = model.AddComponentIfNotExist<MainActorController>(true);
            actorController.OverrideDefault(exterior, "00");

            var goComponent = new ObjectComponent(model);
            var transformComponent = new TransformComponent(model.transform.position, model.transform.forward);

            // When owner is null the model is still built, but no components are registered.
            owner?.AddComponent(goComponent);
            owner?.AddComponent(transformComponent);
            owner?.AddComponent(actorController);
            owner?.AddComponent(fsm);

            var avatarComponent = new AvatarComponent(model);
            avatarComponent.Apply(exterior.Id, GameConfig.Player);
            owner?.AddComponent(avatarComponent);

            // Runs after the components have been added to the owner.
            Game.Kernel.Inject(fsm);
            Game.Culler.ReferenceTransform = model.transform;

            // Set only at the end of a full run.
            isDone = true;
        }
    }
}
