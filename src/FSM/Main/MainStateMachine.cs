namespace Fenratro.FSM.Main
{
    /// <summary>
    /// The game's main state machine: the title and menu, loading, the map, nurturance, open forms,
    /// cinematics and battles. Its states and transitions are in the view at
    /// Game.MainStateMachinePath.
    /// </summary>
    public class MainStateMachine : GameStateMachine
    {
    }
}
