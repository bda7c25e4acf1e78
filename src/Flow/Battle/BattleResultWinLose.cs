using System;

namespace Fenratro.Flow.Battle
{
    /// <summary>
    /// Base of the actions that add or remove a win or lose condition of the running battle; the
    /// condition is known by its id.
    /// </summary>
    [Serializable]
    public abstract class BattleResultWinLose : BattleNode
    {
        [InputField("條件編號")]
        public string WinLoseID = string.Empty;
    }
}
