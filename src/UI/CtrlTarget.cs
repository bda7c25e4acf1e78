/*
 * Places and fills the label for the player's current interaction target. Each target change
 * computes a world point above the player's head and sets the label text, and GetScreenPosition
 * converts that stored point to UI space whenever it is asked.
 */
using Artemis;
using Fenratro.Data;
using Fenratro.Features;
using Fenratro.Features.Wearing;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Fenratro.UI
{
    /// <summary>
    /// 交互對象UI控制器
    /// </summary>
    public class CtrlTarget
    {
        private const string stringId = "02004{0:000}";

        /// <summary>
        /// 世界座標
        /// </summary>
        private Vector3 worldPosition;

        /// <summary>
        /// 交互對象UI視圖
        /// </summary>
        private UITarget View;

        /// <summary>
        /// 交互對象UI控制器
        /// </summary>
        /// <param name="view">交互對象UI視圖</param>
        public CtrlTarget(UITarget view)
        {
            View = view;
        }

        /// <summary>
        /// 交互對象改變時觸發
        /// </summary>
        public void OnTargetChanged(InteractiveInfo info)
        {
            // 獲取玩家實體
            Entity player = Game.EntityManager.GetPlayerEntity();

            // 獲取玩家裝備元件
            AvatarComponent avatar = player.GetComponent<AvatarComponent>();

            // 獲取玩家頭部渲染器
            SkinnedMeshRenderer head = avatar[RendererType.head];

            // 獲取玩家模型
            ObjectComponent obj = player.GetComponent<ObjectComponent>();
            Vector3 objPosition = obj.Model.transform.position;
            // headOffSet is the head bounds top above the model origin plus 0.5; a model at y 0
            // with a head top of 1.7 gives 2.2.
            Bounds bounds = head.bounds;

            // 獲取玩家頭部相對於腳底的高度
            float headOffSet = bounds.max.y - objPosition.y + 0.5f;

            // Horizontally the point follows the head centre; its vertical part is dropped so
            // height comes only from headOffSet.
            Vector3 offSet = bounds.center - objPosition;
            offSet.y = 0;
            // 世界座標 = 玩家腳底等高度與頭部中心 + 向上偏移量
            worldPosition = objPosition + offSet + Vector3.up * headOffSet;

            // 由數據獲得交互類型字符串
            ClickType type = info.ClickType;
            // The click type's numeric value fills a three-digit slot, so type 5 gives id
            // 02004005; a missing table entry leaves the first text null.
            string targetStringId = string.Format(stringId, (int)type);
            string clickType = Game.Data.Get<StringTable>(targetStringId)?.Text;
            string description = info.Remarks;

            // 更新交互對象面板
            View.UpdateView(new string[] { clickType, description }, string.Empty);

        }

        /// <summary>
        /// 獲得屏幕座標
        /// </summary>
        /// <returns>屏幕座標點</returns>
        public Vector3 GetScreenPosition()
        {
            // Conversion runs on every call, so the label tracks camera moves while worldPosition
            // stays fixed until the next target change.
            Vector3 ui = UIManager.WorldToUIPosition(worldPosition);

            return ui;
        }
    }
}
