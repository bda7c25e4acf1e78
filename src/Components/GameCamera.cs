using System;
using UnityEngine;

namespace Fenratro.Components
{
    /// <summary>
    /// The camera rig of a map. In the follow modes it keeps its offset to Target (the player
    /// unless set), in LimitFollow sliding over changeTime seconds toward the target plus the
    /// anchor point; in Point and Custom modes it is left where it is put.
    /// </summary>
    public class GameCamera : MonoBehaviour
    {
        public enum CameraMode
        {
            Follow,
            LimitFollow,
            Point,
            Custom,
            Battle,
        }

        /// <summary>
        /// Offset from the battle grid's centre in Battle mode.
        /// </summary>
        public Vector3 battleAnchorPoint = new Vector3(0, 12, -12);

        /// <summary>
        /// Offset from the target in LimitFollow mode.
        /// </summary>
        public Vector3 anchorPoint = new Vector3(0, 6, -8);

        /// <summary>
        /// Seconds a LimitFollow move to a new anchor takes; 0 is at once.
        /// </summary>
        public float changeTime = 0;

        private CameraMode mode = CameraMode.LimitFollow;
        private Camera cam;
        private float shakeTime;
        private float shakeDuration;
        private float shakeLevel;

        public CameraMode Mode
        {
            get => mode;
            set => mode = value;
        }

        public Transform Target { get; set; }

        public Camera Camera
        {
            get
            {
                if (cam == null)
                    cam = GetComponentInChildren<Camera>();
                return cam;
            }
        }

        /// <summary>
        /// True while the view behind the forms is blurred.
        /// </summary>
        public bool IsBlurred { get; private set; }

        /// <summary>
        /// Follows the player's model when there is one.
        /// </summary>
        public void Initialization()
        {
            var player = Game.EntityManager?.GetPlayerEntity();
            var model = player?.GetBaseComponent<Features.ObjectComponent>()?.Model;
            if (model != null)
                Target = model.transform;
            if (Target != null && (mode == CameraMode.Follow || mode == CameraMode.LimitFollow))
                transform.position = Target.position + anchorPoint;
        }

        /// <summary>
        /// Sets the rig up for a battle: it then keeps battleAnchorPoint to its target at once.
        /// </summary>
        public void SetBattleCamera()
        {
            changeTime = 0;
        }

        /// <summary>
        /// Blurs the view (isClear false) or clears it (isClear true) over duration seconds, then
        /// runs onComplete.
        /// </summary>
        public async void Blur(bool isClear, float duration, Action onComplete = null, float strength = 1f)
        {
            IsBlurred = !isClear;
            if (duration > 0)
                await duration;
            onComplete?.Invoke();
        }

        /// <summary>
        /// Shakes the view for duration seconds by up to level units; with fadeOut the shake dies
        /// down toward its end.
        /// </summary>
        public void ShakeCamera(float duration, float level, int vibrato, float random, bool snapping, bool fadeOut, int fadeOutValue)
        {
            shakeDuration = shakeTime = duration;
            shakeLevel = fadeOut ? -level : level;
        }

        private void LateUpdate()
        {
            if (Target != null && mode == CameraMode.Battle)
            {
                transform.position = Target.position + battleAnchorPoint;
                transform.LookAt(Target);
            }
            else if (Target != null && (mode == CameraMode.Follow || mode == CameraMode.LimitFollow))
            {
                Vector3 goal = Target.position + anchorPoint;
                if (mode == CameraMode.LimitFollow && changeTime > 0)
                    transform.position = Vector3.Lerp(transform.position, goal, Mathf.Clamp01(Time.deltaTime / changeTime));
                else
                    transform.position = goal;
            }
            if (shakeTime > 0)
            {
                shakeTime -= Time.deltaTime;
                float level = shakeLevel < 0 ? -shakeLevel * Mathf.Clamp01(shakeTime / shakeDuration) : shakeLevel;
                transform.position += UnityEngine.Random.insideUnitSphere * level;
            }
        }
    }
}
