using Fenratro.Data;
using UnityEngine;

namespace Fenratro.Features
{
    /// <summary>
    /// A townsperson's model with its table row and the behaviour it was created with.
    /// </summary>
    public class NpcComponent : TargetComponent
    {
        public Npc Npc { get; private set; }

        public CharacterBehaviourData Behaviour { get; private set; }

        public NpcComponent(GameObject model, Npc npc, CharacterBehaviourData behaviour) : base(model)
        {
            Npc = npc;
            Behaviour = behaviour;
            InteractiveInfo = new InteractiveInfo
            {
                ClickType = behaviour.ClickType,
                Remarks = behaviour.InteractiveName,
            };
        }
    }
}
