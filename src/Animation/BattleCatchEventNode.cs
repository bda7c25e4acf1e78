/*
 * Sends a catch event when the animation reaches this point, naming the animated object as the
 * catcher and passing the configured move time; the parameterless Execute sends nothing.
 */
using Fenratro.Events;
using Fenratro.Flow;

namespace Fenratro.Animation
{
    [EventNode("抓取點")]
    public class BattleCatchEventNode : AnimatorEventNode
    {
        [InputField("位移時間", true)]
        public float MoveTime;

        public BattleCatchEventNode() : base() { }

        public override void Execute()
        {
            base.Execute();
        }

        public override void Execute(UnityEngine.GameObject parent)
        {
            if (!parent) return;
            base.Execute(parent);

            BattleCatchEventArgs args = new BattleCatchEventArgs
            {
                Catcher = parent,
                MoveTime = MoveTime
            };

            Game.Event.Send(args);
        }
    }
}
