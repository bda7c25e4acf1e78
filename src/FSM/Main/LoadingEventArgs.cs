using System;
using Fenratro.Data;
using Fenratro.Manager;
using UnityEngine;

namespace Fenratro.FSM.Main
{
    /// <summary>
    /// How a map is loaded.
    /// </summary>
    public enum LoadType
    {
        Default,
    }

    /// <summary>
    /// The LOADING event's arguments: the map to load and where the player stands on it.
    /// </summary>
    public class LoadingEventArgs : EventArgs
    {
        public string MapId { get; set; }

        public Vector3 PlayerPosition { get; set; }

        public Vector3 PlayerForward { get; set; }

        public LoadType LoadType { get; set; }

        /// <summary>
        /// The round moves on to the given stage while the map loads.
        /// </summary>
        public bool IsNextTime { get; set; }

        public TimeStage TimeStage { get; set; }

        public bool IsNurturance { get; set; }

        /// <summary>
        /// Back to the title and menu instead of a map.
        /// </summary>
        public bool IsReturnMain { get; set; }
    }

    /// <summary>
    /// One step of a map load; its weight is its share of the loading bar.
    /// </summary>
    public abstract class LoadingItem
    {
        public float Weights { get; private set; }

        protected LoadingItem(float weights)
        {
            Weights = weights;
        }

        public abstract void StartLoading();
    }
}
