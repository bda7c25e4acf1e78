/*
 * Scheduler component for cinematics that adds nothing beyond passing its updater to
 * SchedulerComponent.
 */
using Fenratro;
using Fenratro.Data;
using Fenratro.FSM;
using Fenratro.Utility;


namespace Fenratro.Features
{
    public class CinematicComponent : SchedulerComponent
    {
        public CinematicComponent(UpdaterManager.Updater updater) : base(updater) { }
    }

}
