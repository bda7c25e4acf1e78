using System.Text;
using Fenratro.FSM;
using Newtonsoft.Json;
using UnityEngine;

namespace Fenratro.Actor
{
    /// <summary>
    /// Moves a character's model in a straight line to a position, or through the points of a path
    /// (the file named by the path id under GameConfig.MovePathPath), over the event's duration, one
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
        private Vector3[] points;
        private float length;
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
            points = args.Mode == MoveMode.Path ? LoadPath(args.PathId) : new[] { args.Position };
            if (points == null || points.Length == 0)
            {
                Logger.Log($"沒有路徑資料: {args.PathId}", Logger.LogLevel.ERROR);
                Complete();
                return;
            }
            start = model.transform.position;
            end = points[points.Length - 1];
            length = 0f;
            for (int i = 0; i < points.Length; i++)
                length += Vector3.Distance(i == 0 ? start : points[i - 1], points[i]);
            duration = Mathf.Max(args.Duration, 0f);
            elapsed = 0f;
            moving = true;
            if (actorController != null && duration > 0)
                actorController.Speed = length / duration;
        }

        private static Vector3[] LoadPath(string pathId)
        {
            byte[] bytes = Game.Resource.LoadBytes(string.Format(GameConfig.MovePathPath, GameConfig.Language, pathId));
            return bytes == null || bytes.Length == 0 ? null : JsonConvert.DeserializeObject<Vector3[]>(Encoding.UTF8.GetString(bytes));
        }

        /// <summary>
        /// The point t (0 to 1) of the way from start through the points, by distance.
        /// </summary>
        private Vector3 At(float t)
        {
            if (t >= 1f)
                return end;
            float left = t * length;
            Vector3 from = start;
            foreach (var point in points)
            {
                float step = Vector3.Distance(from, point);
                if (left <= step)
                    return step <= 0f ? point : Vector3.Lerp(from, point, left / step);
                left -= step;
                from = point;
            }
            return end;
        }

        public void FixedUpdate()
        {
            if (!moving)
                return;
            elapsed += Time.fixedDeltaTime;
            float t = duration <= 0 ? 1f : Mathf.Clamp01(elapsed / duration);
            Vector3 next = At(t), forward = next - model.transform.position;
            forward.y = 0;
            if (forward != Vector3.zero)
                model.transform.forward = forward.normalized;
            model.transform.position = next;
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
