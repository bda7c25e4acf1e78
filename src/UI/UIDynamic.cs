using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Fenratro.UI
{
    /// <summary>
    /// Drives the animated look of a form or widget through its Animator: triggers, parameters and
    /// the button states (Normal, Highlighted, Pressed, Disabled). Integer parameters are also kept
    /// here, so they read back without an Animator.
    /// </summary>
    public class UIDynamic : UIBehaviour
    {
        private Animator animator;

        /// <summary>
        /// While false, the button-state calls leave the look as it is.
        /// </summary>
        public bool isEnable = true;

        private readonly Dictionary<string, int> integers = new Dictionary<string, int>();

        protected override void Awake()
        {
            animator = GetComponent<Animator>();
        }

        public void SetTrigger(string name)
        {
            animator?.SetTrigger(name);
        }

        public void SetBool(string name, bool value)
        {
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
            animator?.Play(state);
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
    }
}
