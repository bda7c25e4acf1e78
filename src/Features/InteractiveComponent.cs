using Artemis;
using Fenratro.Flow;

namespace Fenratro.Features
{
    /// <summary>
    /// Runs the entity's interaction flow when the player uses it; the flow sees the entity as the
    /// variable "Entity".
    /// </summary>
    public class InteractiveComponent : IGameComponent
    {
        private Entity owner;

        public BaseFlowGraph InteractiveEvent { get; private set; }

        public InteractiveComponent(BaseFlowGraph interactiveEvent)
        {
            InteractiveEvent = interactiveEvent;
        }

        public bool IsClickEventNull()
        {
            return InteractiveEvent == null;
        }

        public void OnClick()
        {
            if (InteractiveEvent == null)
                return;
            InteractiveEvent.SetVariable("Entity", owner);
            InteractiveEvent.GetValue();
        }

        public void OnEnabled(Entity e)
        {
            owner = e;
        }

        public void OnDisabled(Entity e)
        {
            owner = null;
        }
    }
}
