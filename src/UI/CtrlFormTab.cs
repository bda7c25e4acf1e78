/*
 * Keeps one open form at a time, picked by index from a fixed list of form types, and passes every
 * key and axis input it receives on to that form. ShowForm hides the previous form before opening
 * the new one through UI.Open. HideForm hides the form and clears the reference, so input
 * forwarding does nothing until a form is shown again.
 */
using System;
using UnityEngine;
using Fenratro.Data;
using Fenratro.Utility;
using Fenratro.Controller;
using Fenratro.Battle;
using Newtonsoft.Json;

namespace Fenratro.UI
{
    public class CtrlFormTab : CtrlFrom, IControllable
    {
        protected UIForm current;
        protected Type[] forms;

        public CtrlFormTab(Type[] forms)
        {
            this.forms = forms;
        }

        public virtual void ShowForm(int index)
        {
            // An index at or past the end of the list returns early and leaves the current form
            // open and unchanged.
            if (index >= forms.Length) return;

            current?.Hide();

            Type t = forms[index];
            current = UI.Open(t);
        }

        public virtual void HideForm()
        {
            current?.Hide();
            current = null;
        }

        public void OnKeyDown(Key key)
        {
            // Each input handler below forwards to the current form and does nothing while no form
            // is open.
            current?.OnKeyDown(key);
        }

        public void OnKeyUp(Key key)
        {
            current?.OnKeyUp(key);
        }

        public void OnKeyHeld(Key key)
        {
            current?.OnKeyHeld(key);
        }

        public void OnRightAxisMove(Vector2 axis)
        {
            current?.OnRightAxisMove(axis);
        }

        public void OnLeftAxisMove(Vector2 axis)
        {
            current?.OnLeftAxisMove(axis);
        }

        public void OnDPadAxisMove(Vector2 axis)
        {
            current?.OnDPadAxisMove(axis);
        }

        public void OnThirdAxisMove(float axis)
        {
            current?.OnThirdAxisMove(axis);
        }
    }
}
