using Artemis;
using Fenratro.Actor;
using Fenratro.Features;

namespace Fenratro.FSM.NPC
{
    /// <summary>
    /// A townsperson's state machine: it stands, turns (TURN) and walks (PATHMOVE) on the events
    /// that talks, schedules and flows send it, and keeps its entity where its model stands.
    /// </summary>
    public class NPCStateMachine : GameStateMachine, IGameComponent
    {
        public const string FINISHED = "FINISHED";
        public const string PATHMOVE = "PATHMOVE";
        public const string TURN = "TURN";

        internal Entity Owner { get; private set; }

        internal ObjectComponent ObjectComponent { get; private set; }

        internal ActorController ActorController { get; private set; }

        internal TransformComponent TransformComponent { get; private set; }

        public void OnEnabled(Entity e)
        {
            Owner = e;
            ObjectComponent = e.GetBaseComponent<ObjectComponent>();
            ActorController = e.GetComponent<NPCActorController>();
            TransformComponent = e.GetComponent<TransformComponent>();
        }

        public void OnDisabled(Entity e)
        {
            SendEvent(FINISHED);
            Owner = null;
            ObjectComponent = null;
            ActorController = null;
            TransformComponent = null;
        }

        /// <summary>
        /// The entity's position follows the model, as the player's does, so what the townsperson
        /// is found by stays where it was walked to.
        /// </summary>
        private void LateUpdate()
        {
            if (TransformComponent != null && ObjectComponent?.Model != null)
                TransformComponent.Position = ObjectComponent.Model.transform.position;
        }
    }
}
