/*
 * Shared battle state: billboard display time and the damage currently being resolved for death
 * events.
 */
namespace Fenratro.Battle
{
    public static class BattleGlobalVariable
    {
        public const float BillBoardTime = .8f;

        public static Damage CurrentDamage { get; set; } = null;

        public static DamageInfo CurrentDamageInfo { get; set; } = null;
    }
}
