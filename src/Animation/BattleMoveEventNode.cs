using Fenratro.Events;
using Fenratro.Flow;

namespace Fenratro.Animation
{
    /// <summary>
    /// A step of a skill's animation that moves the caster: back to its own cell, or in front of or
    /// behind the target, turning as told.
    /// </summary>
    [EventNode("戰鬥位移")]
    public class BattleMoveEventNode : AnimatorEventNode
    {
        public enum MoveTo
        {
            Self,
            TargetFront,
            TargetBack
        }

        public enum FaceTo
        {
            Not,
            End,
            Target
        }

        [InputField("位移時間", true)]
        public float MoveTime;

        [InputField("移動到", true)]
        public MoveTo Move = MoveTo.TargetFront;

        [InputField("面向", true)]
        public FaceTo Face = FaceTo.Target;

        public BattleMoveEventNode() : base() { }

        public override void Execute(UnityEngine.GameObject parent)
        {
            if (!parent) return;
            base.Execute(parent);

            Game.Event.Send(new BattlMoveEventArgs
            {
                Mover = parent,
                MoveTime = MoveTime,
                Move = Move,
                Face = Face
            });
        }
    }
}
