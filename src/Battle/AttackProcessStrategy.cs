/*
 * Runs one attack skill. AttackAsync computes the damage, plays effects and animation, applies HP
 * and MP damage, kills defenders and applies drain and recoil. When it returns a result with
 * damages, three follow-up passes run in order: pursuit by the attacker's allies, counters by hit
 * defenders, and support counters by each defender's allies. The inherited damageInfo field holds
 * the current attack; Process clears it and AttackAsync fills it.
 */
using Fenratro.Data;
using Fenratro.Resource;
using Fenratro.Utility;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace Fenratro.Battle
{
    public class AttackProcessStrategy : BattleProcessStrategy
    {
        public AttackProcessStrategy(WuxiaBattleManager manager, IDataProvider data, IResourceProvider resource)
: base(manager, data, resource)
        {
        }

        /// <summary>
        /// Returns early with no defenders or a dead attacker. A null result (attacker died) or an
        /// empty damage list skips every follow-up.
        /// </summary>
        public override async Task Process(BattleEventArgs arg)
        {
            var e = arg as AttackEventArgs;
            if (e.Defender.HasData() == false)
            {
                Logger.Log("攻擊技能 沒有打到人");
                return;
            }
            if (e.Attacker.IsDead)
            {
                Logger.Log("攻擊單位死亡 跳過攻擊");
                return;
            }

            damageInfo = null;

            var attack = AttackAsync(e);
            await attack;
            if (attack.Result != null)
            {
                if (attack.Result.damages.HasData() == false) return;

                ProcessPursuitAttack(attack.Result);
                ProcessCounterAttack(attack.Result);
                ProcessSupportCounter(attack.Result);
            }
        }

        /// <summary>
        /// Each non-enemy unit of the attacker with positive Pursuit_Attack tries the damage
        /// entries in order, skipping entries it attacked in itself. It pursues the first defender
        /// that BattleComputer approves, and the break limits it to one pursuit per attack.
        /// </summary>
        private void ProcessPursuitAttack(DamageInfo attack)
        {
            List<WuxiaUnit> pursuitUnits = manager.UnitGenerator.WuxiaUnits.FindAll(unit =>
                    attack.Attacker.IsEnemy(unit.faction) == false && unit[BattleProperty.Pursuit_Attack] > 0);
            for (int i = 0; i < pursuitUnits.Count; ++i)
            {
                foreach (var info in attack.damages)
                {
                    var pursuit = pursuitUnits[i];
                    if (pursuit == info.Attacker) continue;

                    var isPursuit = BattleComputer.Instantiate.IsPursuitAttack(pursuit[BattleProperty.Pursuit_Attack],
                            pursuit, info.Defender);
                    if (isPursuit)
                    {
                        pursuit.OnCounterAttack(info.Defender, 1, CounterEventArgs.CounterType.Pursuit);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Only entries flagged IsCounterAttack counter the main attacker, with that entry's
        /// damage_add_of_counter.
        /// </summary>
        private void ProcessCounterAttack(DamageInfo attack)
        {
            foreach (var info in attack.damages)
            {
                if (info.IsCounterAttack == false) continue;

                info.Defender.OnCounterAttack(attack.Attacker, info.damage_add_of_counter,
                        CounterEventArgs.CounterType.Counter);
            }
        }

        /// <summary>
        /// For each damage entry, units not hostile to that defender with positive Support_Counter,
        /// other than the defender, counter the main attacker if BattleComputer approves. There is
        /// no break, so one helper can act once per qualifying entry.
        /// </summary>
        private void ProcessSupportCounter(DamageInfo attack)
        {
            foreach (var info in attack.damages)
            {
                List<WuxiaUnit> ailedUnits = manager.UnitGenerator.WuxiaUnits.FindAll(unit =>
                        info.Defender.IsEnemy(unit.faction) == false && unit[BattleProperty.Support_Counter] > 0);
                for (int i = 0; i < ailedUnits.Count; ++i)
                {
                    var aid = ailedUnits[i];
                    if (aid == info.Defender) continue;

                    var isSupportCounter = BattleComputer.Instantiate.IsSupportCounter(aid[BattleProperty.Support_Counter], aid,
                            attack.Attacker);
                    if (isSupportCounter)
                    {
                        aid.OnCounterAttack(attack.Attacker, 1, CounterEventArgs.CounterType.Support);
                    }
                }
            }
        }

        /// <summary>
        /// Self buffs are added before CreateDamageInfo computes damage. The attacker faces only
        /// the first defender.
        /// </summary>
        private async Task<DamageInfo> AttackAsync(AttackEventArgs e)
        {
            AddBuffer(e.Attacker, e.Skill, true); //先加自身BUFF

            e.Attacker.FaceTo(e.Defender[0].transform.position);
            damageInfo = CreateDamageInfo(e.Attacker, e.Defender, e.Skill);
            OnDefenderFaceTo(e.Attacker, e.Defender);

            bool isCritical = false;
            bool isMiss = false;

            // Any critical entry selects the critical effect. An entry that neither hit nor was
            // dodged marks a miss, and critical takes precedence.
            for (int i = 0; i < damageInfo.damages.Count; ++i)
            {
                var info = damageInfo.damages[i];
                if (info.IsCritical)
                    isCritical = true;

                if (info.IsHit == false && info.IsDodge == false)
                {
                    isMiss = true;
                }

                // A guarded defender is moved half a unit in front of its guardian, facing the
                // same way, while the guardian steps back half a unit. Both return to their cells
                // after damage.
                if (info.guarded)
                {
                    info.Defender.transform.position = info.GuardedUnit.transform.position + info.GuardedUnit.transform.forward * .5f;
                    info.Defender.transform.forward = info.GuardedUnit.transform.forward;
                    info.GuardedUnit.transform.position -= info.GuardedUnit.transform.forward * .5f;
                    info = null;
                }
            }

            if (isCritical)
            {
                await 0.3f;
                BufferEffect(e.Attacker.gameObject, e.Attacker.transform.position);
                await 0.3f;
            }
            else if (isMiss)
            {
                await 0.3f;
                // 消Buffer
                manager.BuffEffect(e.Attacker);
                await 0.3f;
            }

            // When effects are skipped, only the animation track is processed. Otherwise both the
            // outer task and its inner result are awaited, so animation ends before damage.
            if (GameConfig.IsSkipSkillEffect)
            {
                ProcessAnimationTrack(damageInfo);
            }
            else
            {
                var processAnimation = ProcessAnimation(damageInfo);
                await processAnimation;
                await processAnimation.Result;
            }

            // The MP cost is charged after the animation and before HP damage.
            ProcessSkillMPCost(e);
            e.Attacker.Actor.StopCustom();

            OnDamage(damageInfo);

            await 0.2f;

            OnMpDamage(damageInfo);

            // Keeps the longest death time returned by Die, so the final wait covers every dying
            // defender.
            float deadAnimationAwaitTime = 0f;
            foreach (var info in damageInfo.damages)
            {
                if (info.guarded)
                {
                    info.Defender.transform.position = info.Defender.Cell.transform.position;
                    info.GuardedUnit.transform.position = info.GuardedUnit.Cell.transform.position;
                }

                // Publishes the damage info and entry before the BeforeDead events so handlers can
                // read who is dying. The unit is destroyed between the BeforeDead and AfterDead
                // events.
                if (info.Defender.IsDead)
                {
                    BattleGlobalVariable.CurrentDamageInfo = damageInfo;
                    BattleGlobalVariable.CurrentDamage = info;
                    manager.OnBattleEvent(BattleEventToggleTime.BeforeDead);
                    manager.OnBufferEvent(BufferTiming.BeforeDead);

                    var t = info.Defender.Die();
                    if (t > deadAnimationAwaitTime)
                        deadAnimationAwaitTime = t;

                    manager.UnitGenerator.OnUnitDestory(info.Defender, true);
                    manager.OnBattleEvent(BattleEventToggleTime.AfterDead);
                    manager.OnBufferEvent(BufferTiming.AfterDead);
                }
            }
            if (damageInfo.DamageHPRecover != 0)
            {
                await 0.2f;
                damageInfo.Attacker.Damage(damageInfo.DamageHPRecover, MessageType.Heal);
            }

            // Each defender loses its mp_recover_damage, and the attacker gains the total
            // DamageMPRecover.
            if (damageInfo.DamageMPRecover != 0)
            {
                await 0.2f;

                for (int i = 0; i < damageInfo.damages.Count; ++i)
                {
                    var info = damageInfo.damages[i];
                    info.Defender.MP -= info.mp_recover_damage;
                }
                damageInfo.Attacker.MP += damageInfo.DamageMPRecover;
            }

            // Recoil can kill the attacker. Its death is then awaited here, and null is returned.
            if (damageInfo.DamageToAttacker != 0)
            {
                await 0.2f;

                damageInfo.Attacker.Damage(damageInfo.DamageToAttacker, MessageType.Normal);
                if (damageInfo.Attacker.IsDead == true)
                    await damageInfo.Attacker.Die();
            }
            await 1f; //確認血量有改變

            await deadAnimationAwaitTime;

            // The cooldown resets after the whole sequence, whether or not the attacker survived.
            e.Skill.CurrentCD = e.Skill.MaxCD;
            if (e.Attacker.IsDead == false) return damageInfo;
            else return null;
        }

        private void OnMpDamage(DamageInfo info)
        {
            foreach (var damage in info.damages)
            {
                damage.Defender.MP -= damage.mp_damage;
            }
        }

        /// <summary>
        /// Shows a billboard for every entry. Invincible hits call Damage with the Invincibility
        /// message even at zero, other hits only when final_damage is positive. Every undodged
        /// entry receives the skill's target buffs.
        /// </summary>
        private void OnDamage(DamageInfo info)
        {
            foreach (var damage in info.damages)
            {
                ProcessBillboard(damage, damage.Defender.transform.position);

                if (damage.IsInvincibility)
                {
                    damage.Defender.Damage(damage.final_damage, MessageType.Invincibility);
                }
                else if (damage.final_damage > 0)
                {
                    MessageType t = damage.IsCritical ? MessageType.Critical : MessageType.Normal;
                    damage.Defender.Damage(damage.final_damage, t);
                }

                if (damage.IsDodge == false)
                {
                    AddBuffer(damage.Defender, info.Skill, false); //命中成功 新增BUFF
                }
            }
        }
    }
}
