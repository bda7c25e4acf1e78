using Fenratro;
using Fenratro.Data;
using Fenratro.Events;
using Fenratro.Resource;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.Events
{
    /// <summary>
    /// 成就事件參數
    /// </summary>
    public class AchievementEventArgs : EventArgs
    {
        /// <summary>
        /// 成就操作方法
        /// </summary>
        public enum Method
        {
            /// <summary>
            /// 增加
            /// </summary>
            Add,
            /// <summary>
            /// 減少
            /// </summary>
            Sub,
            /// <summary>
            /// 設定
            /// </summary>
            Set,
            /// <summary>
            /// 清除
            /// </summary>
            Clear,
        }

        public string AchievementId { get; set; }
        /// <summary>
        /// 成就操作值
        /// </summary>
        public int Value { get; set; }
        /// <summary>
        /// 成就操作方式
        /// </summary>
        public Method OperationMethod { get; set; }
    }


    /// <summary>
    /// 成就事件處理器
    /// </summary>
    public class AchievementEventHandler : GlobalEventHandler<AchievementEventArgs>
    {
        /// <summary>
        /// The base constructor already registers through router; this adds a second registration
        /// with Game.Event.
        /// </summary>
        public AchievementEventHandler(EventRouter router) : base(router)
        {
            Game.Event.AddListener(this);
        }

        ~AchievementEventHandler()
        {
            Game.Event.RemoveListener(this);
        }

        /// <summary>
        /// This hides the base virtual method rather than overriding it, so dispatch through the
        /// base type reaches the empty base method.
        /// </summary>
        public void OnEvent(AchievementEventArgs e)
        {

        }
    }
}
