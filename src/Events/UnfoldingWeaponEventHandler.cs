/*
 * Handles weapon unfold and fold requests sent through the router. Each event names a source
 * object and whether to open. The handler tells every weapon animation controller on that object's
 * ActorController to unfold or fold.
 */
using Artemis;
using DG.Tweening;
using Fenratro.Actor;
using Fenratro.Data;
using Fenratro.Resource;
using Fenratro.Utility;
using System;
using UnityEngine;

namespace Fenratro.Events
{
    public class UnfoldingWeaponEventArgs : EventArgs
    {
        public GameObject Source { get; set; }
        public bool IsOpen { get; set; }

    }
    /// <summary>
    /// 兵器展開事件處理器
    /// </summary>
    public class UnfoldingWeaponEventHandler : GlobalEventHandler<UnfoldingWeaponEventArgs>
    {
        private const float MaxDuration = 30.0f;

        private IResourceProvider resource;

        /// <summary>
        /// 特效后處理
        /// </summary>
        public event Action<EffectEventArgs> EffectPostProcess;

        /// <summary>
        /// 構造一個兵器展開事件處理器
        /// </summary>
        /// <param name="router">事件傳發器</param>
        /// <param name="resource">資源提供器</param>
        public UnfoldingWeaponEventHandler(
            EventRouter router, IResourceProvider resource,
            ICoroutineRunner runner) : base(router)
        {
            this.resource = resource;
        }

        /// <summary>
        /// 處理兵器展開事件
        /// </summary>
        /// <param name="e">兵器展開事件</param>
        public override void OnEvent(UnfoldingWeaponEventArgs e)
        {
            // Requires Source to carry an ActorController component, since its weapon controllers
            // are read directly.
            var sourceController  = e.Source.GetComponent<ActorController>();
            WeaponAnimController[] weapons  =  sourceController.WeaponAnimController;
            // A null controller array leaves nothing to do; otherwise each controller gets the
            // same IsOpen flag.
            if (weapons != null)
            {
                for (int i = 0; i < weapons.Length; i++)
                    weapons[i].UnfoldingWeapons(e.IsOpen);
            }
        }
    }
}
