using System.Runtime.CompilerServices;
using Fenratro.Controller;
using Fenratro.UI;
using UnityEngine;

namespace Fenratro.FSM.Battle
{
    /// <summary>
    /// A form taken as the battle's input for a while (the battle menu opened by LT/RT): keys go
    /// to the form until it is popped. One wrapper per form, so a push and a pop meet the same
    /// object.
    /// </summary>
    public sealed class StateInput : IControllable
    {
        private static readonly ConditionalWeakTable<UIForm, StateInput> inputs = new ConditionalWeakTable<UIForm, StateInput>();

        public UIForm Form { get; private set; }

        private StateInput(UIForm form)
        {
            Form = form;
        }

        public static explicit operator StateInput(UIForm form)
        {
            if (form == null) return null;
            return inputs.GetValue(form, f => new StateInput(f));
        }

        public void OnKeyDown(Key key) => Form.OnKeyDown(key);

        public void OnKeyUp(Key key) => Form.OnKeyUp(key);

        public void OnKeyHeld(Key key) => Form.OnKeyHeld(key);

        public void OnRightAxisMove(Vector2 axis) => Form.OnRightAxisMove(axis);

        public void OnLeftAxisMove(Vector2 axis) => Form.OnLeftAxisMove(axis);

        public void OnDPadAxisMove(Vector2 axis) => Form.OnDPadAxisMove(axis);

        public void OnThirdAxisMove(float axis) => Form.OnThirdAxisMove(axis);
    }
}
