/*
 * Component wrapping a GameObject model; it remembers the entity it is enabled on and clears that
 * reference when disabled, for subclasses to use.
 */
using Artemis;
using Artemis.Interface;
using UnityEngine;

namespace Fenratro.Features
{
    public class ObjectComponent : IGameComponent
    {
        protected Entity owner;

        public GameObject Model { get; set; }

        public ObjectComponent(GameObject model)
        {
            Model = model;
        }

        public virtual void OnEnabled(Entity e)
        {
            owner = e;
        }

        public virtual void OnDisabled(Entity e)
        {
            owner = null;
        }
    }
}
