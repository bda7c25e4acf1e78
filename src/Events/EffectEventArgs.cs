using System;
using System.Collections.Generic;
using Fenratro.Animation;
using UnityEngine;

namespace Fenratro.Events
{
    /// <summary>
    /// Plays an effect prefab on its source, or on each target, or flying from one to the other.
    /// </summary>
    public class EffectEventArgs : EventArgs
    {
        public GameObject Source { get; set; }
        public List<GameObject> Target { get; set; }
        /// <summary>
        /// Seconds the effect lives; 0 loops.
        /// </summary>
        public float Duration { get; set; }
        public string PrefabPath { get; set; }
        public Vector3 Position { get; set; }
        public Vector3 Rotation { get; set; }
        public Vector3 Scale { get; set; } = Vector3.one;
        public string ParentPath { get; set; }
        public bool OnlySelect { get; set; }
        public bool IgnoreParent { get; set; }
        public bool IgnoreParentRotation { get; set; }
        public bool IsOnTarget { get; set; }
        public bool IsEmitter { get; set; }
        public bool IsEmitReverse { get; set; }
        public bool IsEmitForward { get; set; }
        public string AttachPointPath { get; set; }
        public AnimalAttachPoint ParentAttachPoint { get; set; }
        public AnimalAttachPoint TargetAttachPoint { get; set; }
        public bool IsShowSumon { get; set; }
    }
}
