using System;

namespace Fenratro.FSM.Battle
{
    /// <summary>
    /// Sent with the event that ends a unit's action: how long to wait before the next unit.
    /// </summary>
    public class EndUnitEventArgs : EventArgs
    {
        public float AwaitTime = 0f;
    }
}
