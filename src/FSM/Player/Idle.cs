/*
 * Idle player state. On entry it stops the actor controller and zeroes its speed and turn. While
 * it is active, any nonzero left-stick input sends the MOVE event, and key presses refresh the
 * on-screen key hints before opening menus or triggering the current interaction.
 */
using UnityEngine;

namespace Fenratro.FSM.Player
{
    using Fenratro.Actor;
    using Fenratro.Controller;
    using Fenratro.UI;

    public class Idle : PlayerState
    {
        /// <summary>
        /// Runs each time the state becomes active. It returns early if the state machine has not
        /// yet received its actor controller, which happens before OnEnabled has cached the
        /// components.
        /// </summary>
        protected override void OnEnable()
        {
            if (fsm.ActorController == null)
                return;
            fsm.ActorController.StopCustom();
            fsm.ActorController.Speed = 0;
            fsm.ActorController.Turn = 0;
        }

        internal override void OnLeftAxisMove(Vector2 axis)
        {
            // Even a tiny deflection such as (0.05, 0) sends MOVE here, because the 0.1 dead zone
            // is applied only by the Move state.
            if (axis != Vector2.zero)
            {
                Debug.Log("IdleAxis: " + axis);
                SendEvent("MOVE");
            }
        }

        internal override void OnKeyDown(Key key)
        {
            // The base handler runs first. The key hints on the team-member and target panels are
            // then refreshed, but only for panels that exist and are active, before the key is
            // dispatched.
            base.OnKeyDown(key);

            var ui = UI.Get<UITeamMember>();
            var uitarget = UI.Get<UITarget>();
            if (ui != null && ui.isActiveAndEnabled) { ui.RefreshKeyHint(); }
            if (uitarget != null && uitarget.isActiveAndEnabled) { uitarget.RefreshKeyHint(); }

            switch (key)
            {
                case Key.Submit:
                    fsm.ExecuteInteractive();
                    break;
                case Key.Y:
                    var uiHome = UI.Open<UIHome>();
                    uiHome.OpenForm(0);
                    break;
                case Key.X:
                    // The quest panel is reused if one is already open. ShowQuest is invoked only
                    // when a handler is attached.
                    var uiquest = UI.Get<UIQuest>();
                    if (uiquest == null)
                        uiquest = UI.Open<UIQuest>();
                    uiquest.ShowQuest?.Invoke();
                    break;
                case Key.Cancel:
                case Key.Menu:
                    var uiSetting = Game.UI.Open<UISetting>();
                    break;
                default:
                    break;
            }
        }
    }
}
