/*
 * Switches entities' animators on or off by their distance from a reference transform. The
 * constructor hooks Update into the per-frame updater, but Update does nothing until Resume; Pause
 * stops it again. Each pass checks every entity that has both a CullingComponent and a model
 * against a fixed radius and stores the answer in the component's Visible flag. Draw outlines that
 * radius around the reference.
 */
using System.Linq;
using Artemis;
using UnityEngine;

namespace Fenratro.Features
{
    /// <summary>
    /// While running, each frame marks every entity with a CullingComponent visible when its model
    /// is within Distance of the reference, and plays its animation only then.
    /// </summary>
    public class CullingManager : ICullingManager
    {
        public const float Distance = 60f;

        private readonly IEntityManager entityManager;
        /// <summary>
        /// Starts false, so no pass runs before the first Resume.
        /// </summary>
        private bool running;

        public Transform ReferenceTransform { get; set; }

        public Camera CullingCamera { get; set; }

        public CullingManager(IEntityManager entityManager, UpdaterManager updater)
        {
            this.entityManager = entityManager;
            updater.Frame.Add(Update);
        }

        public void Pause()
        {
            running = false;
        }

        public void Resume()
        {
            running = true;
        }

        private void Update()
        {
            if (!running || ReferenceTransform == null)
                return;
            Vector3 center = ReferenceTransform.position;
            foreach (var entity in entityManager.GetAllEntities().ToList())
            {
                var culling = entity.GetComponent<CullingComponent>();
                var model = entity.GetBaseComponent<ObjectComponent>()?.Model;
                if (culling == null || model == null)
                    continue;
                // Squared lengths avoid a square root: a model 50 away gives 2500, within 3600;
                // one 61 away gives 3721, outside.
                bool visible = (model.transform.position - center).sqrMagnitude <= Distance * Distance;
                // Only changes are applied, and Visible starts true, so a near entity's animator
                // is untouched on its first pass.
                if (visible == culling.Visible)
                    continue;
                culling.Visible = visible;
                var animator = model.GetComponent<Animator>();
                if (animator != null)
                    animator.enabled = visible;
            }
        }

        /// <summary>
        /// Outlines the culling range in the editor's scene view.
        /// </summary>
        public void Draw()
        {
            if (ReferenceTransform == null)
                return;
            Gizmos.color = Color.yellow;
            Gizmos.DrawWireSphere(ReferenceTransform.position, Distance);
        }
    }
}
