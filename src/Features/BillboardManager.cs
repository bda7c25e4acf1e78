using System.Linq;
using Artemis;

namespace Fenratro.Features
{
    /// <summary>
    /// Each frame runs the world's systems, which keep the billboards above their entities, and
    /// shows a billboard only while Visible is set and its entity's model is active.
    /// </summary>
    public class BillboardManager : IBillboardManager
    {
        private readonly EntityWorld world;
        private readonly IEntityManager entityManager;

        public bool Visible { get; set; } = true;

        public BillboardManager(EntityWorld world, IEntityManager entityManager, UpdaterManager updater)
        {
            this.world = world;
            this.entityManager = entityManager;
            updater.Frame.Add(Update);
        }

        private void Update()
        {
            world.Update();
            foreach (var entity in entityManager.GetAllEntities().ToList())
            {
                var model = entity.GetBaseComponent<ObjectComponent>()?.Model;
                bool show = Visible && model != null && model.activeInHierarchy;
                foreach (var billboard in entity.Components.OfType<BillboardComponent>())
                {
                    if (billboard.Object.activeSelf != show)
                        billboard.Object.SetActive(show);
                }
            }
        }
    }
}
