using System;
using System.Collections.Generic;
using System.Linq;
using BehaviourMachine;
using Fenratro.Battle;
using Fenratro.Components;
using Fenratro.Controller;
using Fenratro.Data;
using Fenratro.UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Fenratro.FSM.Battle
{
    /// <summary>
    /// Base of the battle machine's states: the machine, the manager and the camera, the units of
    /// the side whose turn it is, and input, which the machine hands to the enabled state only.
    /// </summary>
    public class BattleState : StateBehaviour, IControllable
    {
        private BattleStateMachine machine;

        protected BattleStateMachine fsm
        {
            get
            {
                if (machine == null)
                    machine = GetComponentInParent<BattleStateMachine>();
                return machine;
            }
        }

        protected WuxiaBattleManager Manager => fsm.BattleManager;

        protected GameCamera BattleCamera => Game.MainCamera;

        protected InputManager Input => Game.Input;

        /// <summary>
        /// The unit the player is acting with; kept by the machine so that it outlives the state.
        /// </summary>
        protected WuxiaUnit SelectedUnit
        {
            get => fsm.SelectedUnit;
            set => fsm.SelectedUnit = value;
        }

        /// <summary>
        /// Living units of the side whose turn it is.
        /// </summary>
        protected IEnumerable<WuxiaUnit> ThisTurnUnits => fsm[fsm.CurrentFaction].Where(u => !u.IsDead);

        /// <summary>
        /// The state now enabled in the machine.
        /// </summary>
        protected BattleState CurrentState => fsm.CurrentState;

        public void SendEvent(string eventName, EventArgs args)
        {
            fsm.SendEvent(eventName, args);
        }

        public override bool SendEvent(string eventName)
        {
            fsm.SendEvent(eventName, null);
            return true;
        }

        /// <summary>
        /// Selects the first unit of this turn's side that has not finished.
        /// </summary>
        protected void FirstUnitSelect()
        {
            SelectedUnit = ThisTurnUnits.FirstOrDefault(u => !u.IsEndUnit);
        }

        public virtual void OnCellClicked(WuxiaCell cell, PointerEventData.InputButton btn) { }

        public virtual void OnCellSelected(WuxiaCell cell) { }

        public virtual void OnCellDeselected(WuxiaCell cell) { }

        public virtual void OnKeyDown(Key key) { }

        public virtual void OnKeyUp(Key key) { }

        public virtual void OnKeyHeld(Key key) { }

        public virtual void OnRightAxisMove(Vector2 axis) { }

        public virtual void OnLeftAxisMove(Vector2 axis) { }

        public virtual void OnDPadAxisMove(Vector2 axis) { }

        public virtual void OnThirdAxisMove(float axis) { }
    }
}
