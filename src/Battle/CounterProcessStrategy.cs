/*
 * Runs one queued strike back. It builds the damage for the lone target, scales each hit, plays
 * the animation unless skill effects are skipped, then applies the hits with their billboards and
 * pauses. Last it handles every unit that died, firing the before-death and after-death events
 * around its removal.
 */
using System.Threading.Tasks;
using Fenratro.Data;
using Fenratro.Resource;
using Fenratro.Utility;

namespace Fenratro.Battle
{
    /// <summary>
    /// A strike back (counter, pursuit or support): one hit at the counter rate, with no counters
    /// of its own and no pushing or pulling; a counter or support counter also takes the counter's
    /// damage coefficient.
    /// </summary>
    public class CounterProcessStrategy : BattleProcessStrategy
    {
        public CounterProcessStrategy(WuxiaBattleManager manager, IDataProvider data, IResourceProvider resource)
            : base(manager, data, resource)
        {
        }

        public override async Task Process(BattleEventArgs arg)
        {
            var e = arg as CounterEventArgs;
            // Counters are queued before they run, so a strike back whose target has already died
            // ends here.
            if (e == null || e.Attacker.IsDead || e.Defender.HasData() == false || e.Defender[0].IsDead)
                return;

            e.Attacker.FaceTo(e.Defender[0].transform.position);
            damageInfo = CreateDamageInfo(e.Attacker, e.Defender, e.Skill);
            foreach (var damage in damageInfo.damages)
            {
                damage.IsCounterAttack = false;
                // Each hit is scaled by the rate and, except for a pursuit, by the counter
                // coefficient, then truncated: 75 damage at rate 0.5 on a pursuit gives 37.
                damage.final_damage = (int)(damage.final_damage * e.Rate_Of_Counter_For_Dodge
                    * (e.Type == CounterEventArgs.CounterType.Pursuit ? 1 : BattleComputer.Instantiate.Calculate_Counter_Damage()));
            }
            Logger.Log($"{e.Attacker.FullName} {e.Type}");

            if (!GameConfig.IsSkipSkillEffect)
            {
                var processAnimation = ProcessAnimation(damageInfo);
                // Outer task first, then the task it produced, as in BuffProcessStrategy.
                await processAnimation;
                await processAnimation.Result;
            }

            foreach (var damage in damageInfo.damages)
            {
                ProcessBillboard(damage, damage.Defender.transform.position);
                // An invincible hit always reaches Damage with its own message; other hits reach
                // it only when above zero, though every hit gets a billboard.
                if (damage.IsInvincibility)
                    damage.Defender.Damage(damage.final_damage, MessageType.Invincibility);
                else if (damage.final_damage > 0)
                    damage.Defender.Damage(damage.final_damage, damage.IsCritical ? MessageType.Critical : MessageType.Normal);
            }
            await 0.5f;

            foreach (var damage in damageInfo.damages)
            {
                if (!damage.Defender.IsDead) continue;
                // The globals are set before the BeforeDead events so schedule actions and buffer
                // handlers can see which hit killed the unit. The unit is removed only after Die
                // finishes, and the AfterDead events follow.
                BattleGlobalVariable.CurrentDamageInfo = damageInfo;
                BattleGlobalVariable.CurrentDamage = damage;
                manager.OnBattleEvent(BattleEventToggleTime.BeforeDead);
                manager.OnBufferEvent(BufferTiming.BeforeDead);
                await damage.Defender.Die();
                manager.UnitGenerator.OnUnitDestory(damage.Defender, true);
                manager.OnBattleEvent(BattleEventToggleTime.AfterDead);
                manager.OnBufferEvent(BufferTiming.AfterDead);
            }
        }
    }
}
