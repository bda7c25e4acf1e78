/*
 * Shakes the main camera when the animation fires, using the node's duration, strength, vibrato
 * and fade-out setting. Both Execute overloads run the same shake, and the parent object is
 * ignored.
 */
using System;
using Fenratro.Components;
using Fenratro.Flow;
using Fenratro.Utility;

namespace Fenratro.Animation
{
    /// <summary>
    /// 攝影機震動
    /// </summary>
    [EventNode("攝影機震動")]
    public class ShakeCameraEventNode : AnimatorEventNode
    {
        [InputField("持續時間", false)]
        public float duration = 1;
        [InputField("強度", false)]
        public float level = 0.5f;
        [InputField("速度", false)]
        public int vibrato = 10;

        [InputField("是否淡出(如果有勾, 不會無限撥放)", false)]
        public bool fadeOut = true;

        /// <summary>
        /// The randomness of 90 and snapping turned off are fixed values, not editor inputs.
        /// </summary>
        float random = 90f;
        bool snapping = false;
        GameCamera.CameraMode mode = GameCamera.CameraMode.Follow;

        public ShakeCameraEventNode() : base() { }

        public override void Execute()
        {
            base.Execute();
            // fadeOut true passes 0; false passes ~0, which is -1 with every bit set.
            int fadeOutValue = fadeOut ? 0 : unchecked((int)~0);

            // With no registered main camera, the first Camera found gets a GameCamera (added only
            // if absent) and becomes Game.MainCamera, so later calls reuse it.
            if (Game.MainCamera == null)
            {
                var camera = UnityEngine.Object.FindObjectOfType<UnityEngine.Camera>();
                var gc = camera.gameObject.AddComponentIfNotExist<GameCamera>();
                Game.MainCamera = gc;
            }

            mode = Game.MainCamera.Mode;

            Game.MainCamera.ShakeCamera(
                duration, 
                level, 
                vibrato, 
                random, 
                snapping, 
                fadeOut, 
                fadeOutValue);
        }

        public override void Execute(UnityEngine.GameObject parent)
        {
            Execute();
        }
    }
}
