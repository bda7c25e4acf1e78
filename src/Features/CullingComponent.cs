using Artemis.Interface;

namespace Fenratro.Features
{
    /// <summary>
    /// Marks an entity whose model the culling manager shows only near the player. Visible is the
    /// answer of the last culling pass.
    /// </summary>
    public class CullingComponent : IComponent
    {
        public bool Visible { get; set; } = true;
    }
}
