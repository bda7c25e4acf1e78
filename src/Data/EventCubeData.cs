/*
 * Serializable snapshot of an EventCube's id, position and rotation. The id is left out of both
 * JSON and MessagePack output.
 */
using MessagePack;
using Newtonsoft.Json;
using UnityEngine;

namespace Fenratro.Data
{


    public class EventCubeData
    {
        /// <summary>
        /// The empty constructor lets serializers create an instance before filling it.
        /// </summary>
        public EventCubeData() { }
        /// <summary>
        /// Copies the three values from the cube once; later changes to the cube do not reach this
        /// object.
        /// </summary>
        public EventCubeData(EventCube item)
        {
            Id = item.Id;
            Position = item.Position;
            Rotation = item.Rotation;
        }

        [JsonIgnore]
        [IgnoreMember]
        public string Id { set; get; }

        public Vector3 Position { set; get; }

        private Vector3 rotation;

        public Vector3 Rotation
        {
            get => rotation;
            set
            {
                // UnityEngine's Vector3 == is approximate, so a change below its tolerance is
                // dropped and the old rotation stays.
                if (rotation == value) return;
                rotation = value;
            }
        }
    }
}
