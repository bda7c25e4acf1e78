using UnityEngine;

namespace Fenratro.Animation
{
    /// <summary>
    /// One event of an animation's event track, run when the animation passes its time.
    /// </summary>
    public abstract class AnimatorEventNode
    {
        /// <summary>
        /// Point of the animation, 0 to 1 of its length, at which the event runs.
        /// </summary>
        public float time;

        public AnimatorEventNode() { }

        public virtual void Execute() { }

        /// <summary>
        /// Runs the event on the animated object.
        /// </summary>
        public virtual void Execute(GameObject parent) { }
    }
}
