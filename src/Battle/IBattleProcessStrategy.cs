using System.Threading.Tasks;

namespace Fenratro.Battle
{
    /// <summary>
    /// Runs one battle action (attack, heal, move ...) from its event data to its end.
    /// </summary>
    public interface IBattleProcessStrategy
    {
        Task Process(BattleEventArgs e);
    }
}
