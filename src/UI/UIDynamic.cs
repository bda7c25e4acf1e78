using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Fenratro.UI
{
    /// <summary>
    /// Drives the animated look of a form or widget through its Animator: triggers, parameters and
    /// the button states (Normal, Highlighted, Pressed, Disabled). Parameters are also kept here,
    /// so they read back without an Animator. The animation events that the clips carried are
    /// listed as "State:Method" in animationEvents: once the Animator (whoever drives it) or this
    /// component enters that state, Method is called on this object's behaviours in the next
    /// frame, as the clip's event would be when the clip ends.
    /// </summary>
    public class UIDynamic : UIBehaviour
    {
        private Animator animator;

        [SerializeField]
        private string[] animationEvents = null;

        /// <summary>
        /// While false, the button-state calls leave the look as it is.
        /// </summary>
        public bool isEnable = true;

        private readonly Dictionary<string, int> integers = new Dictionary<string, int>();

        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        private readonly List<string> pendingEvents = new List<string>();

        /// <summary>
        /// Hears the states that the Animator enters.
        /// </summary>
        private class StateRelay : StateMachineBehaviour
        {
            public UIDynamic Owner;

            public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
            {
                Owner?.QueueAnimationEvents(state => stateInfo.IsName(state));
            }
        }

        protected override void Awake()
        {
            animator = GetComponent<Animator>();
            if (animator != null && animationEvents != null && animationEvents.Length > 0)
            {
                if (animator.runtimeAnimatorController == null)
                    animator.runtimeAnimatorController = new RuntimeAnimatorController();
                animator.GetBehaviour<StateRelay>().Owner = this;
            }
        }

        public void SetTrigger(string name)
        {
            if (animator != null) animator.SetTrigger(name);
            else QueueAnimationEvents(state => state == name);
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
            animator?.SetBool(name, value);
        }

        public void SetInteger(string name, int value)
        {
            integers[name] = value;
            animator?.SetInteger(name, value);
        }

        public int GetInteger(string name)
        {
            return integers.TryGetValue(name, out int value) ? value : 0;
        }

        public void Play(string state)
        {
            if (animator != null) animator.Play(state);
            else QueueAnimationEvents(name => name == state);
        }

        public void OnNormal() => SetState(GameConfig.Normal);

        public void OnHighlighted() => SetState(GameConfig.Highlighted);

        public void OnUnHighlighted() => SetState(GameConfig.UnHighlighted);

        public void OnPressed() => SetState(GameConfig.Pressed);

        public void OnDisabled() => SetState(GameConfig.Disabled);

        private void SetState(string state)
        {
            if (!isEnable) return;
            SetTrigger(state);
        }

        /// <summary>
        /// Queues the methods listed for the states that match.
        /// </summary>
        private void QueueAnimationEvents(System.Func<string, bool> isState)
        {
            if (animationEvents == null) return;
            foreach (string entry in animationEvents)
            {
                int split = entry.IndexOf(':');
                if (split > 0 && isState(entry.Substring(0, split)))
                    pendingEvents.Add(entry.Substring(split + 1));
            }
        }

        /// <summary>
        /// Calls the queued methods, with no argument, on every behaviour of this object that has
        /// one.
        /// </summary>
        private void Update()
        {
            if (pendingEvents.Count == 0) return;
            var methods = pendingEvents.ToArray();
            pendingEvents.Clear();
            foreach (string method in methods)
            {
                foreach (var behaviour in GetComponents<MonoBehaviour>())
                {
                    MethodInfo info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
                    info?.Invoke(behaviour, null);
                }
            }
        }
    }
}
