/*
 * Defines a jump state that holds a force and force mode, plus JumpEventArgs, which carries a
 * forward rate. While Jump is active, left-stick input is only logged and never sends a state
 * event.
 */
using UnityEngine;
using System;

namespace Fenratro.FSM.Player
{
    using FSM;

    public class JumpEventArgs : EventArgs
    {
        public float forwardRate = 0;
    }

    public class Jump : PlayerState
    {
        [DisplayName("跳躍力道")]
        public float jumpForce = 5;

        [DisplayName("跳躍力量類型")]
        public ForceMode forceMode = ForceMode.Impulse;

        private Vector3 playerNewForward;

        private Vector3 moveVector;



        internal override void OnLeftAxisMove(Vector2 axis)
        {
            Debug.Log("JumpAxis: " + axis);
        }
    }
}
