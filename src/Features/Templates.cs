using Artemis;
using Artemis.Attributes;
using Artemis.Interface;
using Fenratro.Creator;
using Fenratro.Data;
using Ninject;
using UnityEngine;

namespace Fenratro.Features
{
    /// <summary>
    /// The player: args are the model prefab path, position, forward and exterior.
    /// </summary>
    [ArtemisEntityTemplate("PlayerTemplate")]
    public class PlayerTemplate : IEntityTemplate
    {
        public Entity BuildEntity(Entity entity, EntityWorld entityWorld, params object[] args)
        {
            var info = new PlayerCreateInfo((string)args[0], entity, (Vector3)args[1], (Vector3)args[2], (CharacterExteriorData)args[3]);
            Game.Kernel.Get<GameWorldCreator>().Add(entity, info);
            return entity;
        }
    }

    /// <summary>
    /// A townsperson: args are the model prefab path, exterior, table row and behaviour id.
    /// </summary>
    [ArtemisEntityTemplate("NpcTemplate")]
    public class NpcTemplate : IEntityTemplate
    {
        public Entity BuildEntity(Entity entity, EntityWorld entityWorld, params object[] args)
        {
            var npc = (Npc)args[2];
            var info = new NpcCreateInfo((string)args[0], entity, (CharacterExteriorData)args[1], npc, (string)args[3]);
            var billboard = new NpcNameBillboardComponent();
            billboard.SetText(npc.Name);
            entity.AddComponent(billboard);
            Game.Kernel.Get<GameWorldCreator>().Add(entity, info);
            return entity;
        }
    }

    /// <summary>
    /// An event cube: args are the prefab path and table row.
    /// </summary>
    [ArtemisEntityTemplate("EventCubeTemplate")]
    public class EventCubeTemplate : IEntityTemplate
    {
        public Entity BuildEntity(Entity entity, EntityWorld entityWorld, params object[] args)
        {
            var eventCube = (EventCube)args[1];
            var info = new EventCubeCreateInfo((string)args[0], entity, eventCube);
            var billboard = new EventCubeBillBoardComponent();
            billboard.SetText(eventCube.Name);
            entity.AddComponent(billboard);
            Game.Kernel.Get<GameWorldCreator>().Add(entity, info);
            return entity;
        }
    }
}
