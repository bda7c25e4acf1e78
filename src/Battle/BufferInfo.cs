/*
 * Tracks one buff placed on a unit: its data table row, the battle manager, a stack count kept
 * between 0 and 10, and a remaining use count. Any assignment of zero or less to Times fires
 * OnBufferRemoved with the unit and buff id, and it fires again on every such assignment.
 */
using System;
using UnityEngine;
using Fenratro.Data;
using Fenratro.Utility;
using Fenratro.Flow;

namespace Fenratro.Battle
{
    public class BufferInfo
    {
        public string UnitId => Unit.UnitID;
        public WuxiaUnit Unit { get; set; }

        public string BufferId { get; set; }
        public Fenratro.Data.Buffer Table;
        private int overlay = 0;
        /// <summary>
        /// Starts at 1; setting it to 0 or below removes the buff through RemoveBuffer.
        /// </summary>
        public int Times
        {
            get { return _times; }
            set
            {
                _times = value;
                if (_times <= 0)
                {
                    RemoveBuffer();
                }
            }
        }
        private int _times = 1;
        public BattleAttributes BufferAttributes = new BattleAttributes();
        public bool IsBorn { get; set; }
        public Action<WuxiaUnit, string> OnBufferRemoved;

        public WuxiaBattleManager Manager { get; private set; }

        public int Overlay
        {
            get
            {
                return overlay;
            }
            set
            {
                // Values outside the range are clamped rather than rejected; for example, 12 is
                // stored as 10 and -1 as 0.
                overlay = Mathf.Clamp(value, 0, 10);
            }
        }

        public BufferInfo(WuxiaUnit _unit, Fenratro.Data.Buffer _table, WuxiaBattleManager _manager)
        {
            Unit = _unit;
            Table = _table;
            BufferId = _table.Id;
            Manager = _manager;
        }

        public void RemoveBuffer()
        {
            OnBufferRemoved?.Invoke(Unit, BufferId);
        }
    }
}
