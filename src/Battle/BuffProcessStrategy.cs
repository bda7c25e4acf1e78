/*
 * Carries out a buff skill in a fixed order: the caster's buffer, the skill animation, the MP
 * cost, then each target's buffer and effect, a short pause and finally the cooldown reset.
 */
using System.Threading.Tasks;
using Fenratro.Data;
using Fenratro.Resource;

namespace Fenratro.Battle
{
    /// <summary>
    /// A skill that only puts buffers on: the caster's own first, then each target's.
    /// </summary>
    public class BuffProcessStrategy : BattleProcessStrategy
    {
        public BuffProcessStrategy(WuxiaBattleManager manager, IDataProvider data, IResourceProvider resource)
            : base(manager, data, resource)
        {
        }

        public override async Task Process(BattleEventArgs arg)
        {
            var e = arg as BuffEventArgs;
            // A wrong argument type or a dead caster ends the skill here, before any MP is spent
            // or the cooldown is set.
            if (e == null || e.Attacker.IsDead) return;

            damageInfo = new DamageInfo(e.Attacker, e.Skill);
            AddBuffer(e.Attacker, e.Skill, true);
            if (e.Defender != null && e.Defender.Count > 0)
                e.Attacker.FaceTo(e.Defender[0].transform.position);

            if (!GameConfig.IsSkipSkillEffect)
            {
                var processAnimation = ProcessAnimation(damageInfo);
                // ProcessAnimation yields a task whose result is itself a task, so the outer task
                // is awaited first and then the one it produced.
                await processAnimation;
                await processAnimation.Result;
            }
            ProcessSkillMPCost(e);

            if (e.Defender != null)
            {
                foreach (var target in e.Defender)
                {
                    AddBuffer(target, e.Skill, false);
                    manager.BuffEffect(target);
                }
            }
            await 0.5f;
            e.Skill.CurrentCD = e.Skill.MaxCD;
        }
    }
}
