/*
 * Player-specific actor controller. Before the base setup it turns off root motion, loads the
 * Player animator controller and rebinds, then attaches a footsteps component and sets the jump
 * parameters by name.
 */
using Fenratro.Data;
using UnityEngine;
using Fenratro.Utility;

namespace Fenratro.Actor
{
    public class MainActorController : ActorController
    {
        protected Footsteps footsteps;
        public Footsteps Footsteps
        {
            get
            {
                // Added on first access and set to play only the default dirt ground sound.
                if (footsteps == null)
                {
                    footsteps = gameObject.AddComponentIfNotExist<Footsteps>();
                    footsteps.defaultGroundSound = Footsteps.GroundType.Dirt;
                    footsteps.playDefaultGroundSoundOnly = true;
                }
                return footsteps;
            }
        }

        /// <summary>
        /// 進場起始動畫
        /// </summary>
        protected override void Awake()
        {
            Animator.applyRootMotion = false;
            Animator.runtimeAnimatorController = Game.Resource.Load<RuntimeAnimatorController>("Characters/Animator/Player.controller");
            // Rebind picks up the newly assigned controller before base.Awake wraps it in an
            // override controller.
            animator.Rebind();
            base.Awake();
            Footsteps.Initialized();
            OnWalkStateUpdate = WalkStateUpdate;
        }

        public void PlayFootstepsSound()
        {
            Footsteps?.PlayFootSteps();
        }

        public bool StartJump
        {
            get => Animator.GetBool("StartJump");
            set => Animator.SetBool("StartJump", value);
        }

        public bool Jump
        {
            // Any assigned value fires the trigger.
            set => Animator.SetTrigger("Jump");
        }

        void WalkStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }
}
