namespace Fenratro.Battle
{
    /// <summary>
    /// Lifecycle hooks of a battle unit's state.
    /// </summary>
    public interface IUnitState
    {
        void OnEnable();

        void OnDisable();

        void Update();
    }
}
