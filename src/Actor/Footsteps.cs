using Fenratro.Events;
using UnityEngine;

namespace Fenratro.Actor
{
    /// <summary>
    /// Plays a footstep sound for the ground under the character, at its feet.
    /// </summary>
    public class Footsteps : MonoBehaviour
    {
        public enum GroundType
        {
            Dirt,
            Grass,
            Stone,
            Wood,
            Water,
        }

        public const string SoundPathFormat = "Audio/Sound/Footsteps/{0}.wav";

        public GroundType defaultGroundSound = GroundType.Dirt;

        /// <summary>
        /// Always plays the default ground's sound instead of looking at the ground.
        /// </summary>
        public bool playDefaultGroundSoundOnly = false;

        public float volume = 1f;

        private GroundType currentGround;

        public void Initialized()
        {
            currentGround = defaultGroundSound;
        }

        public void PlayFootSteps()
        {
            GroundType ground = playDefaultGroundSoundOnly ? defaultGroundSound : currentGround;
            Game.Event?.Send(new SoundEventArgs
            {
                Parent = gameObject,
                SoundPath = string.Format(SoundPathFormat, ground.ToString().ToLower()),
                Is3D = true,
                SoundVolume = volume,
            });
        }
    }
}
