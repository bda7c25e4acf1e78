using UnityEngine;

namespace Fenratro.Actor
{
    /// <summary>
    /// The actor of a townsperson: the NPC animator, without root motion.
    /// </summary>
    public class NPCActorController : ActorController
    {
        protected override void Awake()
        {
            Animator.applyRootMotion = false;
            // Set before base.Awake so the override controller wraps the NPC controller.
            Animator.runtimeAnimatorController = Game.Resource.Load<RuntimeAnimatorController>(GameConfig.NpcAnimatorPath);
            animator.Rebind();
            base.Awake();
        }
    }
}
