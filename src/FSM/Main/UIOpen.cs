namespace Fenratro.FSM.Main
{
    /// <summary>
    /// A form is open over the map, which InGame paused on leaving; UI_END takes the machine back.
    /// </summary>
    public class UIOpen : MainState
    {
    }
}
