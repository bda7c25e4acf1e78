namespace Fenratro.Flow.Battle
{
    /// <summary>
    /// Starts the battle of a BattleArea row: the main state machine enters InBattle with it.
    /// </summary>
    [Description("動作/進入戰鬥")]
    public class StartBattleAction : GameAction
    {
        [InputField("戰鬥編號", required = true)]
        public string battleId = string.Empty;

        public override bool GetValue()
        {
            if (string.IsNullOrEmpty(battleId) || Game.FSM == null)
                return false;
            Game.FSM.SendEvent("BATTLE", new global::Fenratro.FSM.Main.BattleEventArgs() { BattleId = battleId });
            return true;
        }

        public override string ToString() => $"進入戰鬥 {battleId}";
    }
}
