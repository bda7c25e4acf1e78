using Artemis;
using Fenratro.Features;
using Fenratro.FSM.Player;
using UnityEngine;

namespace Fenratro.Components
{
    /// <summary>
    /// The interaction zone of a townsperson's or event cube's model: it tells the player's state
    /// machine when the player comes within radius of it and when the player leaves. The check is
    /// made each frame on distance, so it needs no physics. While the player is paused the trigger
    /// stops; when it starts again, a player inside it is reported as entered.
    /// </summary>
    public class InteractiveTrigger : MonoBehaviour
    {
        public float radius = 2.5f;

        private InteractiveComponent interactive;
        private bool inside;

        public void RegisteredEvent(InteractiveComponent interactiveComponent)
        {
            interactive = interactiveComponent;
        }

        private Entity Owner
        {
            get
            {
                foreach (var entity in Game.EntityManager.GetAllEntities())
                {
                    if (entity.GetComponent<InteractiveComponent>() == interactive)
                        return entity;
                }
                return null;
            }
        }

        private void Update()
        {
            var player = Game.EntityManager?.GetPlayerEntity();
            var fsm = player?.GetComponent<PlayerStateMachine>();
            var model = player?.GetComponent<ObjectComponent>()?.Model;
            if (fsm == null || model == null || interactive == null)
                return;
            Vector3 offset = model.transform.position - transform.position;
            offset.y = 0;
            bool near = offset.magnitude <= radius && !fsm.IsPause;
            if (near == inside)
                return;
            inside = near;
            var owner = Owner;
            if (owner == null)
                return;
            if (near)
                fsm.OnPlayerEnter(owner);
            else
                fsm.OnPlayerLeave(owner);
        }

        private void OnDisable()
        {
            if (!inside)
                return;
            inside = false;
            var fsm = Game.EntityManager?.GetPlayerEntity()?.GetComponent<PlayerStateMachine>();
            var owner = Owner;
            if (fsm != null && owner != null)
                fsm.OnPlayerLeave(owner);
        }
    }
}
