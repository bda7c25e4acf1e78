/*
 * Wraps an event cube's model as a target component, keeping the cube's row and copying its
 * ClickType and Remarks into InteractiveInfo when it is built.
 */
using Fenratro.Data;
using UnityEngine;

namespace Fenratro.Features
{
    /// <summary>
    /// An event cube's model with its table row.
    /// </summary>
    public class EventCubeComponent : TargetComponent
    {
        public EventCube EventCube { get; private set; }

        public EventCubeComponent(GameObject model, EventCube eventCube) : base(model)
        {
            EventCube = eventCube;
            InteractiveInfo = new InteractiveInfo
            {
                ClickType = eventCube.ClickType,
                Remarks = eventCube.Remarks,
            };
        }
    }
}
