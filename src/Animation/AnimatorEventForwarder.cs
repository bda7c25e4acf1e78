/*
 * Relays the animator's state callbacks as C# events, so code holding this behaviour can react
 * when a state is entered, updated each frame or left, without deriving from StateMachineBehaviour
 * itself.
 */
using System;
using UnityEngine;

namespace Fenratro.Animation
{
    /// <summary>
    /// Sits on the animator's states and hands their enter, update and exit on to the actor.
    /// </summary>
    public class AnimatorEventForwarder : StateMachineBehaviour
    {
        public event Action<Animator, AnimatorStateInfo, int> StateEnter;
        public event Action<Animator, AnimatorStateInfo, int> StateUpdate;
        public event Action<Animator, AnimatorStateInfo, int> StateExit;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // With no subscriber the callback does nothing; each event passes on Unity's animator,
            // state info and layer index unchanged.
            StateEnter?.Invoke(animator, stateInfo, layerIndex);
        }

        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            StateUpdate?.Invoke(animator, stateInfo, layerIndex);
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            StateExit?.Invoke(animator, stateInfo, layerIndex);
        }
    }
}
