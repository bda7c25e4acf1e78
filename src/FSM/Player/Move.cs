/*
 * Player locomotion state driven by the left stick. OnLeftAxisMove turns stick tilt into a speed
 * and a camera-relative heading. FixedUpdate then rotates the model toward that heading and moves
 * its rigidbody, unless two forward probes hit a solid wall. OnEnable copies all tuning values and
 * masks from the state machine and caches the model's collider and rigidbody, so those components
 * must exist before the state is entered.
 */
using Artemis;
using UnityEngine;
using System;

namespace Fenratro.FSM.Player
{
    using FSM;
    using Newtonsoft.Json;
    using System.IO;
    using UI;

    using Fenratro.Actor;
    using Fenratro.Animation;
    using Fenratro.Controller;
    using Fenratro.Features;
    using Fenratro.Utility;

    public class Move : PlayerState
    {
        [SerializeField]
        private float forwardSpeed = 0f;
        private bool isAddSpeed = false;

        private bool isAutoRun = false;

        private bool playingRunStop = false;

        public const string MoveEffectPath = "PlayerMoveEffect";

        private AnimatorEventTrack MoveEffect;

        /// <summary>
        /// Target facing on the ground plane. FixedUpdate rotates the model toward it and moves the
        /// model along it.
        /// </summary>
        private Vector3 playerNewForward;

        /// <summary>
        /// Per-step displacement that FixedUpdate recomputes on every physics tick.
        /// </summary>
        private Vector3 moveVector;

        private float forward1stSpeedMax;
        private float forward2ndSpeedMax;
        private float forwardRate;
        private float startRate;
        private float stopRate;
        private float rotateSpeed;
        private float stepHeight;
        private float maxDistance;

        private float playerRadius;
        private float playerHeight;

        private LayerMask forwardMask;
        private LayerMask groundMask;
        private LayerMask stepMask;

        private CapsuleCollider capsuleCollider;
        private Rigidbody rigidbody;
        private MainActorController actorController;
        private GameObject model;

        private int temp;

        public int Value
        {
            get => temp;
            set => temp = value;
        }

        /// <summary>
        /// Snapshots the state machine's tuning values on each entry, so edits made while this
        /// state is active take effect only the next time it is entered. The model must carry a
        /// CapsuleCollider and a Rigidbody, because their radius and height are read immediately.
        /// </summary>
        protected override void OnEnable()
        {
            actorController = fsm.ActorController;
            model = fsm.ObjectComponent.Model;

            capsuleCollider = model.GetComponent<CapsuleCollider>();
            rigidbody = model.GetComponent<Rigidbody>();

            playerRadius = capsuleCollider.radius;
            playerHeight = capsuleCollider.height;

            forwardMask = fsm.forwardMask;
            groundMask = fsm.groundMask;
            stepMask = fsm.stepMask;

            forward1stSpeedMax = fsm.forward1stSpeedMax;
            forwardRate = fsm.forwardRate;
            startRate = fsm.startRate;
            stopRate = fsm.stopRate;

            rotateSpeed = fsm.rotateSpeed;
            stepHeight = fsm.stepHeight;
            maxDistance = fsm.maxDistance;

            // The heading starts from this state component's own transform, not from the model.
            playerNewForward = transform.forward;

            isAutoRun = true;
            playingRunStop = false;
            moveVector = Vector3.zero;
        }

        protected override void OnDisable()
        {
            isAddSpeed = false;

            base.OnDisable();
        }

        protected void OnStateUpdate(GameObject gameObject, float time)
        {

        }

        /// <summary>
        /// Physics-rate step. Displacement is heading times fixedDeltaTime times forwardSpeed times
        /// forwardRate. At full tilt with the default values (2.5 speed, 2.6 rate) and a 0.02 s
        /// step, that is 0.13 units per tick. Rotation and the controller's Turn value are applied
        /// even when the move is blocked.
        /// </summary>
        private void FixedUpdate()
        {
            moveVector = playerNewForward * Time.fixedDeltaTime * forwardSpeed * forwardRate;

            var angle = Vector3.Angle(model.transform.forward, playerNewForward);
            // Vector3.Angle is unsigned (0 to 180). The step is proportional to the remaining
            // angle, so with rotateSpeed 20 and a 0.02 s step, a 90° gap turns 36° in this tick
            // and each later tick covers 40% of what remains.
            if (Mathf.Abs(angle) > 0.001f)
            {
                var rotate = Time.fixedDeltaTime * angle * rotateSpeed;
                var dot = Vector3.Dot(model.transform.right, playerNewForward);
                // A positive dot with the model's right vector means the target heading lies to
                // the right, so the model turns by a positive angle about world up. Otherwise it
                // turns by a negative angle.
                if (dot > 0)
                {
                    actorController.Turn = rotate;
                    model.transform.Rotate(Vector3.up, rotate);
                }
                else
                {
                    actorController.Turn = -rotate;
                    model.transform.Rotate(Vector3.up, -rotate);
                }
            }

            // The probe reaches twice the step ahead plus one radius beyond the capsule edge. It
            // is raised by one radius, and further by the step length so that low obstacles are
            // tolerated. When the displacement is zero, only the upward radius term remains.
            var extend = moveVector * 2 + moveVector.normalized * playerRadius + playerRadius * Vector3.up;
            var step = moveVector.magnitude * Vector3.up;

            var start = model.transform.position + playerRadius * Vector3.up;
            RaycastHit hit;
            // Two line casts are offset one radius to the left and to the right of the model, so a
            // wall clipping either shoulder is detected. A hit on a trigger collider does not
            // count as a block.
            var ground = Physics.Linecast(start, start + extend + step - playerRadius * model.transform.right, out hit, forwardMask);
            if (ground)
                ground = !hit.collider.isTrigger;

            var ground2 = Physics.Linecast(start, start + extend + step + playerRadius * model.transform.right, out hit, forwardMask);
            if (ground2)
                ground2 = !hit.collider.isTrigger;
            Debug.DrawLine(start, start + extend + step - playerRadius * model.transform.right, Color.red);
            Debug.DrawLine(start, start + extend + step + playerRadius * model.transform.right, Color.red);


            // The position changes only when neither probe found a solid hit. Otherwise the
            // character stays put for this tick.
            if (!ground && !ground2)
            {
                // Move the character
                Vector3 newPosition = model.transform.position + moveVector;
                rigidbody.MovePosition(newPosition);
            }
        }

        internal override void OnKeyHeld(Key key)
        {
        }

        /// <summary>
        /// Handles keys the same way as Idle: the hints are refreshed first, then Submit, Y,
        /// Cancel/Menu and X are dispatched.
        /// </summary>
        internal override void OnKeyDown(Key key)
        {
            base.OnKeyDown(key);
 
            var ui = UI.Get<UITeamMember>();
            var uitarget = UI.Get<UITarget>();
            if (ui != null && ui.isActiveAndEnabled) { ui.RefreshKeyHint(); }
            if (uitarget != null && uitarget.isActiveAndEnabled) { uitarget.RefreshKeyHint(); }

            switch (key)
            {
                case Key.Submit:
                    fsm.ExecuteInteractive();
                    break;
                case Key.Y:
                    var uiHome = UI.Open<UIHome>();
                    uiHome.OpenForm(0);
                    break;
                case Key.Cancel:
                case Key.Menu:
                    var uiSetting = Game.UI.Open<UISetting>();
                    break;
                case Key.X:
                    var uiquest = UI.Get<UIQuest>();
                    if (uiquest == null)
                        uiquest = UI.Open<UIQuest>();
                    uiquest.ShowQuest?.Invoke();
                    break;
                default:
                    break;
            }
        }

        internal override void OnLeftAxisMove(Vector2 axis)
        {
            Debug.Log("MoveAxis: " + axis);
            // Tilt below 0.1 sends FINISHED to leave the state. Heading and speed are left
            // unchanged.
            if (axis.magnitude < 0.1f)
            {
                SendEvent("FINISHED");
            }
            else
            {
                // Speed follows the cube of the tilt for fine control at small deflections. With
                // forward1stSpeedMax 2.5, a half tilt gives 0.125 × 2.5 = 0.3125, while full tilt
                // gives 2.5. The result is also copied to the actor controller's Speed for
                // animation.
                var forward = Mathf.Clamp01(axis.magnitude);
                actorController.Speed = forwardSpeed = forward * forward * forward * forward1stSpeedMax;

                // The camera's forward is flattened onto the ground plane and normalized, so the
                // camera's pitch does not affect the heading.
                var camrea = Game.MainCamera.transform.forward;
                camrea.y = 0;
                camrea.Normalize();
                if (axis == Vector2.zero)
                {
                    playerNewForward = camrea;
                }
                else
                {
                    // The stick vector (x, 0, y) is rotated from world forward into the flattened
                    // camera frame. Stick (0, 1) therefore moves toward the camera's forward, and
                    // (1, 0) moves toward the camera's right.
                    var from = Quaternion.FromToRotation(Vector3.forward, camrea);
                    playerNewForward = (from * new Vector3(axis.x, 0, axis.y)).normalized;
                }
            }
        }

        /// <summary>
        /// Reads PlayerMoveEffect.txt under Config/Effect in the application data folder. The file
        /// is deserialized as JSON into MoveEffect using AnimatorEventTrack's serializer settings.
        /// </summary>
        private void LoadWalkEffect()
        {
            var filePath = Application.dataPath + string.Format("/Config/Effect/{0}.txt", MoveEffectPath);

            if (string.IsNullOrEmpty(filePath))
                return;

            using (StreamReader reader = new StreamReader(filePath))
            {
                MoveEffect = JsonConvert.DeserializeObject<AnimatorEventTrack>(reader.ReadToEnd(), AnimatorEventTrack.SerializeSetting);
                reader.Close();
            }
        }
    }
}
