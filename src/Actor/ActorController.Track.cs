using Fenratro.Animation;
using UnityEngine;

namespace Fenratro.Actor
{
    public partial class ActorController
    {
        /// <summary>
        /// Runs the event track of the state being played: a new state picks its track by the
        /// name of the clip, and walking states also reach OnWalkStateUpdate.
        /// </summary>
        protected virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            OnWalkStateUpdate?.Invoke(animator, stateInfo, layerIndex);
            var clips = animator.GetCurrentAnimatorClipInfo(layerIndex);
            if (clips == null || clips.Length == 0 || clips[0].clip == null)
                return;
            string name = clips[0].clip.name;
            if (!tracks.TryGetValue(name, out var track))
            {
                track = GetTrack(name);
                tracks.Add(name, track);
            }
            if (track != currenttrack)
            {
                track.Reset();
                currenttrack = track;
            }
            currenttrack.Update(gameObject, stateInfo.normalizedTime);
        }
    }
}
