/*
 * Attaches each billboard's UI object to the world-depth UI layer when its entity joins the
 * system, then moves it to the entity's transform position plus the billboard's Correction offset
 * whenever the entity is processed. The three attributed subclasses bind this generic system to a
 * concrete billboard component type.
 */
using Artemis.Attributes;
using Artemis;
using Artemis.System;
using UnityEngine;

namespace Fenratro.Features
{
    public class BillboardSystem<T> : EntityComponentProcessingSystem<T, TransformComponent> where T : BillboardComponent
    {
        public override void OnAdded(Entity entity)
        {
            T billboard = entity.GetComponent<T>();
            Game.UI.SetParent(billboard.Object.transform, Fenratro.UI.UIForm.Depth.World);
        }

        public override void Process(Entity entity, T billboard, TransformComponent transform)
        {
            // The offset is added in world space, so a Correction of Vector3.up * 2 keeps the
            // object two units above the entity.
            billboard.Object.transform.position = transform.Position + billboard.Correction;
        }
    }

    [ArtemisEntitySystem]
    public class NpcNameBillboardSystem : BillboardSystem<NpcNameBillboardComponent>
    {
   
    }
    [ArtemisEntitySystem]
    public class DialogBillboardSystem : BillboardSystem<DialogBillBoardComponent>
    {

    }

    [ArtemisEntitySystem]
    public class EventCubeBillboardSystem : BillboardSystem<EventCubeBillBoardComponent>
    {

    }
}
