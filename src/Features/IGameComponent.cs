using Artemis;
using Artemis.Interface;

namespace Fenratro.Features
{
    /// <summary>
    /// A component told when its entity is set up in the world and when it leaves it.
    /// </summary>
    public interface IGameComponent : IComponent
    {
        void OnEnabled(Entity e);

        void OnDisabled(Entity e);
    }
}
