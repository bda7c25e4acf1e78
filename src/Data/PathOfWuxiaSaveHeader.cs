/*
 * Holds summary data for a save, including names, the in-game year, month, round and time, the
 * real save time, the total play time and an optional screenshot.
 */
using System;
using UnityEngine;

namespace Fenratro.Data
{
    public class PathOfWuxiaSaveHeader
    {
        public string Name { get; set; } = string.Empty;

        public string QuestName { get; set; } = string.Empty;

        public Vector2 ScreenShotSize { get; set; } = Vector2.zero;

        /// <summary>
        /// Starts as null while ScreenShotSize starts at zero and HasData starts false.
        /// </summary>
        public byte[] ScreenShotData { get; set; } = null;

        public bool HasData { get; set; } = false;

        public string GameVersion { get; set; } = "1.036041001";

        public int Year { get; set; }

        public int Month { get; set; }

        public int RoundOfMonth { get; set; }

        public int CurrentTime { get; set; }

        public DateTime SaveTime { get; set; }

        public TimeSpan TotalTime { get; set; }
    }
}
