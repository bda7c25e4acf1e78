using UnityEngine;

namespace Fenratro.Features
{
    /// <summary>
    /// Shows the models of culled entities only near the reference (the player) while running.
    /// </summary>
    public interface ICullingManager
    {
        /// <summary>
        /// Distances are measured from this transform.
        /// </summary>
        Transform ReferenceTransform { get; set; }

        Camera CullingCamera { get; set; }

        void Pause();

        void Resume();

        void Draw();
    }
}
