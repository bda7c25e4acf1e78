/*
 * Builds tooltip rows for skills, buffs, mantras and props and hands them to one WGTip. Each
 * ShowTip overload clears the shared infos list and appends rows in display order: a large title,
 * then label-and-value lines, an effect heading and a description. It then passes the list on.
 * Labels come from string table lookups. For a buff, CreateBattleAttributesTipinfo walks every
 * attribute category that has data and appends one row per non-zero attribute. Per-enum overloads
 * pick the string key and the row style.
 */
using UnityEngine;
using System.Collections.Generic;
using Fenratro.Data;
using Fenratro.Utility;
using System;
using Fenratro.Battle;

namespace Fenratro.UI
{
    public class WGAbilityInfo : UIWidget
    {
        /// <summary>
        /// Row buffer shared by all ShowTip overloads and the buff helpers, which append to it
        /// directly. Each ShowTip clears it first, so rows from an earlier tip never carry over.
        /// </summary>
        List<TipInfo> infos = new List<TipInfo>();
        [SerializeField]
        WGTip ability_tip;

		/// <summary>
		/// Unit whose properties drive the predicted damage in the skill tip; SetUnit must be
		/// called before ShowTip(SkillData).
		/// </summary>
		WuxiaUnit unit;

        const string requestId = "SecondaryInterface1401";
        const string attackId = "SecondaryInterface1402";
        const string rangeId = "SecondaryInterface1403";
        const string areaId = "SecondaryInterface1404";
        const string maxcdId = "SecondaryInterface1405";
        const string effectId = "SecondaryInterface1406";//說明文字

        const string ringId = "SecondaryInterface0701";
        const string lineId = "SecondaryInterface0702";
        const string lineGroupId = "SecondaryInterface0708";
        const string fanId = "SecondaryInterface0703";
        const string ringGroupId = "SecondaryInterface0704";
        const string ringAOEId = "SecondaryInterface0705";
        const string selfId = "SecondaryInterface0706";
        const string levelId = "Level_{0:00}";

		public void SetUnit(WuxiaUnit unit)
		{
			this.unit = unit;
		}

		/// <summary>
		/// 顯示招式情報
		/// </summary>
		public void ShowTip(SkillData skill)
        {
            if (skill == null || skill.Item == null) return;
            gameObject.SetActive(true);
            infos.Clear();

            infos.Add(CreateTipInfo(WGTip.TipType.VeryBigTitle, skill.Item.Name, ""));

            string request = Data.Get<StringTable>(requestId).Text;
            infos.Add(CreateTipInfo(WGTip.TipType.TitleImportantValue, request, skill.Item.RequestAP.ToString()));

            string attack = Data.Get<StringTable>(attackId).Text;
            // Damage comes from the skill's own prediction, fed with the unit set by SetUnit.
            string attackNum = skill.GetPredictionDamage(unit.GetFormulaProperty(), unit.info ,0,unit).ToString();
            infos.Add(CreateTipInfo(WGTip.TipType.TitleValue, attack, attackNum));

            string range = Data.Get<StringTable>(rangeId).Text;
            string rangeNum = string.Empty;
            // A range of 0 to 0 means the skill targets its user and shows the self label.
            // Otherwise the range is shown as written, e.g. MinRange 1 and MaxRange 3 display "1 -
            // 3".
            if(skill.Item.MinRange == 0 && skill.Item.MaxRange == 0)
            {
                rangeNum = Data.Get<StringTable>(selfId).Text;
            }
            else
            {
                rangeNum = skill.Item.MinRange + " - " + skill.Item.MaxRange;
            }          
            infos.Add(CreateTipInfo(WGTip.TipType.TitleValue, range, rangeNum));
            string area = string.Empty;
            // Line and LineCharge share one label. A Ring with AOE above zero uses a template
            // filled with the AOE, e.g. AOE 2 puts 2 into {0}. Any area not listed leaves the
            // value empty.
            switch (skill.Item.TargetArea)
            {
                case TargetArea.LineGroup:
                    area = Data.Get<StringTable>(lineGroupId).Text;
                    break;

                case TargetArea.Line:
                case TargetArea.LineCharge:
                    area = Data.Get<StringTable>(lineId).Text;
                    break;

                case TargetArea.Fan:
                    area = Data.Get<StringTable>(fanId).Text;
                    break;

                case TargetArea.Ring:
                    if(skill.Item.AOE > 0)
                    {
                        area = Data.Get<StringTable>(ringAOEId).Text;
                        area = string.Format(area, skill.Item.AOE);
                    }
                    else
                    {
                        area = Data.Get<StringTable>(ringId).Text;
                    }
                    break;

                case TargetArea.RingGroup:
                    area = Data.Get<StringTable>(ringGroupId).Text;
                    break;
            }
            // areaNum holds the area label and area holds the value, so the arguments go label
            // first and value second, as in the other rows.
            string areaNum = Data.Get<StringTable>(areaId).Text;
            infos.Add(CreateTipInfo(WGTip.TipType.TitleValue, areaNum, area));

            string maxcd = Data.Get<StringTable>(maxcdId).Text;
            infos.Add(CreateTipInfo(WGTip.TipType.TitleValue, maxcd, skill.MaxCD.ToString()));

            string effect = Data.Get<StringTable>(effectId).Text;
            infos.Add(CreateTipInfo(WGTip.TipType.Title, effect, ""));

            infos.Add(CreateTipInfo(WGTip.TipType.Context, skill.Item.Description, ""));

            ability_tip.ShowTip(infos);
        }

        /// <summary>
        /// Buff tip: name, effect heading and description, followed by one row per non-zero buff
        /// attribute.
        /// </summary>
        public void ShowTip(BufferInfo info)
        {
            infos.Clear();

            infos.Add(CreateTipInfo(WGTip.TipType.VeryBigTitle, info.Table.Name, ""));

            string effect = Data.Get<StringTable>(effectId).Text;
            infos.Add(CreateTipInfo(WGTip.TipType.Title, effect, ""));

            infos.Add(CreateTipInfo(WGTip.TipType.Context, info.Table.Desc, ""));

            // Appends directly to infos, so it must come after the description rows to keep those
            // on top.
            CreateBattleAttributesTipinfo(info);

            ability_tip.ShowTip(infos);
        }

        /// <summary>
        /// Mantra tip: name, effect heading, then the run-effect description built by the mantra
        /// data.
        /// </summary>
        public void ShowTip(MantraData data)
        {
            infos.Clear();

            infos.Add(CreateTipInfo(WGTip.TipType.VeryBigTitle, data.Item.Name, ""));

            string effect = Data.Get<StringTable>(effectId).Text;
            infos.Add(CreateTipInfo(WGTip.TipType.Title, effect, ""));

            infos.Add(CreateTipInfo(WGTip.TipType.Context, data.GetRunEffectDescription(false), ""));

            ability_tip.ShowTip(infos);
        }

        /// <summary>
        /// Prop tip uses the same three-row layout as the mantra tip.
        /// </summary>
        public void ShowTip(Props props)
        {
            infos.Clear();

            infos.Add(CreateTipInfo(WGTip.TipType.VeryBigTitle, props.Name, ""));

            string effect = Data.Get<StringTable>(effectId).Text;
            infos.Add(CreateTipInfo(WGTip.TipType.Title, effect, ""));

            infos.Add(CreateTipInfo(WGTip.TipType.Context, props.Description, ""));

            ability_tip.ShowTip(infos);
        }

        /// <summary>
        /// Shows a list built by the caller as it is, without touching infos.
        /// </summary>
        public void ShowTip(List<TipInfo> tipinfos)
        {
            ability_tip.ShowTip(tipinfos);
        }

        public TipInfo CreateTipInfo(WGTip.TipType type ,string title,string value)
        {
            TipInfo info = new TipInfo()
            {
                type = type,
                title = title,
                value = value
            };
            return info;
        }

        /// <summary>
        /// Hides by deactivating the game object; ShowTip(SkillData) is the overload that switches
        /// it back on.
        /// </summary>
        public override void Hide()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Visits every BattleAttributesType value in enum order and dispatches only the categories
        /// the buff reports data for. A category without a case below adds nothing.
        /// </summary>
        public void CreateBattleAttributesTipinfo(BufferInfo info)
        {
            foreach (BattleAttributesType ba in Enum.GetValues(typeof(BattleAttributesType)))
            {
                if (info.BufferAttributes.HasData(ba))
                {
                    switch (ba)
                    {
                        case BattleAttributesType.NurturanceProperty:
                            CreateNurturancePropertyTipinfo(info);
                            break;
                        case BattleAttributesType.BattleProperty:
                            CreateBattlePropertyTipinfo(info);
                            break;
                        case BattleAttributesType.PositiveState:
                            CreatePositiveStateTipinfo(info);
                            break;
                        case BattleAttributesType.NegativeState:
                            CreateNegativeStateTipinfo(info);
                            break;
                        case BattleAttributesType.LiberatedState:
                            CreateLiberatedStateTipinfo(info);
                            break;
                        case BattleAttributesType.RestrictedState:
                            CreateRestrictedStateTipinfo(info);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Appends one titled value row per non-zero nurturance property, in enum order. Zero
        /// values are skipped, so untouched properties stay hidden.
        /// </summary>
        public void CreateNurturancePropertyTipinfo(BufferInfo info)
        {
            foreach (NurturanceProperty np in Enum.GetValues(typeof(NurturanceProperty)))
            {
                int numer = info.BufferAttributes[np];
                if (numer == 0) continue;
                var text = CreateBattleAttributesTipinfo(np, numer);
                if (text != null) infos.Add(text);
            }
        }

        /// <summary>
        /// The label key is "NurturanceProperty_" plus the enum name. The value is shown as its
        /// plain number, with negative values included.
        /// </summary>
        public TipInfo CreateBattleAttributesTipinfo(NurturanceProperty prop ,int value)
        {
            string text = string.Empty;
            text = Data.Get<StringTable>("NurturanceProperty_" + prop.ToString()).Text;
            return CreateTipInfo(WGTip.TipType.TitleImportantValue, text , value.ToString());
        }

        /// <summary>
        /// Same walk for battle properties. The overload returns null for properties it has no
        /// label for, and the null check drops those.
        /// </summary>
        public void CreateBattlePropertyTipinfo(BufferInfo info)
        {
            foreach (BattleProperty bp in Enum.GetValues(typeof(BattleProperty)))
            {
                int numer = info.BufferAttributes[bp];
                if (numer == 0) continue;
                var text = CreateBattleAttributesTipinfo(bp, numer);
                if (text != null) infos.Add(text);
            }
        }

        /// <summary>
        /// Basic stats take a "Property_" key, e.g. HP reads Property_HP. The rate stats take a
        /// "BattleProperty_" key, e.g. Hit_Rate reads BattleProperty_Hit_Rate. Any other property
        /// returns null and gets no row.
        /// </summary>
        public TipInfo CreateBattleAttributesTipinfo(BattleProperty prop, int value)
        {
            string text = string.Empty;
            switch (prop)
            {
                case BattleProperty.HP:
                case BattleProperty.Max_HP:
                case BattleProperty.MP:
                case BattleProperty.Max_MP:
                case BattleProperty.Attack:
                case BattleProperty.Defense:
                case BattleProperty.Hit:
                case BattleProperty.Dodge:
                case BattleProperty.Parry:
                case BattleProperty.Critical:
                case BattleProperty.Counter:
                case BattleProperty.Move:
                case BattleProperty.Element:
                    text = Data.Get<StringTable>("Property_" + prop.ToString()).Text;
                    break;

                case BattleProperty.Hit_Rate:
                case BattleProperty.Dodge_Rate:
                case BattleProperty.Parry_Rate:
                case BattleProperty.Critical_Rate:
                case BattleProperty.Counter_Rate:
                    text = Data.Get<StringTable>("BattleProperty_" + prop.ToString()).Text;
                    break;

                default:
                    return null;
            }
            return CreateTipInfo(WGTip.TipType.TitleImportantValue, text, value.ToString());
        }

        /// <summary>
        /// State values are bytes; a zero value skips the state.
        /// </summary>
        public void CreatePositiveStateTipinfo(BufferInfo info)
        {
            foreach (BattlePositiveState bps in Enum.GetValues(typeof(BattlePositiveState)))
            {
                byte numer = info.BufferAttributes[bps];
                if (numer == 0) continue;
                var text = CreateBattleAttributesTipinfo(bps, numer);
                if (text != null) infos.Add(text);
            }
        }

        /// <summary>
        /// The state text is a template whose {0} receives a looked-up number text. A value of 3
        /// forms the key Number_03, and that entry's text is inserted. Values of 100 or more give
        /// three digits, e.g. Number_100.
        /// </summary>
        public TipInfo CreateBattleAttributesTipinfo(BattlePositiveState prop, int value)
        {
            string text = string.Empty;
            text = Data.Get<StringTable>("BattlePositiveState_" + prop.ToString()).Text;
            string length = string.Format("Number_{0:00}", value);
            string valueText = Data.Get<StringTable>(length).Text;
            text = string.Format(text, valueText);
            return CreateTipInfo(WGTip.TipType.Title, text, "");
        }

        public void CreateNegativeStateTipinfo(BufferInfo info)
        {
            foreach (BattleNegativeState bns in Enum.GetValues(typeof(BattleNegativeState)))
            {
                byte numer = info.BufferAttributes[bns];
                if (numer == 0) continue;
                var text = CreateBattleAttributesTipinfo(bns, numer);
                if (text != null) infos.Add(text);
            }
        }

        /// <summary>
        /// Built like the positive-state row, with the "BattleNegativeState_" prefix.
        /// </summary>
        public TipInfo CreateBattleAttributesTipinfo(BattleNegativeState prop, int value)
        {
            string text = string.Empty;
            text = Data.Get<StringTable>("BattleNegativeState_" + prop.ToString()).Text;
            string length = string.Format("Number_{0:00}", value);
            string valueText = Data.Get<StringTable>(length).Text;
            text = string.Format(text, valueText);
            return CreateTipInfo(WGTip.TipType.Title, text, "");
        }

        public void CreateLiberatedStateTipinfo(BufferInfo info)
        {
            foreach (BattleLiberatedState bls in Enum.GetValues(typeof(BattleLiberatedState)))
            {
                byte numer = info.BufferAttributes[bls];
                if (numer == 0) continue;
                var text = CreateBattleAttributesTipinfo(bls, numer);
                if (text != null) infos.Add(text);
            }
        }

        /// <summary>
        /// Liberated and restricted states only need a non-zero value; the value itself never
        /// reaches the row.
        /// </summary>
        public TipInfo CreateBattleAttributesTipinfo(BattleLiberatedState prop, int value)
        {
            string text = string.Empty;
            text = Data.Get<StringTable>("BattleLiberatedState_" + prop.ToString()).Text;
            return CreateTipInfo(WGTip.TipType.Title, text, "");
        }

        public void CreateRestrictedStateTipinfo(BufferInfo info)
        {
            foreach (BattleRestrictedState brs in Enum.GetValues(typeof(BattleRestrictedState)))
            {
                byte numer = info.BufferAttributes[brs];
                if (numer == 0) continue;
                var text = CreateBattleAttributesTipinfo(brs, numer);
                if (text != null) infos.Add(text);
            }
        }

        /// <summary>
        /// Text-only row like the liberated state, keyed by "BattleRestrictedState_" plus the enum
        /// name.
        /// </summary>
        public TipInfo CreateBattleAttributesTipinfo(BattleRestrictedState prop, int value)
        {
            string text = string.Empty;
            text = Data.Get<StringTable>("BattleRestrictedState_" + prop.ToString()).Text;
            return CreateTipInfo(WGTip.TipType.Title, text, "");
        }
    }
}
