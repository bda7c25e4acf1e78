/*
 * Works out the result of one attack between an attacker and a defender. Initialize loads named
 * GameFormula entries from game data into a formula table once. AttachBattleComputerProperty
 * copies both units' stats into a variable dictionary that those formulas are evaluated against.
 * The Is* methods roll chances for hit, dodge, parry, critical and counter. The Process* and
 * Calculate_* methods fill coefficients on a Damage object, which Calculate_Final_Damage then
 * multiplies together. Every method reads the shared attacker and defender fields, so
 * AttachBattleComputerProperty must run before any calculation.
 */
using UnityEngine;
using System;
using Fenratro;
using Fenratro.Data;
using Fenratro.Utility;
using Fenratro.Hexagon;
using DG.Tweening;
using Fenratro.UI;
using Fenratro.FSM;

namespace Fenratro.Battle
{
    public class BattleComputer
    {
        /// <summary>
        /// Set only by AttachBattleComputerProperty and null until then, so most calculation
        /// methods throw NullReferenceException if called before a pair is attached.
        /// </summary>
        protected WuxiaUnit attacker;
        protected WuxiaUnit defender;

        #region 系數常數
        /// <summary>
        /// Every rate here is a percentage from 0 to 100; max_rate is also the divisor that turns
        /// stat values into coefficients in ChangeValueToCoefficient.
        /// </summary>
        private const float min_rate = 0.0f; //最小機率
        private const float max_rate = 100.0f; //最大機率

        /// <summary>
        /// Base hex distances, to which a unit's Pursuit_Range or Counter_Range stat is added
        /// before range checks.
        /// </summary>
        private const int BasePursuitRange = 1;
        private const int BaseCounterRange = 2;
        #endregion

        #region 單例實現
        /// <summary>
        /// Created eagerly and shared by every caller through Instantiate, so the attached
        /// attacker, defender and property dictionary belong to whichever pair attached last.
        /// </summary>
        private static readonly BattleComputer singleton = new BattleComputer();
        public static BattleComputer Instantiate { get { return singleton; } }
        #endregion

        #region 各類戰鬥公式
        /// <summary>
        /// Formula table keyed by string names; each key must have been added in Initialize before
        /// it is read.
        /// </summary>
        protected BattleComputerFormula BattleComputerFormula = new BattleComputerFormula();
        /// <summary>
        /// Variable dictionary (stat name to int) passed to Evaluate; rebuilt for each
        /// attacker/defender pair.
        /// </summary>
        protected BattleFormulaProperty BattleComputerProperty = new BattleFormulaProperty();

        /// <summary>
        /// These properties evaluate their formula again on every read, with no variables passed,
        /// so these formulas must not depend on unit stats.
        /// </summary>
        private float damage_coefficient_of_backstab => BattleComputerFormula["damage_coefficient_of_backstab"].Evaluate(); //傷害係數 : 背後傷害的基礎係數
        private float damage_coefficient_of_side_attack => BattleComputerFormula["damage_coefficient_of_side_attack"].Evaluate(); //傷害係數 : 側邊傷害的基礎係數

        private float rate_of_dodge_for_backstab => BattleComputerFormula["rate_of_dodge_for_backstab"].Evaluate(); //戰鬥機率 : 背後閃避率
        private float rate_of_dodge_for_side_attack => BattleComputerFormula["rate_of_dodge_for_side_attack"].Evaluate(); //戰鬥機率 : 側邊閃避率

        private float rate_of_parry_for_backstab => BattleComputerFormula["rate_of_parry_for_backstab"].Evaluate(); //戰鬥機率 : 背後招架率
        private float rate_of_parry_for_side_attack => BattleComputerFormula["rate_of_parry_for_side_attack"].Evaluate(); //戰鬥機率 : 側邊招架率

        private float rate_of_counter_for_dodge => BattleComputerFormula["rate_of_counter_for_dodge"].Evaluate(); //反擊機率 : 閃避反擊率
        private float rate_of_counter_for_parry => BattleComputerFormula["rate_of_counter_for_parry"].Evaluate(); //反擊機率 : 招架反擊率
        #endregion

        //防止初始化多次初始化
        private bool isFormulaInitialize = false;

        /// <summary>
        /// Loads the formula table only on the first call because of isFormulaInitialize, while
        /// every call clears the per-battle variables.
        /// </summary>
        public void Initialize()
        {
            if (!isFormulaInitialize)
            {
                // Clears the table before the Adds so the table holds exactly the keys listed
                // below.
                BattleComputerFormula.Clear();

                //公式表格 : 傷害公式、傷害補正公式、加傷減傷公式
                GameFormula basic_damage = Game.Data.Get<GameFormula>("basic_damage");
                BattleComputerFormula.Add("basic_damage", basic_damage);
                GameFormula random_damage_coefficient = Game.Data.Get<GameFormula>("random_damage_coefficient");
                BattleComputerFormula.Add("random_damage_coefficient", random_damage_coefficient);
                GameFormula mp_buff_for_defense = Game.Data.Get<GameFormula>("mp_buff_for_defense");
                BattleComputerFormula.Add("mp_buff_for_defense", mp_buff_for_defense);
                GameFormula mp_buff_for_attack = Game.Data.Get<GameFormula>("mp_buff_for_attack");
                BattleComputerFormula.Add("mp_buff_for_attack", mp_buff_for_attack);

                //方位傷害公式 : 背後傷害公式、側邊傷害公式
                GameFormula damage_coefficient_of_backstab = Game.Data.Get<GameFormula>("damage_coefficient_of_backstab");
                BattleComputerFormula.Add("damage_coefficient_of_backstab", damage_coefficient_of_backstab);
                GameFormula damage_coefficient_of_side_attack = Game.Data.Get<GameFormula>("damage_coefficient_of_side_attack");
                BattleComputerFormula.Add("damage_coefficient_of_side_attack", damage_coefficient_of_side_attack);

                //暴擊公式 : 暴擊傷害公式
                GameFormula critical_rate = Game.Data.Get<GameFormula>("critical_rate");
                BattleComputerFormula.Add("critical_rate", critical_rate);
                GameFormula damage_coefficient_of_critical = Game.Data.Get<GameFormula>("damage_coefficient_of_critical");
                BattleComputerFormula.Add("damage_coefficient_of_critical", damage_coefficient_of_critical);

                //閃避率公式 : 背後閃躲率公式、偏向閃躲率公式
                GameFormula dodge_rate = Game.Data.Get<GameFormula>("dodge_rate");
                BattleComputerFormula.Add("dodge_rate", dodge_rate);
                GameFormula rate_of_dodge_for_backstab = Game.Data.Get<GameFormula>("rate_of_dodge_for_backstab");
                BattleComputerFormula.Add("rate_of_dodge_for_backstab", rate_of_dodge_for_backstab);
                GameFormula rate_of_dodge_for_side_attack = Game.Data.Get<GameFormula>("rate_of_dodge_for_side_attack");
                BattleComputerFormula.Add("rate_of_dodge_for_side_attack", rate_of_dodge_for_side_attack);

                //招架率公式 : 背後招架率公式、偏向招架率公式
                GameFormula parry_rate = Game.Data.Get<GameFormula>("parry_rate");
                BattleComputerFormula.Add("parry_rate", parry_rate);
                GameFormula rate_of_parry_for_backstab = Game.Data.Get<GameFormula>("rate_of_parry_for_backstab");
                BattleComputerFormula.Add("rate_of_parry_for_backstab", rate_of_parry_for_backstab);
                GameFormula rate_of_parry_for_side_attack = Game.Data.Get<GameFormula>("rate_of_parry_for_side_attack");
                BattleComputerFormula.Add("rate_of_parry_for_side_attack", rate_of_parry_for_side_attack);

                //反擊率公式 : 反擊率公式、閃躲反擊率公式、招架反擊率公式
                GameFormula counter_rate = Game.Data.Get<GameFormula>("counter_rate");
                BattleComputerFormula.Add("counter_rate", counter_rate);
                GameFormula rate_of_counter_for_dodge = Game.Data.Get<GameFormula>("rate_of_counter_for_dodge");
                BattleComputerFormula.Add("rate_of_counter_for_dodge", rate_of_counter_for_dodge);
                GameFormula rate_of_counter_for_parry = Game.Data.Get<GameFormula>("rate_of_counter_for_parry");
                BattleComputerFormula.Add("rate_of_counter_for_parry", rate_of_counter_for_parry);

                //其它傷害公式 : 五行公式、反擊傷害公式
                GameFormula damage_coefficient_of_wuxing = Game.Data.Get<GameFormula>("damage_coefficient_of_wuxing");
                BattleComputerFormula.Add("damage_coefficient_of_wuxing", damage_coefficient_of_wuxing);
                GameFormula damage_coefficient_of_counter = Game.Data.Get<GameFormula>("damage_coefficient_of_counter");
                BattleComputerFormula.Add("damage_coefficient_of_counter", damage_coefficient_of_counter);

                GameFormula basic_heal = Game.Data.Get<GameFormula>("basic_heal");
                BattleComputerFormula.Add("basic_heal", basic_heal);

                GameFormula basic_dart_damage = Game.Data.Get<GameFormula>("basic_dart_damage");
                BattleComputerFormula.Add("basic_dart_damage", basic_dart_damage);
                isFormulaInitialize = true;
            }
            
            // Runs on every call, even after the formulas are loaded, so no stats from a previous
            // pair are left behind.
            BattleComputerProperty.Clear();
        }

        /// <summary>
        /// Overwrites or adds one formula variable; AttachBattleComputerProperty(attacker,
        /// defender) clears the dictionary, so call this after it.
        /// </summary>
        public void AttachBattleComputerProperty(string _key, int _value)
        {
            BattleComputerProperty[_key] = _value;
        }

        /// <summary>
        /// Clears the dictionary first, then stores the pair and writes prefixed stat keys for both
        /// units.
        /// </summary>
        public void AttachBattleComputerProperty(WuxiaUnit _attacker, WuxiaUnit _defender)
        {
            BattleComputerProperty.Clear();

            attacker = _attacker;
            defender = _defender;

            //添加戰鬥公式常數 : 攻守雙方的修養數值
            foreach (NurturanceProperty nurturance in Enum.GetValues(typeof(NurturanceProperty)))
            {
                // Keys come from the lowercased enum member name; for example, a member Agility
                // yields "attacker_agility" and "defender_agility".
                string key1 = String.Format("attacker_{0}", nurturance.ToString().ToLower());
                int value1 = _attacker[nurturance];
                string key2 = String.Format("defender_{0}", nurturance.ToString().ToLower());
                int value2 = _defender[nurturance];
                BattleComputerProperty[key1] = value1;
                BattleComputerProperty[key2] = value2;
                // Also stores the attacker's value under the bare name, so formulas can refer to
                // either form.
                BattleComputerProperty[nurturance.ToString().ToLower()] = value1;
            }

            //添加戰鬥公式常數 : 攻守雙方的其它屬性數值
            foreach (BattleProperty property in Enum.GetValues(typeof(BattleProperty)))
            {
                string key1 = String.Format("attacker_{0}", property.ToString().ToLower());
                int value1 = _attacker[property];
                string key2 = String.Format("defender_{0}", property.ToString().ToLower());
                int value2 = _defender[property];
                BattleComputerProperty[key1] = value1;
                BattleComputerProperty[key2] = value2;
                // Enum.GetValues lists members in ascending underlying value, so Element is the
                // last member copied and members after it are left out.
                if (property == BattleProperty.Element) break;
            }

            //添加戰鬥公式常數 : 防守方的最大體力
            BattleComputerProperty["defender_max_hp"] = defender.MaxHP;
        }

        #region 傷害計算
        /// <summary>
        /// 計算傷害方位
        /// </summary>
        public DamageDirection ProcessTargetOrientation(Damage damage, Vector3 attackerForward, Vector3 defenderForward)
        {
            // Vector3.Angle is unsigned, from 0 to 180. Both units facing the same way (a small
            // angle) means the attacker is at the defender's back. For example, 30 degrees gives
            // Back, 70 gives Side, and 100 or more gives Front.
            float angle = Vector3.Angle(defenderForward, attackerForward);
            if (angle <= 45)
            {
                // Stat values are percentages, so Back_Attack_Damage_Add 20 adds 0.2 to the base
                // back coefficient, and the defender's Back_Defend_Damage_Sub subtracts in the
                // same way.
                float add = ChangeValueToCoefficient(attacker[BattleProperty.Back_Attack_Damage_Add]);
                float sub = ChangeValueToCoefficient(defender[BattleProperty.Back_Defend_Damage_Sub]);
                damage.dir_coefficient = damage_coefficient_of_backstab + add - sub;
                Logger.Log(String.Format("面向 : Back 角度 : {0}", angle), Logger.LogLevel.MESSAGE, Color.red);
                return DamageDirection.Back;
            }
            else if (angle > 45 && angle < 100)
            {
                // Same adjustment as the back case, but with the side formula and the side stats.
                float add = ChangeValueToCoefficient(attacker[BattleProperty.Side_Attack_Damage_Add]);
                float sub = ChangeValueToCoefficient(defender[BattleProperty.Side_Defend_Damage_Sub]);
                damage.dir_coefficient = damage_coefficient_of_side_attack + add - sub;
                Logger.Log(String.Format("面向 : Side 角度 : {0}", angle), Logger.LogLevel.MESSAGE, Color.red);
                return DamageDirection.Side;
            }
            else
            {
                // A front attack uses a neutral multiplier, and no direction stats apply.
                damage.dir_coefficient = 1;
                Logger.Log(String.Format("面向 : Front 角度 : {0}", angle), Logger.LogLevel.MESSAGE, Color.red);
                return DamageDirection.Front;
            }
        }

        /// <summary>
        /// 五行系數公式
        /// </summary>		
        /// <param name="ElementTable">角色屬性表格</param>
        public float ProcessElementTable(EnumArray<Element, (Element, Element)> ElementTable)
        {
            // Stays 1 unless the defender's element is the one the attacker's element is strong
            // against.
            float value = 1;

            (Element strongElement, Element weakElement) = ElementTable[attacker.Element];
            // The table maps the attacker's element to a (strong, weak) pair, and only the strong
            // element is compared, as an int, against defender.Element.
            if ((int)strongElement == defender.Element)
            {
                // For example, a wuxing formula of 1.5, Attack_Weak_Add 20 and Defend_Weak_Sub 10
                // give 1.5 × 1.2 × 0.9 = 1.62.
                value = BattleComputerFormula["damage_coefficient_of_wuxing"].Evaluate(BattleComputerProperty.GetDictionary());
                float strongBuff = 1 + ChangeValueToCoefficient(attacker[BattleProperty.Attack_Weak_Add]);
                float weakSub = 1 - ChangeValueToCoefficient(defender[BattleProperty.Defend_Weak_Sub]);
                float result = value * strongBuff * weakSub;
                return result;
            }
            else
            {
                return value;
            }
        }

        /// <summary>
        /// Multiplies the base damage formula by the attacker and defender MP formulas and by a
        /// random spread, then truncates to an int before returning it as a float.
        /// </summary>
        public float Calculate_Basic_Damage(bool _is_random = true)
        {
            float damage = 1;
            float mp_buff_for_attack = 1;
            float mp_buff_for_defense = 1;
            float random_damage_coefficient = 1;

            //[戰鬥常數 : attacker_combat]
            //[戰鬥常數 : attacker_armed]
            //[戰鬥常數 : defender_defense]
            damage = BattleComputerFormula["basic_damage"].Evaluate(BattleComputerProperty.GetDictionary());

            //[戰鬥常數 : attacker_max_mp]
            //[戰鬥常數 : attacker_cur_mp]
            mp_buff_for_attack = BattleComputerFormula["mp_buff_for_attack"].Evaluate(BattleComputerProperty.GetDictionary());

            //[戰鬥常數 : defender_max_mp]
            //[戰鬥常數 : defender_cur_mp]
            mp_buff_for_defense = BattleComputerFormula["mp_buff_for_defense"].Evaluate(BattleComputerProperty.GetDictionary());

            // Random.Range with floats includes both ends, so the spread lies between 0.95 and
            // 1.05. For example, 100 × 1.5 × 0.5 × 1.03 = 77.25, which is returned as 77.
            if (_is_random) random_damage_coefficient = UnityEngine.Random.Range(0.95f, 1.05f);
            else random_damage_coefficient = 1.00f;

            //攻擊基本力 * 加攻buff * 減攻buff * random(玩家傷害浮動值)
            return (int)(damage * mp_buff_for_attack * mp_buff_for_defense * random_damage_coefficient);
        }

        /// <summary>
        /// Same pipeline as Calculate_Basic_Damage, but the base value comes from the
        /// basic_dart_damage formula.
        /// </summary>
        public float Calculate_Basic_Dart_Damage(bool _is_random = true)
        {
            float damage = 1;
            float mp_buff_for_attack = 1;
            float mp_buff_for_defense = 1;
            float random_damage_coefficient = 1;

            //[戰鬥常數 : attacker_barrageskill]
            //[戰鬥常數 : defender_headskill]
            damage = BattleComputerFormula["basic_dart_damage"].Evaluate(BattleComputerProperty.GetDictionary());

            //[戰鬥常數 : attacker_max_mp]
            //[戰鬥常數 : attacker_cur_mp]
            mp_buff_for_attack = BattleComputerFormula["mp_buff_for_attack"].Evaluate(BattleComputerProperty.GetDictionary());

            //[戰鬥常數 : defender_max_mp]
            //[戰鬥常數 : defender_cur_mp]
            mp_buff_for_defense = BattleComputerFormula["mp_buff_for_defense"].Evaluate(BattleComputerProperty.GetDictionary());

            // Passing false removes the spread, so repeated calls with the same variables give the
            // same number.
            if (_is_random) random_damage_coefficient = UnityEngine.Random.Range(0.95f, 1.05f);
            else random_damage_coefficient = 1.00f;

            //攻擊基本力 * 加攻buff * 減攻buff * random(玩家傷害浮動值)
            return (int)(damage * mp_buff_for_attack * mp_buff_for_defense * random_damage_coefficient);
        }

        /// <summary>
        /// 增傷減傷計算
        /// </summary>
        protected float Calculate_Add_And_Sub()
        {
            // Each Add stat raises its factor by its value divided by 100, and each Sub stat
            // lowers it, reaching zero at 100. For example, attack add 10 with defend sub 20 gives
            // 1.1 × 0.8 = 0.88.
            float attacker_damage_add = 1 + ChangeValueToCoefficient(attacker[BattleProperty.Attack_Damage_Add]);
            float attacker_damage_sub = 1 - ChangeValueToCoefficient(attacker[BattleProperty.Attack_Damage_Sub]);
            float defender_damage_add = 1 + ChangeValueToCoefficient(defender[BattleProperty.Defend_Damage_Add]);
            float defender_damage_sub = 1 - ChangeValueToCoefficient(defender[BattleProperty.Defend_Damage_Sub]);
            float value = attacker_damage_add * defender_damage_add * attacker_damage_sub * defender_damage_sub;
            return value;
        }

        /// <summary>
        /// 爆擊判定與爆擊機率計算
        /// </summary>		
        public bool IsCritical()
        {
            // Computes the percentage, rolls against it, and logs both the rate and the roll.
            float value = Calculate_Critical_Rate();
            int probability = 0;
            bool IsFunctionWork = ProbabilityRandom(value, ref probability);
            LogProbabilityRandom("爆擊", value, probability, IsFunctionWork);
            return IsFunctionWork;
        }

        /// <summary>
        /// 爆擊機率計算
        /// </summary>
        public float Calculate_Critical_Rate()
        {
            // Formula value plus the attacker's Critical_Rate stat, clamped to 0 to 100.
            float value = 0;

            //[戰鬥常數 : attacker_agility]
            value = BattleComputerFormula["critical_rate"].Evaluate(BattleComputerProperty.GetDictionary());

            //該系數與技能及Buff相關
            value += attacker[BattleProperty.Critical_Rate];

            value = Mathf.Clamp(value, min_rate, max_rate);

            // The state overrides are applied after the clamp. Force_Critical is checked last, so
            // it wins when both states are set.
            if (attacker[BattleRestrictedState.No_Critical] >= 1) value = 0; //無法會心
            if (attacker[BattleLiberatedState.Force_Critical] >= 1) value = max_rate; //強制會心

            return value;
        }

        /// <summary>
        /// 爆擊倍率計算
        /// </summary>
        public float Coefficient_Of_Critical()
        {
            // The Critical_Damage_Add bonus is added, not multiplied. For example, a formula of
            // 1.5 with a stat of 30 gives 1.8.
            float value = 1;
            float add = ChangeValueToCoefficient(attacker[BattleProperty.Critical_Damage_Add]);

            //[戰鬥常數 : attacker_agility]
            value = BattleComputerFormula["damage_coefficient_of_critical"].Evaluate(BattleComputerProperty.GetDictionary());

            LogCoefficient("爆擊增傷", value + add);
            
            //該系數與技能及Buff相關
            return value + add;
        }

        /// <summary>
        /// 閃避判定與閃避機率計算
        /// </summary>		
        public bool IsDodge(Damage info)
        {
            // info.direction must already be set, because the dodge rate depends on it.
            float value = Calculate_Dodge_Rate(info);
            int probability = 0;
            bool IsFunctionWork = ProbabilityRandom(value, ref probability);
            LogProbabilityRandom("閃避率 : ", value, probability, IsFunctionWork);
            return IsFunctionWork;
        }

        /// <summary>
        /// 閃避機率計算
        /// </summary>
        protected float Calculate_Dodge_Rate(Damage info)
        {
            float value = 0;

            // Force_Hit or No_Dodge ends the method with 0 before Force_Dodge is looked at, so
            // these states beat Force_Dodge.
            if (attacker[BattleLiberatedState.Force_Hit] >= 1 || defender[BattleRestrictedState.No_Dodge] >= 1)
            {
                value = 0;
                return value;
            }

            //[戰鬥常數 : defender_agility]
            value = BattleComputerFormula["dodge_rate"].Evaluate(BattleComputerProperty.GetDictionary());

            //該系數與技能及Buff相關
            value += defender[BattleProperty.Dodge_Rate];
            // Clamped before the direction factor and again after it. For example, a rate of 40
            // with a back factor evaluating to 0.5 becomes 20.
            value = Mathf.Clamp(value, min_rate, max_rate);

            //背後與側面機率設定
            switch (info.direction)
            {
                case DamageDirection.Back:
                    value *= rate_of_dodge_for_backstab;
                    break;
                case DamageDirection.Side:
                    value *= rate_of_dodge_for_side_attack;
                    break;
                default:
                    break;
            }
            
            // Force_Dodge replaces any computed rate with 100.
            if (defender[BattleLiberatedState.Force_Dodge] >= 1)
            {
                value = max_rate;
                return value;
            }

            value = Mathf.Clamp(value, min_rate, max_rate);
            return value;
        }        

        /// <summary>
        /// 命中判定與命中機率計算
        /// </summary>		
        public bool IsHit(Damage info)
        {
            float value = Calculate_Hit_Rate(info);
            int probability = 0;
            bool IsFunctionWork = ProbabilityRandom(value, ref probability);
            LogProbabilityRandom("命中", value, probability, IsFunctionWork);
            return IsFunctionWork;
        }

        /// <summary>
        /// 命中機率計算
        /// </summary>
        public float Calculate_Hit_Rate(Damage info)
        {
            // Uses only the attacker's Hit and Hit_Rate stats, with no formula and no direction
            // factor, clamped to 0 to 100.
            int value = attacker[BattleProperty.Hit];

            //該系數與技能及Buff相關
            value += attacker[BattleProperty.Hit_Rate];
            float final = value;
            final = Mathf.Clamp(final, min_rate, max_rate);
            return final;
        }

        /// <summary>
        /// 招架判定與招架機率計算
        /// </summary>		
        public bool IsParry(Damage info)
        {
            float value = Calculate_Parry_Rate(info);
            int probability = 0;
            bool IsFunctionWork = ProbabilityRandom(value, ref probability);
            LogProbabilityRandom("招架", value, probability, IsFunctionWork);
            return IsFunctionWork;
        }

        /// <summary>
        /// 招架機率計算
        /// </summary>
        protected float Calculate_Parry_Rate(Damage info)
        {
            // The bonus stat is read from info.Defender, while the No_Parry and Force_Parry states
            // are read from the attached defender field.
            float value = 0;

            //[戰鬥常數 : defender_power]
            value = BattleComputerFormula["parry_rate"].Evaluate(BattleComputerProperty.GetDictionary());

            //該系數與技能及Buff相關
            value += info.Defender[BattleProperty.Parry_Rate];
            // Clamped only before the direction factor; there is no second clamp after it.
            value = Mathf.Clamp(value, min_rate, max_rate);

            //背後與側面機率設定
            switch (info.direction)
            {
                case DamageDirection.Back:
                    value *= rate_of_parry_for_backstab;
                    break;
                case DamageDirection.Side:
                    value *= rate_of_parry_for_side_attack;
                    break;
                default:
                    break;
            }

            if (defender[BattleRestrictedState.No_Parry] >= 1) value = 0;
            // Force_Parry is checked after No_Parry, so it wins when both are set.
            if (defender[BattleLiberatedState.Force_Parry] >= 1) value = max_rate;

            return value;
        }

        /// <summary>
        /// 支援追擊
        /// </summary>	
        public bool IsPursuitAttack(int rate, WuxiaUnit initiator, WuxiaUnit target)
        {
            // Out of range returns false without rolling. For example, Pursuit_Range 1 gives a
            // range of 2, so a target 3 hexes away is never pursued.
            int pursuitRange = BasePursuitRange + initiator[BattleProperty.Pursuit_Range];
            // rate is the caller's own percentage, used directly with no formula or clamp.
            if (HexCoord.Distance(initiator.Coord, target.Coord) > pursuitRange) return false;
            int probability = 0;
            bool IsFunctionWork = ProbabilityRandom(rate, ref probability);
            LogProbabilityRandom("支援追擊", rate, probability, IsFunctionWork);
            return IsFunctionWork;
        }

        /// <summary>
        /// 援護反擊
        /// </summary>
        public bool IsSupportCounter(int rate, WuxiaUnit initiator, WuxiaUnit target)
        {
            // Same as pursuit, but with the counter base range of 2 plus the initiator's
            // Counter_Range stat.
            int counterRange = BaseCounterRange + initiator[BattleProperty.Counter_Range];
            if (HexCoord.Distance(initiator.Coord, target.Coord) > counterRange) return false;
            int probability = 0;
            bool IsFunctionWork = ProbabilityRandom(rate, ref probability);
            LogProbabilityRandom("援護反擊", rate, probability, IsFunctionWork);
            return IsFunctionWork;
        }

        /// <summary>
        /// 反擊判定與反擊機率計算
        /// </summary>		
        public bool IsCounterAttack(Damage info)
        {
            // The range is measured from the defender back to the attacker, using the defender's
            // Counter_Range.
            int counterRange = BaseCounterRange + info.Defender[BattleProperty.Counter_Range];
            if (HexCoord.Distance(info.Defender.Coord, info.Attacker.Coord) > counterRange) return false;
            float value = Calculate_Counter_Rate(info);
            int probability = 0;
            bool IsFunctionWork = ProbabilityRandom(value, ref probability);
            LogProbabilityRandom("反擊", value, probability, IsFunctionWork);

            if (IsFunctionWork)
            {
                // On success, records the counter damage multiplier; for example,
                // Defend_Counter_Add 25 gives 1.25.
                info.damage_add_of_counter = 1 + ChangeValueToCoefficient(defender[BattleProperty.Defend_Counter_Add]);
            }

            return IsFunctionWork;
        }

        /// <summary>
        /// 反擊機率計算
        /// </summary>
        protected float Calculate_Counter_Rate(Damage info)
        {
            float value = 0;

            //[戰鬥常數 : defender_agility]
            value = BattleComputerFormula["counter_rate"].Evaluate(BattleComputerProperty.GetDictionary());

            //該系數與技能及Buff相關
            value += info.Defender[BattleProperty.Counter_Rate];
            // The dodge or parry bonus is added after this clamp, so the result can exceed 100.
            // For example, a base of 30 plus a dodge coefficient of 0.2 gives 50.
            value = Mathf.Clamp(value, min_rate, max_rate);

            //閃躲反擊設定
            if (info.IsDodge) value += rate_of_counter_for_dodge * max_rate;

            //招架反擊設定
            else if (info.IsParry) value += rate_of_counter_for_parry * max_rate;

            if (info.Defender[BattleRestrictedState.No_Counter] >= 1) value = 0;
            // Force_Counter is checked last, so it overrides No_Counter.
            if (info.Defender[BattleLiberatedState.Force_Counter] >= 1) value = max_rate;

            return value;
        }

        /// <summary>
        /// 技能波動值
        /// </summary>
        public float Calculate_Skill_Coefficient(SkillData skill)
        {
            // The skill evaluates its own coefficient against the current variables, so this must
            // run after attach.
            return skill.GetCoefficient(BattleComputerProperty.GetDictionary());
        }


        /// <summary>
        /// 前置治療計算
        /// </summary>		
        public void Calculate_Heal_Point(Damage info, SkillData skill)
        {
            // Non-damage skill types clear the dodge, parry and counter flags. Buff also clears
            // critical, while Heal and MpRecover mark the hit as a heal.
            if (skill.Item.DamageType == DamageType.Buff || skill.Item.DamageType == DamageType.Heal || skill.Item.DamageType == DamageType.MpRecover)
            {
                info.IsDodge = info.IsParry = info.IsCounterAttack = false;
                if (skill.Item.DamageType == DamageType.Buff) info.IsCritical = false;
                if (skill.Item.DamageType == DamageType.Heal || skill.Item.DamageType == DamageType.MpRecover) info.IsHeal = true;
            }

            if (skill.Item.Algorithm == Algorithm.Addition)
            {
                // The Addition algorithm takes the skill coefficient itself as the amount,
                // truncated; other algorithms leave final_damage unchanged.
                info.final_damage = (int)info.skill_coefficient;
                Logger.Log(String.Format("final_damage : {0} = skill_coefficient({1})", info.final_damage, info.skill_coefficient), Logger.LogLevel.MESSAGE);
            }
            // A negative value becomes 1, while 0 stays 0.
            if (info.final_damage < 0) info.final_damage = 1;

            return;
        }

        /// <summary>
        /// 最終傷害計算
        /// </summary>		
        public void Calculate_Final_Damage(Damage info, SkillData skill)
        {
            // Expects info's basic_damage, dir_coefficient, coefficient_of_critical and
            // element_coefficient to be filled in already, and writes final_damage along with
            // related fields.
            float damage, add_and_sub, result;

            if (skill.Item.DamageType == DamageType.Buff || skill.Item.DamageType == DamageType.Heal || skill.Item.DamageType == DamageType.MpRecover)
            {
                info.IsDodge = info.IsParry = info.IsCounterAttack = false;
                if (skill.Item.DamageType == DamageType.Buff) info.IsCritical = false;
                if (skill.Item.DamageType == DamageType.Heal || skill.Item.DamageType == DamageType.MpRecover) info.IsHeal = true;
            }

            // A dodge returns 0 at once, skipping every later step, including One_Shot,
            // invincibility and recovery.
            if (info.IsDodge)
            {
                info.final_damage = 0;
                Logger.Log(String.Format("IsDodge : {0} final_damage : {1}", info.IsDodge, info.final_damage), Logger.LogLevel.MESSAGE);
                return;
            }

            damage = info.basic_damage;
            // A parry cuts the damage to a third, then applies Parry_Damage_Sub, and also resets
            // the critical multiplier to 1 on info. For example, 90 becomes 30, and with
            // Parry_Damage_Sub 20 it becomes 24.
            if (info.IsParry)
            {
                damage /= 3;
                float parry_sub = 1 - ChangeValueToCoefficient(defender[BattleProperty.Parry_Damage_Sub]);
                damage *= parry_sub;
                info.coefficient_of_critical = 1;
            }
            add_and_sub = Calculate_Add_And_Sub();
            result = damage * info.dir_coefficient * info.coefficient_of_critical * info.element_coefficient * add_and_sub;

            Logger.Log(String.Format("damage : {0} = basic_damage({1}) *  ", result, damage)
            + String.Format("dir_coefficient({0}) * ", info.dir_coefficient)
            + String.Format("coefficient_of_critical({0}) * ", info.coefficient_of_critical)
            + String.Format("element_coefficient({0}) * ", info.element_coefficient)
            + String.Format("增商減商係數({0}) * ", add_and_sub), Logger.LogLevel.MESSAGE);

            // Addition adds the skill coefficient, and any other algorithm multiplies by it. For
            // example, 24 × 1.5 = 36.
            if (skill.Item.Algorithm == Algorithm.Addition)
            {
                info.final_damage = (int)(result + info.skill_coefficient);
                Logger.Log(String.Format("final_damage : {0} = damage({1}) + skill_coefficient({2})", info.final_damage, result, info.skill_coefficient), Logger.LogLevel.MESSAGE);
            }
            else
            {
                info.final_damage = (int)(result * info.skill_coefficient);
                Logger.Log(String.Format("final_damage : {0} = damage({1}) * skill_coefficient({2})", info.final_damage, result, info.skill_coefficient), Logger.LogLevel.MESSAGE);
            }

            // The bonus applies only while the attacker's HP and MP are strictly above the
            // thresholds. For example, MaxHP 1000 with Skill_HP_Expend 10 gives 100; RequestAP 20
            // with Skill_MP_Expend 50 gives 20 + 10 = 30; then final damage 200 with
            // HPMP_Damage_Add 15 adds 30, giving 230.
            if (info.Attacker[BattleProperty.Skill_HP_Expend] > 0 || info.Attacker[BattleProperty.Skill_MP_Expend] > 0)
            {
                int tar_hp = Mathf.CeilToInt(info.Attacker.MaxHP * ChangeValueToCoefficient(info.Attacker[BattleProperty.Skill_HP_Expend]));
                int tar_mp = skill.Item.RequestAP + Mathf.CeilToInt(skill.Item.RequestAP * ChangeValueToCoefficient(info.Attacker[BattleProperty.Skill_MP_Expend]));

                if (info.Attacker.HP > tar_hp && info.Attacker.MP > tar_mp)
                {
                    float change_value = ChangeValueToCoefficient(info.Attacker[BattleProperty.HPMP_Damage_Add]);
                    int _HPMP_damage_add = Mathf.CeilToInt((info.final_damage * change_value));
                    info.final_damage += _HPMP_damage_add;
                    Logger.Log(String.Format("final_damage : {0} = damage({1}) + hpmp_damage_add({2})", info.final_damage, info.final_damage, _HPMP_damage_add), Logger.LogLevel.MESSAGE);
                }
            }

            // Moves part of the HP damage onto MP only when the defender has at least the MP cost.
            // For example, final damage 200 with an HP ratio of 30 drops by 60 to 140; Max_MP 500
            // with an MP ratio of 10 sets mp_damage to 50.
            if (info.Defender[BattleProperty.HP_Change_MP_OF_HP_Ratio] > 0)
            {
                float HP_Change_MP_of_HP_Ratio_change_value = ChangeValueToCoefficient(info.Defender[BattleProperty.HP_Change_MP_OF_HP_Ratio]);
                int HP_Change_MP_of_HP_Ratio = (int)(info.final_damage * HP_Change_MP_of_HP_Ratio_change_value);
                float HP_Change_MP_of_MP_Ratio_change_value = ChangeValueToCoefficient(info.Defender[BattleProperty.HP_Change_MP_OF_MP_Ratio]);
                int HP_Change_MP_of_MP_Ratio = (int)(info.Defender[BattleProperty.Max_MP] * HP_Change_MP_of_MP_Ratio_change_value);
                if (info.Defender[BattleProperty.MP] >= HP_Change_MP_of_MP_Ratio)
                {
                    info.final_damage -= HP_Change_MP_of_HP_Ratio;
                    info.mp_damage = HP_Change_MP_of_MP_Ratio;
                }
            }

            // A miss still deals damage, truncated to 70 percent: 140 becomes 98.
            if (info.IsHit == false)
            {
                //進入減傷狀態
                info.final_damage = (int)(info.final_damage * 0.7f);
            }

            // A negative value becomes 1, while 0 is kept.
            if (info.final_damage < 0) info.final_damage = 1;

            // One_Shot replaces everything computed above with the defender's current HP.
            if (attacker[BattleLiberatedState.One_Shot] >= 1)
            {
                info.final_damage = defender.HP;
            }

            // Only sets the flag; final_damage is kept as it is.
            if (defender[BattleLiberatedState.Invincibility] >= 1)
            {
                info.IsInvincibility = true;
            }

            // The shared record adds up recovery and reflected damage computed from the final
            // value, and is skipped when it is null. For example, final damage 150 with
            // Damage_HP_Recover 20 adds 30.
            if (BattleGlobalVariable.CurrentDamageInfo != null)
            {
                if (attacker[BattleProperty.Damage_HP_Recover] > 0)
                {
                    BattleGlobalVariable.CurrentDamageInfo.DamageHPRecover += Calculate_Percentage_Damage(info.final_damage, attacker[BattleProperty.Damage_HP_Recover]);
                }

                if (attacker[BattleProperty.Damage_MP_Recover] > 0)
                {
                    int value = Calculate_Percentage_Damage(info.final_damage, attacker[BattleProperty.Damage_MP_Recover]);
                    info.mp_recover_damage = value;
                    BattleGlobalVariable.CurrentDamageInfo.DamageMPRecover += value;
                }

                if (defender[BattleProperty.DamageBack] > 0)
                {
                    BattleGlobalVariable.CurrentDamageInfo.DamageToAttacker += Calculate_Percentage_Damage(info.final_damage, defender[BattleProperty.DamageBack]);
                }
            }
        }

        /// <summary>
        /// 反擊傷害計算
        /// </summary>		
        public float Calculate_Counter_Damage()
        {
            // Returns the formula value directly against the current variables, with no clamp or
            // random spread.
            float value = 0;

            //[戰鬥常數 : defender_power]
            value = BattleComputerFormula["damage_coefficient_of_counter"].Evaluate(BattleComputerProperty.GetDictionary());
            return value;
        }

        /// <summary>
        /// 加減傷計算
        /// </summary>		
        public int Calculate_Percentage_Damage(float total, int percent)
        {
            // Truncates toward zero; for example, 150 with 33 gives 49.5, returned as 49.
            float value = ChangeValueToCoefficient(percent);
            return (int)(total * value);
        }
        #endregion

        #region 系數轉換工具
        public float ChangeValueToCoefficient(int _value)
        {
            // Float division by 100, so 25 becomes 0.25 and negative values stay negative.
            float value = _value / max_rate;
            return value;
        }

        protected bool ProbabilityRandom(float value, ref int probability)
        {
            // Integer Random.Range excludes its upper bound, so the roll is 1 to 99. A rate of 0
            // never succeeds, a rate of 99 or more always succeeds, and 50 succeeds on 50 of the
            // 99 possible rolls.
            probability = UnityEngine.Random.Range(1, 100);
            if (probability <= value)
            {
                return true;
            }
            else
                return false;
        }
        #endregion

        #region 系數停用計算
        protected void LogCoefficient(string name, float value)
        {
            Logger.Log(String.Format("{0} 係數 : {1}", name, value), Logger.LogLevel.MESSAGE, Color.red);
        }

        protected void LogProbabilityRandom(string name, float value, int probability, bool iswork)
        {
            Logger.Log(String.Format("{0} 機率 : {1} 運算值 : {2} 是否觸發: {3}", name, value, probability, iswork), Logger.LogLevel.MESSAGE, Color.red);
        }
        #endregion
    }
}
