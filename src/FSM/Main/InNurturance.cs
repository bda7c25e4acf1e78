namespace Fenratro.FSM.Main
{
    /// <summary>
    /// The nurturance schedule is on screen (InGame opened it on the home map); its form sends
    /// UINURTURANCE_END when play goes back to the map.
    /// </summary>
    public class InNurturance : MainState
    {
        protected override void OnEnable()
        {
            OpenResidentUI();
        }
    }
}
