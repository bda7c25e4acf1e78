/*
 * Base class for battle strategies: each subclass implements Process, and this class supplies the
 * shared steps it uses, namely skill cost payment, per-defender damage calculation, and the
 * reactions played during the attack animation. CreateDamageInfo runs CalculateDamage once per
 * defender, and CalculateDamage drives the shared BattleComputer.Instantiate object,
 * re-initialising it for every attacker and defender pair. The animation callbacks
 * (OnEffectPostProcess, HitTarget, PushOrChatch, SkillMove) read the protected damageInfo field
 * and do nothing while it is null, so a subclass must fill it before the animation events fire.
 * The current Damage and DamageInfo are also published through BattleGlobalVariable.
 */
using Fenratro;
using Fenratro.Animation;
using Fenratro.Data;
using Fenratro.Events;
using Fenratro.Hexagon;
using Fenratro.Resource;
using Fenratro.Utility;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using UnityEngine;

using ET = System.Func<UnityEngine.WaitUntil, bool>;
using Logger = Fenratro.Logger;

namespace Fenratro.Battle
{
    public abstract class BattleProcessStrategy : IBattleProcessStrategy
    {
        const float pushSpeedPerSecond = 0.1f;

        /// <summary>
        /// Battle manager used to fire manager-level buffer events, reach the grid generator and
        /// the element table, and send billboards.
        /// </summary>
        protected WuxiaBattleManager manager;
        protected IResourceProvider resource = null;
        protected IDataProvider data = null;
        /// <summary>
        /// Shared result of the current action, read by the animation callbacks below. Each of them
        /// returns early while it is null.
        /// </summary>
        protected DamageInfo damageInfo;

        public abstract Task Process(BattleEventArgs e);

        public BattleProcessStrategy(WuxiaBattleManager manager, IDataProvider data, IResourceProvider resource)
        {
            this.manager = manager;
            this.data = data;
            this.resource = resource;
        }

        protected List<WaitUntil> FilterUnit(AttackEventArgs e, ET filter)
        {
            return null;
        }

        /// <summary>
        /// Pays a skill's cost for an attack. If the attacker has Skill_HP_Expend or
        /// Skill_MP_Expend above zero, an HP cost plus a raised MP cost is charged, but only when
        /// HP and MP are both strictly greater than those amounts. Otherwise it falls back to
        /// deducting only the plain RequestAP. For example, MaxHP 500 with an HP coefficient of 0.2
        /// gives HP_Request 100, so HP must be at least 101.
        /// </summary>
        protected void ProcessSkillMPCost(AttackEventArgs e)
        {
            if (e.Attacker[BattleProperty.Skill_HP_Expend] > 0 || e.Attacker[BattleProperty.Skill_MP_Expend] > 0)
            {
                // The HP cost is the ceiling of MaxHP times the coefficient. A zero
                // Skill_HP_Expend therefore costs no HP when only the MP surcharge applies.
                var HP_Request = Mathf.CeilToInt(e.Attacker.MaxHP * BattleComputer.Instantiate.ChangeValueToCoefficient(e.Attacker[BattleProperty.Skill_HP_Expend]));
                // The MP surcharge is scaled by Skill_MP_Expend, so RequestAP is raised by that
                // value.
                var MP_Request = e.Skill.Item.RequestAP + Mathf.CeilToInt(e.Skill.Item.RequestAP * BattleComputer.Instantiate.ChangeValueToCoefficient(e.Attacker[BattleProperty.Skill_MP_Expend]));

                // Both checks use strict greater-than, so a cost that would take HP or MP to
                // exactly zero is refused and the plain cost is charged instead.
                if (e.Attacker.HP > HP_Request && e.Attacker.MP > MP_Request)
                {
                    // The HP part is applied as Normal damage through Damage rather than a direct
                    // subtraction.
                    e.Attacker.Damage(HP_Request, MessageType.Normal);
                    e.Attacker.MP -= MP_Request;
                    return;
                }
            }
            // This fallback deducts RequestAP without checking whether MP covers it.
            e.Attacker.MP -= e.Skill.Item.RequestAP;
        }

        /// <summary>
        /// Same cost rule as the attack overload, applied to buff actions.
        /// </summary>
        protected void ProcessSkillMPCost(BuffEventArgs e)
        {
            if (e.Attacker[BattleProperty.Skill_HP_Expend] > 0 || e.Attacker[BattleProperty.Skill_MP_Expend] > 0)
            {
                var HP_Request = Mathf.CeilToInt(e.Attacker.MaxHP * BattleComputer.Instantiate.ChangeValueToCoefficient(e.Attacker[BattleProperty.Skill_HP_Expend]));
                var MP_Request = e.Skill.Item.RequestAP + Mathf.CeilToInt(e.Skill.Item.RequestAP * BattleComputer.Instantiate.ChangeValueToCoefficient(e.Attacker[BattleProperty.Skill_MP_Expend]));

                if (e.Attacker.HP > HP_Request && e.Attacker.MP > MP_Request)
                {
                    e.Attacker.Damage(HP_Request, MessageType.Normal);
                    e.Attacker.MP -= MP_Request;
                    return;
                }
            }
            e.Attacker.MP -= e.Skill.Item.RequestAP;
        }

        /// <summary>
        /// Same cost rule as the attack overload, applied to heal actions.
        /// </summary>
        protected void ProcessSkillMPCost(HealEventArgs e)
        {
            if (e.Attacker[BattleProperty.Skill_HP_Expend] > 0 || e.Attacker[BattleProperty.Skill_MP_Expend] > 0)
            {
                var HP_Request = Mathf.CeilToInt(e.Attacker.MaxHP * BattleComputer.Instantiate.ChangeValueToCoefficient(e.Attacker[BattleProperty.Skill_HP_Expend]));
                var MP_Request = e.Skill.Item.RequestAP + Mathf.CeilToInt(e.Skill.Item.RequestAP * BattleComputer.Instantiate.ChangeValueToCoefficient(e.Attacker[BattleProperty.Skill_MP_Expend]));

                if (e.Attacker.HP > HP_Request && e.Attacker.MP > MP_Request)
                {
                    e.Attacker.Damage(HP_Request, MessageType.Normal);
                    e.Attacker.MP -= MP_Request;
                    return;
                }
            }
            e.Attacker.MP -= e.Skill.Item.RequestAP;
        }
        [System.Obsolete]
        protected void ProcessDead(AttackEventArgs e)
        {

        }

        /// <summary>
        /// Builds one Damage for an attacker and defender pair by stepping BattleComputer through a
        /// fixed order. The steps are orientation, basic damage, critical, then hit and dodge,
        /// parry, counterattack, element, skill coefficient and final damage. Buffer events fire
        /// before, during and after, so buffs can take part at each stage.
        /// </summary>
        protected virtual Damage CalculateDamage(WuxiaUnit attacker, WuxiaUnit defender, SkillData skill)
        {
            Damage damage = new Damage(attacker, defender);
            // The Damage is published before any buffer event in this method fires.
            BattleGlobalVariable.CurrentDamage = damage;

            attacker.OnBufferEvent(BufferTiming.BeforeAttack);
            defender.OnBufferEvent(BufferTiming.BeforeDefend);
            // Initialize and AttachBattleComputerProperty must run before any calculation below,
            // because the computer is shared and otherwise holds the previous pair's state.
            BattleComputer.Instantiate.Initialize();
            BattleComputer.Instantiate.AttachBattleComputerProperty(attacker, defender);
            // Side and back attacks trigger manager-level buffer events. A front attack triggers
            // none.
            damage.direction = BattleComputer.Instantiate.ProcessTargetOrientation(damage, attacker.transform.forward, defender.transform.forward);
            if (damage.direction == DamageDirection.Side)
            {
                manager.OnBufferEvent(BufferTiming.DuringSideAttack);
            }
            else if (damage.direction == DamageDirection.Back)
            {
                manager.OnBufferEvent(BufferTiming.DuringBackAttack);
            }
            // Throwing skills use the dart formula. Every other damage type uses the normal
            // basic-damage formula.
            if (skill.Item.DamageType == DamageType.Throwing)
                damage.basic_damage = BattleComputer.Instantiate.Calculate_Basic_Dart_Damage(true);
            else
                damage.basic_damage = BattleComputer.Instantiate.Calculate_Basic_Damage(true);

            damage.IsCritical = BattleComputer.Instantiate.IsCritical();
            // A non-critical hit keeps a multiplier of 1 so the final damage is unchanged by this
            // term.
            damage.coefficient_of_critical = damage.IsCritical ? BattleComputer.Instantiate.Coefficient_Of_Critical() : 1f;

            // A critical hit skips the hit and dodge rolls entirely, so a critical can never be
            // dodged here. Parry is still rolled for every attack.
            if (!damage.IsCritical)
            {
                damage.IsHit = BattleComputer.Instantiate.IsHit(damage);
                damage.IsDodge = BattleComputer.Instantiate.IsDodge(damage);
                if (damage.IsDodge)
                {
                    manager.OnBufferEvent(BufferTiming.DuringDodge);
                }
            }
            else
            {
                manager.OnBufferEvent(BufferTiming.DuringCritical);
            }

            damage.IsParry = BattleComputer.Instantiate.IsParry(damage);
            if (damage.IsParry)
            {
                manager.OnBufferEvent(BufferTiming.DuringParry);
            }
            damage.IsCounterAttack = BattleComputer.Instantiate.IsCounterAttack(damage);

            damage.element_coefficient = BattleComputer.Instantiate.ProcessElementTable(manager.ElementTable);

            damage.skill_coefficient = BattleComputer.Instantiate.Calculate_Skill_Coefficient(skill);
            // Calculate_Final_Damage writes the result into damage.final_damage, which the log
            // line and the billboards read.
            BattleComputer.Instantiate.Calculate_Final_Damage(damage, skill);

            Logger.Log(attacker.FullName + "的攻擊實際造成傷害 : " + damage.final_damage);
            attacker.AttackCount++;
            defender.DefendCount++;
            attacker.OnBufferEvent(BufferTiming.AfterAttack);
            defender.OnBufferEvent(BufferTiming.AfterDefend);

            return damage;
        }

        /// <summary>
        /// Rolls an integer with Unity's int Random.Range, whose upper bound is exclusive, giving 1
        /// to 99. When force is set or the roll is at most propValue, damageValue is multiplied by
        /// value and true is returned. For example, propValue 30 passes on rolls 1 to 30, and
        /// propValue 99 or more always passes.
        /// </summary>
        protected bool ProbabilityRandom(int propValue, float value, ref float damageValue, bool force = false)
        {
            int random = UnityEngine.Random.Range(1, 100);
            if (force || random <= propValue)
            {
                damageValue = damageValue * value;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Creates a DamageInfo holding one Damage per defender, in list order, and makes it
        /// current in BattleGlobalVariable before any damage is calculated. A null defender list
        /// yields an info with no damages. The local variable shadows the damageInfo field, which
        /// is not assigned here.
        /// </summary>
        protected DamageInfo CreateDamageInfo(WuxiaUnit attacker, List<WuxiaUnit> defenders, SkillData skill)
        {
            DamageInfo damageInfo = new DamageInfo(attacker, skill);
            BattleGlobalVariable.CurrentDamageInfo = damageInfo;
            if (defenders == null)
                return damageInfo;
            foreach (var defender in defenders)
            {
                var damage = CalculateDamage(attacker, defender, skill);
                damageInfo.damages.Add(damage);
            }
            return damageInfo;
        }

        #region 屬性進出效果_淨化施加buffer跟扣buffer點都是這個
        /// <summary>
        /// Plays the buff visual at position and a non-3D sound parented to obj. The position is
        /// set on the loaded prefab before instantiating, so the copy spawns there. The copy is
        /// destroyed after half a second.
        /// </summary>
        protected void BufferEffect(GameObject obj, Vector3 position)
        {
            string file = string.Format(GameConfig.EffectPrefabPathFormat, "Effect_Prefab/0_atk_effect_cn/effect_buff");
            GameObject resourceobj = resource.Load<GameObject>(file);
            resourceobj.transform.position = position;
            GameObject instantiateobj = resourceobj.Instantiate();
            GameObject.Destroy(instantiateobj, 0.5f);
            SoundEventArgs arg = new SoundEventArgs
            {
                Parent = obj,
                SoundPath = "Audio/Sound/Battle/BTSE_Special.wav",
                Delay = 0,
                Is3D = false,
                SoundVolume = 1,
            };

            Game.Event.Send(arg);
        }
        #endregion

        protected void ProcessBlock(Damage damage)
        {

        }

        /// <summary>
        /// Adds each buffer id from the skill's self or target list, chosen by is_self, to unit in
        /// list order.
        /// </summary>
        protected void AddBuffer(WuxiaUnit unit, SkillData skill, bool is_self)
        {
            List<string> list = skill.GetBufferList(is_self);

            if (list.HasData())
            {
                for (int i = 0; i < list.Count; i++)
                {
                    unit.AddBuffer(list[i]);
                }
            }
        }

        #region Effect播放回調
        /// <summary>
        /// Fills the effect's targets from the current damages, replacing any existing Target list.
        /// With OnlySelect set, only the first damage's defender is used.
        /// </summary>
        public virtual void OnEffectPostProcess(EffectEventArgs e)
        {
            if (damageInfo == null)
                return;

            e.Target = new List<GameObject>();
            if (e.OnlySelect)
            {
                var damage = damageInfo.damages[0];
                e.Target.Add(damage.Defender.Actor.gameObject);
            }
            else
            {
                for (int i = 0; i < damageInfo.damages.Count; i++)
                {
                    var damage = damageInfo.damages[i];
                    e.Target.Add(damage.Defender.Actor.gameObject);
                }
            }
        }
        #endregion

        #region 攻擊表演, 命中播放受擊表演
        /// <summary>
        /// Sets one reaction flag on each defender's actor, checked in priority order: dodge, then
        /// parry or invincibility as a block, then a critical on the last hit node as a big hurt,
        /// then a plain hurt. A critical on an earlier node therefore plays a plain hurt.
        /// </summary>
        public void HitTarget(bool isLastNode)
        {
            if (damageInfo == null)
                return;

            for (int i = 0; i < damageInfo.damages.Count; i++)
            {
                var damage = damageInfo.damages[i];
                if (damage.IsDodge)
                {
                    damage.Defender.Actor.Dodge = true;
                }
                else if (damage.IsParry || damage.IsInvincibility)
                {
                    damage.Defender.Actor.Block = true;
                }
                else if (damage.IsCritical && isLastNode)
                {
                    damage.Defender.Actor.BigHurt = true;
                }
                else
                {
                    damage.Defender.Actor.Hurt = true;
                }
            }
        }



        #endregion
        #region 拉/退

        /// <summary>
        /// Applies the skill's push or pull to every defender that neither dodged nor was
        /// invincible.
        /// </summary>
        public void PushOrChatch(BattleCatchEventArgs e)
        {
            if (damageInfo == null)
                return;

            for (int i = 0; i < damageInfo.damages.Count; i++)
            {
                var damage = damageInfo.damages[i];
                // Counterattacks never push or pull.
                if (this is CounterProcessStrategy)
                    continue;

                if (damageInfo.Skill.Item.PushDistance != 0 && !damage.IsDodge && !damage.IsInvincibility)//增加迴避判定
                {
                    PushOrChatch(damage.Attacker, damage.Defender, damageInfo.Skill);
                }
            }
        }

        /// <summary>
        /// 依照攻擊技能設定的屬性做出 拉/退
        /// </summary>
        /// <param name="attacker"></param>
        /// <param name="defender"></param>
        /// <param name="skill"></param>
        public void PushOrChatch(WuxiaUnit attacker, WuxiaUnit defender, SkillData skill)
        {
            // A negative PushDistance pulls the defender to the cell FindCatchCell picks, and
            // nothing happens if that returns null. A positive value pushes the defender by that
            // many cells, for example 2 passes 2 to FindPushCell. Both moves take 0.3 seconds,
            // with the attacker's cell as the cell to face.
            if (skill.Item.PushDistance == 0)
                return;

            if (skill.Item.PushDistance < 0)
            {
                WuxiaCell cell = manager.GridGenerator.FindCatchCell(attacker.Cell, defender.Cell);
                if (cell != null)
                    defender.SkillMove(attacker.Cell, cell, 0.3f);
            }
            else
            {
                WuxiaCell cell = manager.GridGenerator.FindPushCell(attacker.Cell, defender.Cell, skill.Item.PushDistance);
                defender.SkillMove(attacker.Cell, cell, 0.3f);
            }
        }
        #endregion

        #region 背景表演位移
        /// <summary>
        /// Moves the unit that owns e.Mover during an animation event. The target is the defender
        /// whose hex distance to the mover is smallest, and on ties the first in the damage list
        /// wins.
        /// </summary>
        public void SkillMove(BattlMoveEventArgs e)
        {
            if (damageInfo == null)
                return;
            WuxiaUnit cur = null;
            WuxiaUnit mover = e.Mover.GetComponentInParent<WuxiaUnit>();
            float nearestTarget = float.MaxValue;
            for (int i = 0; i < damageInfo.damages.Count; i++)
            {
                var damage = damageInfo.damages[i];
                int distance = HexCoord.Distance(damage.Defender.Cell.Coord, mover.Cell.Coord);
                if (nearestTarget > distance)
                {
                    nearestTarget = distance;
                    cur = damage.Defender;
                }
            }
            WuxiaCell end = null;
            WuxiaCell faceTo = null;
            // Self returns the mover to its OriginCell. TargetFront and TargetBack ask the grid
            // for a cell in front of or behind the chosen target.
            switch (e.Move)
            {
                case BattleMoveEventNode.MoveTo.Self:
                    end = mover.OriginCell;
                    break;
                case BattleMoveEventNode.MoveTo.TargetFront:
                    end = manager.GridGenerator.FindTargetFrontCell(mover.Cell, cur.Cell);
                    break;
                case BattleMoveEventNode.MoveTo.TargetBack:
                    end = manager.GridGenerator.FindTargetBackCell(mover.Cell, cur.Cell);
                    break;
            }
            // FaceTo.Not looks toward OriginCell, End looks toward the destination, and Target
            // looks toward the chosen defender's cell.
            switch (e.Face)
            {
                case BattleMoveEventNode.FaceTo.Not:
                    faceTo = mover.OriginCell;
                    break;
                case BattleMoveEventNode.FaceTo.End:
                    faceTo = end;
                    break;
                case BattleMoveEventNode.FaceTo.Target:
                    faceTo = cur.Cell;
                    break;
            }
            mover.SkillMove(faceTo, end, e.MoveTime);
        }
        #endregion

        #region 反擊傷害(向量內積方式)
        protected DamageDirection GetDirection(WuxiaUnit attacker, Damage damage)
            => GetDirection(attacker, damage.Defender);
        /// <summary>
        /// Uses the angle between the two forward vectors. Facing the same way, up to 60 degrees,
        /// means the attacker is behind, so the result is Back. Up to 120 degrees is Side, and
        /// beyond that is Front. For example, 0 degrees gives Back, 90 gives Side and 180 gives
        /// Front.
        /// </summary>
        protected DamageDirection GetDirection(WuxiaUnit attacker, WuxiaUnit defender)
        {
            float angle = Vector3.Angle(attacker.transform.forward, defender.transform.forward);
            if (angle <= 60)
                return DamageDirection.Back;
            else if (angle <= 120)
                return DamageDirection.Side;
            else
                return DamageDirection.Front;
        }
        #endregion

        protected void OnDefenderFaceTo(WuxiaUnit Attacker, List<WuxiaUnit> Defender)
        {
            foreach (var p in Defender)
            {
                p.FaceTo(Attacker.transform.position);
            }
        }

        /// <summary>
        /// Sends billboards for a damage result. A Weak billboard is sent first whenever
        /// element_coefficient exceeds 1, independent of the other outcomes. Invincibility then
        /// ends the method. Otherwise dodge, miss, parry or critical is shown, checked in that
        /// order.
        /// </summary>
        protected void ProcessBillboard(Damage damage, Vector3 position)
        {
            if (damage.element_coefficient > 1f)
            {
                manager.SendBillborard(new BillborardArg()
                {
                    Pos = position,
                    Numb = damage.final_damage,
                    MessageType = MessageType.Weak
                });
            }

            #region 顯示不同傷害類型的billboard
            if (damage.IsInvincibility)
            {
                manager.SendBillborard(new BillborardArg()
                {
                    MessageType = MessageType.Invincibility,
                    Pos = position,
                    Numb = damage.final_damage
                });
                return;
            }

            if (damage.IsDodge)
            {
                manager.SendBillborard(new BillborardArg()
                {
                    Pos = position,
                    Numb = damage.final_damage,
                    MessageType = MessageType.Dodge
                });
            }
            else if (!damage.IsHit)
            {
                // A miss is shown at the attacker's position, not at the given position.
                manager.SendBillborard(new BillborardArg()
                {
                    Pos = damage.Attacker.transform.position,
                    Numb = damage.final_damage,
                    MessageType = MessageType.Miss
                });
            }
            else
            {
                if (damage.IsParry)
                {
                    manager.SendBillborard(new BillborardArg()
                    {
                        Pos = position,
                        Numb = damage.final_damage,
                        MessageType = MessageType.Parry
                    });
                }
                else if (damage.IsCritical)
                {
                    manager.SendBillborard(new BillborardArg()
                    {
                        Pos = position,
                        Numb = damage.final_damage,
                        MessageType = MessageType.Crit
                    });
                }
            }
            #endregion
        }


        /// <summary>
        /// Runs the nodes of the attacker's event track named by the skill's Effect. Catch and move
        /// nodes always execute, effect nodes execute only when isShowSumon is set, and other node
        /// types are ignored.
        /// </summary>
        protected virtual void ProcessAnimationTrack(DamageInfo damageInfo)
        {
            string name = damageInfo.Skill.Item.Effect;
            WuxiaUnit caster = damageInfo.Attacker;
            AnimatorEventTrack track = damageInfo.Attacker.Actor.GetAnimatorEventTrack(name);

            if (track == null)
                return;

            for (int i = 0; i < track.EventList.Count; i++)
            {
                AnimatorEventNode node = track.EventList[i];
                if (node is BattleCatchEventNode)
                {
                    node.Execute(caster.gameObject);
                }
                if (node is BattleMoveEventNode)
                {
                    node.Execute(caster.gameObject);
                }
                if (node is EffectEventNode)
                {
                    EffectEventNode effect = node as EffectEventNode;
                    if (effect.isShowSumon)
                    {
                        effect.Execute(caster.gameObject);
                    }
                }
            }
        }

        /// <summary>
        /// Starts the skill's animation and returns its length in real-time seconds, or 1 when no
        /// clip is returned, divided by Time.timeScale. For example, a 2-second clip at timeScale 2
        /// returns 1.
        /// </summary>
        protected virtual async Task<float> ProcessAnimation(DamageInfo damageInfo, float attackAnimationLength = 0)
        {
            var name = damageInfo.Skill.Item.Effect;
            var anim = damageInfo.Attacker.Actor.PlayAnimation(name, null);
            await 0;
            return (anim != null ? anim.length : 1) / Time.timeScale;
        }
    }
}
