using System;
using UnityEngine;

namespace Fenratro.FSM
{
    /// <summary>
    /// How a PATHMOVE event moves the character.
    /// </summary>
    public enum MoveMode
    {
        /// <summary>
        /// Straight to Position.
        /// </summary>
        Position,
        /// <summary>
        /// Along the points of the path PathId.
        /// </summary>
        Path
    }

    /// <summary>
    /// Arguments of the PATHMOVE event.
    /// </summary>
    public class MoveEventArgs : EventArgs
    {
        public MoveMode Mode { get; set; }
        public Vector3 Position { get; set; }
        public string PathId { get; set; }
        /// <summary>
        /// Seconds the whole move takes.
        /// </summary>
        public float Duration { get; set; }
        public Action OnCompleted { get; set; }
    }

    /// <summary>
    /// Arguments of the TURN event: the direction to face.
    /// </summary>
    public class TrunEventArgs : EventArgs
    {
        public Vector3 Direction { get; set; }
        public Action OnCompleted { get; set; }
    }
}
