using Fenratro;
using Fenratro.Data;
using Fenratro.FSM;
using Fenratro.FSM.Action;
using Fenratro.FSM.CinematicAction;
using Fenratro.Template;
using Fenratro.Utility;


namespace Fenratro.Features
{
    /// <summary>
    /// A scheduler used for cinematics, updated by the given updater.
    /// </summary>
    public class CinematicComponent : SchedulerComponent
    {
        public CinematicComponent(UpdaterManager.Updater updater) : base(updater) { }
    }

}
