/*
 * Snapshots a GameCamera's mode, anchor point and change time. Record copies these out of the
 * camera and Write puts them back; Write sets Mode after the other two. AnchorPoint is serialized
 * through ShortVector3JsonConverter.
 */
using Fenratro.Components;
using Fenratro.Data.Converter;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using UnityEngine;

namespace Fenratro.Data
{
    public class GameCameraData
    {
        public GameCamera.CameraMode Mode { get; set; }
        [JsonConverter(typeof(ShortVector3JsonConverter))]
        public Vector3 AnchorPoint { get; set; }
        public float ChangeTime { get; set; }

        public void Record(GameCamera camera)
        {
            Mode = camera.Mode;
            AnchorPoint = camera.anchorPoint;
            ChangeTime = camera.changeTime;
        }

        public void Write(GameCamera camera)
        {
            camera.anchorPoint = AnchorPoint;
            camera.changeTime = ChangeTime;
            camera.Mode = Mode;
        }

    }
}
