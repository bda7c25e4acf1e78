using Fenratro.FSM;
using UnityEngine;

namespace Fenratro.Actor
{
    /// <summary>
    /// Moves a character's model in a straight line to a position over the event's duration, one
    /// step each fixed update, facing the way it goes; at the end it sends FINISHED to its state
    /// machine and calls the event's OnCompleted.
    /// </summary>
    public class CharacterPathMove
    {
        private GameStateMachine fsm;
        private GameObject model;
        private ActorController actorController;
        private MoveEventArgs args;
        private Vector3 start;
        private Vector3 end;
        private float duration;
        private float elapsed;
        private bool moving;

        public void Initialization(GameStateMachine fsm, GameObject model, ActorController actorController)
        {
            this.fsm = fsm;
            this.model = model;
            this.actorController = actorController;
        }

        public void Execute(MoveEventArgs args)
        {
            this.args = args;
            moving = false;
            if (args == null || model == null)
            {
                Complete();
                return;
            }
            if (args.Mode != MoveMode.Position)
            {
                Logger.Log($"沒有路徑資料: {args.PathId}", Logger.LogLevel.ERROR);
                Complete();
                return;
            }
            start = model.transform.position;
            end = args.Position;
            duration = Mathf.Max(args.Duration, 0f);
            elapsed = 0f;
            moving = true;
            Vector3 forward = end - start;
            forward.y = 0;
            if (forward.sqrMagnitude > 0.0001f)
                model.transform.forward = forward.normalized;
            if (actorController != null && duration > 0)
                actorController.Speed = Vector3.Distance(start, end) / duration;
        }

        public void FixedUpdate()
        {
            if (!moving)
                return;
            elapsed += Time.fixedDeltaTime;
            float t = duration <= 0 ? 1f : Mathf.Clamp01(elapsed / duration);
            model.transform.position = Vector3.Lerp(start, end, t);
            if (t >= 1f)
            {
                Arrive();
                Complete();
            }
        }

        /// <summary>
        /// Puts the model at the end of an unfinished move at once, without calling back.
        /// </summary>
        public void EnforcePathCompleted()
        {
            if (!moving)
                return;
            model.transform.position = end;
            Arrive();
            args = null;
        }

        private void Arrive()
        {
            moving = false;
            if (actorController != null)
                actorController.Speed = 0;
        }

        private void Complete()
        {
            var completed = args?.OnCompleted;
            args = null;
            fsm?.SendEvent("FINISHED");
            completed?.Invoke();
        }
    }
}
