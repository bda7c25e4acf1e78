/*
 * NPC scheduler component that adds nothing beyond passing its updater to NpcSchedulerComponent.
 */
using Fenratro.Data;
using Fenratro.Utility;

namespace Fenratro.Features
{
    public class NpcSpecificSchedulerComponent : NpcSchedulerComponent
    {
        public NpcSpecificSchedulerComponent(UpdaterManager.Updater updater) : base(updater) { }
    }
}
