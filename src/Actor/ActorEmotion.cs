using Fenratro.Data;
using UnityEngine;

namespace Fenratro.Actor
{
    /// <summary>
    /// Marks the part of a character model that shows its emotion; the actor controller finds it
    /// among its children.
    /// </summary>
    public class ActorEmotion : MonoBehaviour
    {
        /// <summary>
        /// The emotion that the face shows.
        /// </summary>
        public EmotionType Emotion { get; set; }
    }
}
