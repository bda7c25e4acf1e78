/*
 * Player state machine that owns the locomotion and jump tuning values, routes controller input to
 * whichever PlayerState is active, and tracks interactable entities near the player. The entity
 * system calls OnEnabled and OnDisabled to attach and detach the player's components. The IsPause
 * flag pushes or pops input and sends the BUSY and BUSY_END events. Every LateUpdate it syncs the
 * player position and, when not paused, picks the nearest reachable interactable within range to
 * show in the target panel. ExecuteInteractive then fires that target's click.
 */
using Artemis;
using UnityEngine;
using System.Collections.Generic;

namespace Fenratro.FSM.Player
{
    using BehaviourMachine;
    using Fenratro.Actor;
    using Fenratro.Controller;
    using Fenratro.Features;
    using Fenratro.UI;
    using Fenratro.Utility;

    using UnityEngine.SceneManagement;

    public class PlayerStateMachine : GameStateMachine, IGameComponent, IControllable
    {
        /// <summary>
        /// Event names sent to the state machine to switch between child states.
        /// </summary>
        public const string FINISHED = "FINISHED";
        public const string MOVE = "MOVE";
        public const string PATHMOVE = "PATHMOVE";
        public const string TURN = "TURN";
        public const string BUSY = "BUSY";
        public const string BUSY_END = "BUSY_END";

        [DisplayName("可站立Layer")]
        public LayerMask groundMask;
        [DisplayName("階梯Layer")]
        public LayerMask stepMask;
        [DisplayName("牆壁Layer")]
        public LayerMask forwardMask;

        [DisplayName("一段跑最大速度")]
        public float forward1stSpeedMax = 2.5f;
        [DisplayName("實際移動速度倍數")]
        public float forwardRate = 2.6f;
        [DisplayName("起步時的加速度")]
        public float startRate = 5;
        [DisplayName("停止時的加速度")]
        public float stopRate = 10;
        [DisplayName("旋轉速度")]
        public float rotateSpeed = 20;

        [DisplayName("階梯高度")]
        public float stepHeight = 0.5f;
        [DisplayName("偵測階梯")]
        public float maxDistance = 1;

        // jump
        [DisplayName("跳躍時可以旋轉")]
        public bool jumpTurn = false;
        [DisplayName("跳躍力道")]
        public float jumpForce = 5;
        [DisplayName("跳躍力量類型")]
        public ForceMode forceMode = ForceMode.Impulse;
        [DisplayName("結束跳躍的高度")]
        public float endDistance = 0f;
        [DisplayName("避免卡住的檢查時間")]
        public float maxTime = 2f;
        [DisplayName("跳躍起步時間")]
        public float startJumpTime = 0.3f;

        private float maxTimeCounter;

        private Entity nearestEntity;
        HashSet<Entity> nearEntities = new HashSet<Entity>();

        /// <summary>
        /// Fixed buffer of up to 10 ground hits. Only the first groundHitCount entries are valid.
        /// </summary>
        internal RaycastHit[] groundHit = new RaycastHit[10];

        internal Ray groundRay = new Ray { direction = Vector3.down };

        private PlayerState currentState;
        private UITarget uiTarget;
        internal int groundHitCount;

        [DisplayName("扇形角度")]
        public float maxAngle = 30f;
        [DisplayName("可以互動的距離")]
        private float interactiveDistance = 2f;

        internal UIManager UI
        {
            get { return Game.UI; }
        }
        internal InputManager Input
        {
            get { return Game.Input; }
        }

        internal Entity Owner { get; set; }

        internal ObjectComponent ObjectComponent { get; set; }

        internal TransformComponent TransformComponent { get; set; }

        internal MainActorController ActorController { get; set; }

        /// <summary>
        /// Linear scan over the valid ground hits for the smallest distance. With zero hits it
        /// returns a default hit whose distance is float.MaxValue, which callers can test for.
        /// </summary>
        public RaycastHit ClosetHit
        {
            get
            {
                RaycastHit hit = new RaycastHit
                {
                    distance = float.MaxValue
                };
                for (int i = 0; i < groundHitCount; i++)
                {
                    if (groundHit[i].distance < hit.distance)
                    {
                        hit = groundHit[i];
                    }
                }
                return hit;
            }
        }

        /// <summary>
        /// Starts paused, so input is not pushed until something sets IsPause to false.
        /// </summary>
        private bool isPause = true;
        public bool IsPause
        {
            get => isPause;
            // Setting the current value again does nothing, so the pause and resume side effects
            // run only on a real change.
            set
            {
                if (isPause == value) return;
                isPause = value;
                if (isPause) OnPaused();
                else OnResumed();
            }
        }

        /// <summary>
        /// Caches the entity's object, transform and actor controller components. States read these
        /// through the state machine, so this must run before any state uses them.
        /// </summary>
        public void OnEnabled(Entity e)
        {
            Owner = e;

            ObjectComponent = e.GetComponent<ObjectComponent>();
            TransformComponent = e.GetComponent<TransformComponent>();
            ActorController = e.GetComponent<MainActorController>();
        }

        public void OnDisabled(Entity e)
        {
            // The backing field is set directly, so OnPaused does not run (and no BUSY event is
            // sent) while the components are being cleared. Input is popped if it was pushed.
            if (!isPause) Input.Pop(this);
            isPause = true;

            uiTarget = null;

            ObjectComponent = null;
            TransformComponent = null;
            Owner = null;

            ClearNearestEntity();
        }

        /// <summary>
        /// Runs only in play mode and only once a model exists. The model's local position is
        /// copied into the transform component and published as the global shader vector
        /// _PlayerPosition. This happens even while paused. Only the nearest-entity search is
        /// skipped when paused.
        /// </summary>
        private void LateUpdate()
        {
            if (!Application.isPlaying)
                return;

            if (ObjectComponent == null || ObjectComponent.Model == null)
                return;

            TransformComponent.Position = ObjectComponent.Model.transform.localPosition;
            Shader.SetGlobalVector("_PlayerPosition", TransformComponent.Position);

            if (IsPause)
                return;

            FindNearestEntity();
        }

        /// <summary>
        /// Entities are kept in a set, so a repeated enter is ignored, and a single leave removes
        /// the entity however many enters preceded it.
        /// </summary>
        public void OnPlayerEnter(Entity e)
        {
            nearEntities.Add(e);
        }

        public void OnPlayerLeave(Entity e)
        {
            nearEntities.Remove(e);
        }

        public void ClearNearestEntity()
        {
            nearEntities.Clear();
            nearestEntity = null;
        }

        /// <summary>
        /// Does nothing unless the last search picked an entity. The click goes through the target
        /// panel, which holds the handler supplied in FindNearestEntity.
        /// </summary>
        public void ExecuteInteractive()
        {
            if (nearestEntity == null)
                return;
            uiTarget?.OnCilck();
        }
        #region 登陸過場
        /// <summary>
        /// BUSY_END is sent before input is pushed, so the first input the state machine receives
        /// goes to the state that BUSY_END leads to.
        /// </summary>
        private void OnResumed()
        {
            SendEvent(BUSY_END);
            Input.Push(this);
        }

        /// <summary>
        /// Pops input first so that no key reaches states during the shutdown. It then stops the
        /// actor, sends BUSY, and drops all nearby entities and the target panel.
        /// </summary>
        private void OnPaused()
        {
            Input.Pop(this);
            if (ActorController != null)
            {
                ActorController.StopCustom();
                ActorController.Speed = 0;
                ActorController.Turn = 0;
            }
            SendEvent(BUSY);

            ClearNearestEntity();
            uiTarget?.Hide();
        }
        #endregion
        #region 找最近的NPC建築物
        /// <summary>
        /// Chooses the closest candidate that is active, has a transform, does not have an
        /// InteractiveComponent with a null click event, lies within interactiveDistance on the XZ
        /// plane, and is not blocked by a forwardMask ray. The comparison uses &lt;=, so on equal
        /// distances the one iterated later wins. For example, with unblocked candidates at 1.5 and
        /// 1.0, the one at 1.0 is chosen whichever comes first. The panel is shown only if the
        /// winner has a nonzero ClickType and an InteractiveComponent. Otherwise it is hidden,
        /// though nearestEntity is still set.
        /// </summary>
        private void FindNearestEntity()
        {
            lock (nearEntities)
            {
                Entity support = null;
                InteractiveInfo searchedInteractive = null;
                InteractiveComponent couldBeClicked = null;
                Transform playerTransform = ObjectComponent.Model.transform;

                if (nearEntities.Count > 0)
                {
                    if (uiTarget == null)
                    {
                        // The target panel is opened lazily, the first time anything is nearby,
                        // and kept afterward.
                        uiTarget = UI?.Open<UITarget>();
                    }

                    float minDistance = float.MaxValue;
                    //角度 * 旋轉公式
                    float maxRadia = maxAngle * (3.14f / 180f);

                    foreach (var item in nearEntities)
                    {
                        var transform = item.GetComponent<TransformComponent>();
                        var obj = item.GetBaseComponent<ObjectComponent>();

                        if (obj == null)
                            continue;

                        if (obj.Model == null)
                            continue;

                        if (!obj.Model.activeSelf)
                            continue;

                        var clicked = item.GetComponent<InteractiveComponent>();

                        // An entity without any InteractiveComponent still passes this check. It
                        // can become nearestEntity, but the panel will be hidden for it.
                        if (transform == null || (clicked?.IsClickEventNull() ?? false))
                            continue;

                        var dist = transform.Position - playerTransform.localPosition;
                        // This is the full 3D distance from the model's local position, despite
                        // the name. It is used both for the ranking and as the ray length.
                        float distanceXZ = dist.magnitude;

                        //距離 小於 上一個距離
                        if (distanceXZ <= minDistance)
                        {
                            //使用角度搜尋區域
                            bool distance =
                                SearchRange.IsPointInRange(
                                playerTransform.position.x, //來源x
                                playerTransform.position.z, //來源z
                                interactiveDistance, //可以互動的距離
                                transform.Position.x, //目標x
                                transform.Position.z //目標z
                                );

                            //使用 Physics 射線去計算抓不到地板而不能對話的問題
                            Ray ray = new Ray(playerTransform.position + Vector3.up, dist);
                            bool physics;
                            RaycastHit raycastHit;
                            if (physics = Physics.Raycast(ray, out raycastHit, distanceXZ, forwardMask))
                            {
                                Logger.Log("偵測附近的NPC.....射線打到 => " + raycastHit.transform.name);
                            }

                            // minDistance is updated only for candidates that pass both the range
                            // and line-of-sight tests. A closer but blocked entity therefore does
                            // not hide a farther reachable one.
                            if (!physics && distance)
                            {
                                // distanceXZ如果不小於 minDistance 的話沒辦法進入
                                minDistance = distanceXZ;
                                support = item;

                                searchedInteractive = (support?.GetBaseComponent<TargetComponent>()).InteractiveInfo;
                                couldBeClicked = clicked;
                            }
                        }
                    }
                }
                if (support != null && searchedInteractive.ClickType != 0 && couldBeClicked != null)
                {
                    uiTarget?.SetTarget(searchedInteractive, couldBeClicked.OnClick);
                    uiTarget?.Show();
                }
                else
                {
                    uiTarget?.Hide();
                }
                nearestEntity = support;
            }
        }

        #endregion

        protected override void OnEnableState(InternalStateBehaviour childState)
        {
            base.OnEnableState(childState);
            // Records the entered child state for input forwarding. A child that is not a
            // PlayerState leaves this null, and input is dropped until another state is entered.
            currentState = childState as PlayerState;
        }

        protected override void OnDisableState(InternalStateBehaviour childState)
        {
            base.OnDisableState(childState);
        }

        /// <summary>
        /// These IControllable callbacks forward each input event unchanged to the active child
        /// state. Nothing is forwarded when no PlayerState is active.
        /// </summary>
        public void OnKeyDown(Key key)
        {
            currentState?.OnKeyDown(key);
        }

        public void OnKeyUp(Key key)
        {
            currentState?.OnKeyUp(key);
        }

        public void OnKeyHeld(Key key)
        {
            currentState?.OnKeyHeld(key);
        }

        public void OnRightAxisMove(Vector2 axis)
        {
            currentState?.OnRightAxisMove(axis);
        }

        public void OnLeftAxisMove(Vector2 axis)
        {
            currentState?.OnLeftAxisMove(axis);
        }

        public void OnDPadAxisMove(Vector2 axis)
        {
            currentState?.OnDPadAxisMove(axis);
        }

        public void OnThirdAxisMove(float axis)
        {
            currentState?.OnThirdAxisMove(axis);
        }

        /// <summary>
        /// Inspector button that triggers an asynchronous save under the name "SaveTest".
        /// </summary>
        [Button]
        public void SaveTest()
        {
            Game.SaveAsync("SaveTest", null);
        }
    }
}
