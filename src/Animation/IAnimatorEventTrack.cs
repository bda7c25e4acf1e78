using UnityEngine;

namespace Fenratro.Animation
{
    /// <summary>
    /// Runs the events of one animation as it plays.
    /// </summary>
    public interface IAnimatorEventTrack
    {
        /// <summary>
        /// Runs on target the events passed since the last update; normalizedTime is 0 to 1 of
        /// the animation, counting up past 1 on loops.
        /// </summary>
        void Update(GameObject target, float normalizedTime);

        /// <summary>
        /// Starts over from the beginning of the animation.
        /// </summary>
        void Reset();
    }

    /// <summary>
    /// The track of an animation that has no events.
    /// </summary>
    public class DummyAnimatorEventTrack : IAnimatorEventTrack
    {
        public static readonly DummyAnimatorEventTrack Default = new DummyAnimatorEventTrack();

        public void Update(GameObject target, float normalizedTime) { }

        public void Reset() { }
    }
}
