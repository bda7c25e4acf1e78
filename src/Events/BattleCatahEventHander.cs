using System;
using UnityEngine;

namespace Fenratro.Events
{
    /// <summary>
    /// battle catch 事件參數: the moment of a skill's animation at which the defenders are pushed
    /// or pulled.
    /// </summary>
    public class BattleCatchEventArgs : EventArgs
    {
        /// <summary>
        /// 抓取者
        /// </summary>
        public GameObject Catcher;
        /// <summary>
        /// 位移時間
        /// </summary>
        public float MoveTime;
    }

    /// <summary>
    /// 抓取事件處理器: the battle's current skill does the pushing or pulling.
    /// </summary>
    public class BattleCatahEventHander : GlobalEventHandler<BattleCatchEventArgs>
    {
        public event Action<BattleCatchEventArgs> BattleCatchPostProcess;

        public BattleCatahEventHander(EventRouter router) : base(router)
        {
        }

        public override void OnEvent(BattleCatchEventArgs e)
        {
            BattleCatchPostProcess?.Invoke(e);
        }
    }
}
