/*
 * Resolves a skill whose damage type is healing or MP recovery. Process stops if the caster is
 * dead; otherwise HealAsync adds the skill's self buffs, builds the shared damageInfo field, turns
 * the caster toward the first target, plays or skips the animation, spends MP, and applies amounts
 * and buffs in OnHeal. It then puts the skill on full cooldown.
 */
using System;
using System.Threading.Tasks;
using Fenratro.Data;
using Fenratro.Resource;
using Fenratro.Utility;
using Fenratro.Controller;
using UnityEngine;
using DG;

namespace Fenratro.Battle
{
    public class HealProcessStrategy : BattleProcessStrategy
    {
        public HealProcessStrategy(WuxiaBattleManager manager, IDataProvider data, IResourceProvider resource) : base(manager, data, resource)
        {
        }

        public override async Task Process(BattleEventArgs arg)
        {
            HealEventArgs e = arg as HealEventArgs;

            if (e.Attacker.IsDead)
            {
                Logger.Log("施放者死亡");
                return;
            }

            // Clears the shared damageInfo field before HealAsync assigns it for this skill.
            damageInfo = null;
            Task<DamageInfo> heal = HealAsync(e);
            await heal;
        }

        protected override Damage CalculateDamage(WuxiaUnit attacker, WuxiaUnit defender, SkillData skill)
        {
            Damage damage = new Damage(attacker, defender);

            //戰鬥計算器初始化
            BattleComputer.Instantiate.Initialize();
            BattleComputer.Instantiate.AttachBattleComputerProperty(attacker, defender);

            //技能倍率
            damage.skill_coefficient = BattleComputer.Instantiate.Calculate_Skill_Coefficient(skill);
            //治療量
            BattleComputer.Instantiate.Calculate_Heal_Point(damage, skill);

            return damage;
        }

        private async Task<DamageInfo> HealAsync(HealEventArgs e)
        {
            // Caster-side buffs are added before damageInfo is built.
            AddBuffer(e.Attacker, e.Skill, is_self: true);
            damageInfo = CreateDamageInfo(e.Attacker, e.Defender, e.Skill);

            manager.OnBattleEvent(BattleEventToggleTime.BeforeAttack);
            ////移動角色朝向
            e.Attacker.FaceTo(e.Defender[0].transform.position);

            if (GameConfig.IsSkipSkillEffect)
            {
                ProcessAnimationTrack(damageInfo);
            }
            else
            {
                // ProcessAnimation yields a task that wraps another task: the first await gets the
                // inner task, and the second waits for it to finish before the custom animation
                // stops.
                var Skill_Animation = ProcessAnimation(damageInfo);
                await Skill_Animation;
                await Skill_Animation.Result;
                e.Attacker.Actor.StopCustom();
            }

            ProcessSkillMPCost(e);

            OnHeal(damageInfo);

            await 1f;

            // Puts the skill on its full cooldown after it is used.
            e.Skill.CurrentCD = e.Skill.MaxCD;

            // Returns null when the caster died during the sequence, and the filled damageInfo
            // otherwise.
            return e.Attacker.IsDead ? null : damageInfo;
        }

        private void OnHeal(DamageInfo info)
        {
            var buff = info.Skill.GetBufferList();

            foreach (var y in info.damages)
            {
                ProcessBillboard(y, y.Defender.transform.position);

                // A Heal type goes through Damage with MessageType.Heal and an MpRecover type adds
                // straight to MP. Any other type only shows the billboard and applies the buffs.
                if (info.Skill.Item.DamageType == DamageType.Heal)
                {
                    // Amounts of zero or below are skipped; for example, a final_damage of 0 shows
                    // a billboard but changes nothing.
                    if (y.final_damage > 0)
                        y.Defender.Damage(y.final_damage, MessageType.Heal);
                }
                else if (info.Skill.Item.DamageType == DamageType.MpRecover)
                {
                    if (y.final_damage > 0)
                        y.Defender.MP += y.final_damage;
                }

                //判斷施放技能後有無額外附加BUFF
                if (buff.HasData())
                {
                    // Every buff in the skill's list is added to each target, so two targets and
                    // three buffs give six AddBuffer calls.
                    for (int i = 0; i < buff.Count; i++)
                    {
                        y.Defender.AddBuffer(buff[i]);
                    }
                }
            }
        }
    }
}
