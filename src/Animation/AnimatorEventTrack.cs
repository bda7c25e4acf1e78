using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace Fenratro.Animation
{
    /// <summary>
    /// The events of one animation, kept sorted by time; read from JSON with their node types.
    /// </summary>
    public class AnimatorEventTrack : IAnimatorEventTrack
    {
        /// <summary>
        /// Node types are written as $type so a track reads back its own node classes.
        /// </summary>
        public static readonly JsonSerializerSettings SerializeSetting = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto,
            NullValueHandling = NullValueHandling.Ignore,
        };

        public List<AnimatorEventNode> EventList = new List<AnimatorEventNode>();

        [JsonIgnore]
        private float lastTime = -1f;

        public void Update(GameObject target, float normalizedTime)
        {
            // A loop (or a replay) starts the pass over, so each event runs once per loop.
            float now = normalizedTime % 1f;
            if (normalizedTime >= 1f && now == 0f)
                now = 1f;
            if (now < lastTime)
                lastTime = -1f;
            for (int i = 0; i < EventList.Count; i++)
            {
                var node = EventList[i];
                if (node.time > lastTime && node.time <= now)
                {
                    if (target != null)
                        node.Execute(target);
                    else
                        node.Execute();
                }
            }
            lastTime = now;
        }

        public void Reset()
        {
            lastTime = -1f;
        }
    }
}
