using System;
using UnityEngine;
using Fenratro.Animation;


namespace Fenratro.Events
{
    /// <summary>
    /// battle move 事件參數
    /// </summary>
    public class BattlMoveEventArgs : EventArgs
    {
        /// <summary>
        /// 移動時間
        /// </summary>
        public float MoveTime;
        /// <summary>
        /// 移動對象
        /// </summary>
        public GameObject Mover;
        /// <summary>
        /// 移動位置
        /// </summary>
        public Vector3 Position = Vector3.zero;
        /// <summary>
        /// 是否移動
        /// </summary>
        public BattleMoveEventNode.MoveTo Move;
        /// <summary>
        /// 物件朝向
        /// </summary>
        public BattleMoveEventNode.FaceTo Face;
    }

    /// <summary>
    /// 移動事件處理器
    /// </summary>
    public class BattleMoveEventHander : GlobalEventHandler<BattlMoveEventArgs>
    {

        /// <summary>
        /// 移動后處理
        /// </summary>
        public event Action<BattlMoveEventArgs> BattleMovePostProcess;


        public BattleMoveEventHander(EventRouter router) : base(router)
        {
           
        }


        /// <summary>
        /// The handler does no moving itself; all behaviour comes from BattleMovePostProcess
        /// subscribers.
        /// </summary>
        public override void OnEvent(BattlMoveEventArgs e)
        {
            BattleMovePostProcess?.Invoke(e);
        }


    }
}
