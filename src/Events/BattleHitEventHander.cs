using System;
using UnityEngine;

namespace Fenratro.Events
{
    /// <summary>
    /// battle hit 事件參數: the moment of a skill's animation at which the blow lands.
    /// </summary>
    public class BattleHitEventArgs : EventArgs
    {
        /// <summary>
        /// 攻擊者
        /// </summary>
        public GameObject Attacker;
        /// <summary>
        /// 是否為最後一擊
        /// </summary>
        public bool IsLastNode;
    }

    /// <summary>
    /// 受擊事件處理器: the battle's current skill plays the defenders' hurt, dodge or block.
    /// </summary>
    public class BattleHitEventHander : GlobalEventHandler<BattleHitEventArgs>
    {
        public event Action<BattleHitEventArgs> BattleHitPostProcess;

        public BattleHitEventHander(EventRouter router) : base(router)
        {
        }

        public override void OnEvent(BattleHitEventArgs e)
        {
            BattleHitPostProcess?.Invoke(e);
        }
    }
}
