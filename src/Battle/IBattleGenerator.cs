namespace Fenratro.Battle
{
    /// <summary>
    /// A part of the battle built from one table row.
    /// </summary>
    public interface IBattleGenerator<T>
    {
        void Generate(T data);
    }
}
