/*
 * Turns a model on the ground plane toward a direction. Execute stops any running turn and
 * flattens the direction. It then either completes at once, or adds Update to the frame updater.
 * Update rotates a bounded step each frame, snaps to the target when close, then removes itself
 * and completes. The turning flag links Execute, Update and Stop.
 */
using Fenratro.FSM;
using UnityEngine;

namespace Fenratro.Actor
{
    /// <summary>
    /// Turns a character's model to face a direction at TurnSpeed degrees a second, then sends
    /// FINISHED to its state machine and calls the event's OnCompleted.
    /// </summary>
    public class CharacterTurn
    {
        /// <summary>
        /// At 720 degrees a second, a half turn of 180 degrees takes 0.25 s.
        /// </summary>
        public const float TurnSpeed = 720f;

        private GameStateMachine fsm;
        private GameObject model;
        private ActorController actorController;
        private TrunEventArgs args;
        private Vector3 direction;
        private bool turning;

        public void Initialization(GameStateMachine fsm, GameObject model, ActorController actorController)
        {
            this.fsm = fsm;
            this.model = model;
            this.actorController = actorController;
        }

        public void Execute(TrunEventArgs args)
        {
            // Stopping first keeps a repeated Execute from adding Update to the frame list twice.
            Stop();
            this.args = args;
            direction = args != null ? args.Direction : Vector3.zero;
            direction.y = 0;
            // This catches a missing model, and a flat direction shorter than 0.01, which
            // LookRotation cannot aim at.
            if (model == null || direction.sqrMagnitude < 0.0001f)
            {
                Complete();
                return;
            }
            turning = true;
            Game.Updater.Frame.Add(Update);
        }

        private void Update()
        {
            if (!turning)
                return;
            if (model == null)
            {
                Stop();
                return;
            }
            Quaternion target = Quaternion.LookRotation(direction.normalized, Vector3.up);
            model.transform.rotation = Quaternion.RotateTowards(model.transform.rotation, target, TurnSpeed * Time.deltaTime);
            // At 60 fps a frame turns up to 12 degrees, so the 0.5 degree check ends the turn
            // before the snap.
            if (Quaternion.Angle(model.transform.rotation, target) > 0.5f)
                return;
            model.transform.rotation = target;
            Stop();
            Complete();
        }

        private void Stop()
        {
            // Update is in the frame list only while turning is set.
            if (turning)
                Game.Updater?.Frame.Remove(Update);
            turning = false;
            if (actorController != null)
                actorController.Turn = 0;
        }

        /// <summary>
        /// The machine leaves the turn before OnCompleted runs, so OnCompleted may send the next
        /// event.
        /// </summary>
        private void Complete()
        {
            var completed = args?.OnCompleted;
            args = null;
            fsm?.SendEvent("FINISHED");
            completed?.Invoke();
        }
    }
}
