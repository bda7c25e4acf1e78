using UnityEngine;
using Artemis.Interface;

namespace Fenratro.Features
{
    /// <summary>
    /// 記錄物件的位置與正向向量
    /// </summary>
    public class TransformComponent : IComponent
    {
        /// <summary>
        /// 位置
        /// </summary>
        public Vector3 Position { get; set; }
        /// <summary>
        /// 現在正向
        /// </summary>
        public Vector3 Forward { get; set; }
        /// <summary>
        /// 記錄位置
        /// </summary>
        public Vector3 RecordPosition { get; set; }
        /// <summary>
        /// 記錄正向
        /// </summary>
        public Vector3 RecordForward { get; set; }

        public TransformComponent(Vector3 position, Vector3 forward)
        {
            // Both pairs start equal, so the recorded values hold the starting position and facing
            // until changed.
            Position = RecordPosition = position;
            Forward = RecordForward = forward;
        }
    }
}
