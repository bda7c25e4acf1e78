/*
 * Abstract ObjectComponent built from a model GameObject that adds a settable InteractiveInfo,
 * which is null until assigned.
 */
using UnityEngine;
using Fenratro.Data;

namespace Fenratro.Features
{
    public abstract class TargetComponent : ObjectComponent
    {
        public TargetComponent(GameObject model) : base(model) { }

        public InteractiveInfo InteractiveInfo { get; set; }
    }
}
