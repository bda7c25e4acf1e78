using System;
using System.Collections.Generic;
using System.ComponentModel;
using Fenratro.Data.Converter;
using Fenratro.Utility;
using MessagePack;
using Newtonsoft.Json;
using UnityEngine;

namespace Fenratro.Data
{
    /// <summary>
    /// A character's state in a save, made from its CharacterInfo row: the four trained attributes
    /// (a level and experience each), the values that follow from them and from the equipment,
    /// the skills, mantras and traits learned, and the round its growth has reached.
    /// </summary>
    public class CharacterInfoData : INotifyPropertyChanged
    {
        /// <summary>
        /// The GameFormula that gives a value from the four attributes is "property_" plus the
        /// value's name in lower case (property_max_hp); a value without one gets nothing from
        /// them.
        /// </summary>
        public const string PropertyFormulaFormat = "property_{0}";

        private Dictionary<EquipType, string> attachedEquip = new Dictionary<EquipType, string>();

        private Dictionary<CharacterProperty, int> attachedMantra = new Dictionary<CharacterProperty, int>();

        public event PropertyChangedEventHandler PropertyChanged;

        public CharacterInfoData()
        {
            UpgradeableProperty = new CharacterUpgradeablePropertyData();
        }

        public CharacterInfoData(CharacterInfo info) : this(info, info.Id)
        {
        }

        /// <summary>
        /// A new character from its row, keyed by id (the player's row is kept under "Player").
        /// </summary>
        public CharacterInfoData(CharacterInfo info, string id)
        {
            Id = id;
            InfoId = info.Id;
            Level = info.Level;
            Element = info.Element;
            CanChangeElement = info.CanChangeElement;
            GrowthFactor = info.GrowthFactor;
            Equip = new CharacterEquipData(info.Equip);
            Property = new CharacterPropertyData(info.Property);
            GrowProperty = new CharacterGrowPropertyData(info.GrowProperty);
            UpgradeableProperty = new CharacterUpgradeablePropertyData(info.UpgradeableProperty);
            Skill = new CharacterSkillData(info.Skills, id);
            EquipSkill = new CharacterEquipSkillData(info.Skills, id == GameConfig.Player);
            Mantra = new CharacterMantraData(info.Mantras);
            if (info.Talents != null)
            {
                foreach (string trait in info.Talents)
                    LearnTrait(trait);
            }
            AttachMantraEffect();
            UpgradeProperty(true);
            AttachEquipEffect();
        }

        public string Id { get; set; }

        /// <summary>
        /// The CharacterInfo row it was made from.
        /// </summary>
        public string InfoId { get; set; }

        public int Level { get; set; } = 1;

        public Element Element { get; set; }

        public bool CanChangeElement { get; set; }

        public float GrowthFactor { get; set; } = 1f;

        /// <summary>
        /// The last round whose growth is in.
        /// </summary>
        public int LastRound { get; set; } = 1;

        public CharacterEquipData Equip { get; set; } = new CharacterEquipData();

        public CharacterPropertyData Property { get; set; } = new CharacterPropertyData();

        public CharacterGrowPropertyData GrowProperty { get; set; } = new CharacterGrowPropertyData();

        /// <summary>
        /// The four trained attributes; a change of one works out the values that follow again.
        /// </summary>
        public CharacterUpgradeablePropertyData UpgradeableProperty
        {
            get => upgradeableProperty;
            set
            {
                if (upgradeableProperty != null)
                    upgradeableProperty.ValueChanged -= OnUpgradeablePropertyChanged;
                upgradeableProperty = value ?? new CharacterUpgradeablePropertyData();
                upgradeableProperty.ValueChanged += OnUpgradeablePropertyChanged;
            }
        }

        private CharacterUpgradeablePropertyData upgradeableProperty;

        public CharacterSkillData Skill { get; set; } = new CharacterSkillData();

        public CharacterEquipSkillData EquipSkill { get; set; } = new CharacterEquipSkillData();

        public CharacterMantraData Mantra { get; set; } = new CharacterMantraData();

        public CharacterTraitData Trait { get; set; } = new CharacterTraitData();

        /// <summary>
        /// The character's name from its look (its own, else its row's).
        /// </summary>
        [IgnoreMember]
        [JsonIgnore]
        public string FullName
        {
            get
            {
                var exterior = Game.GameData?.Exterior;
                if (exterior != null && Id != null && exterior.ContainsKey(Id))
                    return exterior[Id].FullName();
                var row = Game.Data?.Get<CharacterExterior>(InfoId ?? Id);
                return row != null ? row.SurName + row.Name : Id;
            }
        }

        #region Trained attributes

        public int GetUpgradeableProperty(CharacterUpgradableProperty property) => UpgradeableProperty[property].Value;

        public int GetUpgradeablePropertyLevel(CharacterUpgradableProperty property) => UpgradeableProperty[property].Level;

        public int GetUpgradeablePropertyExp(CharacterUpgradableProperty property) => UpgradeableProperty[property].Exp;

        public int GetUpgradeablePropertyMaxLevel(CharacterUpgradableProperty property) => UpgradeableProperty[property].MaxLevel;

        /// <summary>
        /// Sets an attribute's level (0 to its highest); a changed level starts at no experience.
        /// </summary>
        public void SetUpgradeablePropertyLevel(CharacterUpgradableProperty property, int level)
        {
            var value = UpgradeableProperty[property];
            level = Mathf.Clamp(level, 0, value.MaxLevel);
            if (value.Level != level)
                value.Exp = 0;
            value.Level = level;
        }

        /// <summary>
        /// Adds experience to an attribute (see UpgradeableProperty.AddExp).
        /// </summary>
        public void AddUpgradeablePropertyExp(CharacterUpgradableProperty property, int exp)
        {
            UpgradeableProperty[property].AddExp(exp);
        }

        private void OnUpgradeablePropertyChanged(CharacterUpgradableProperty property, UpgradeableProperty value)
        {
            OnPropertyChanged(nameof(UpgradeableProperty));
            UpgradeProperty(false);
        }

        /// <summary>
        /// The damage a skill would do now with this character's values.
        /// </summary>
        public int GetPredictionDamage(SkillData skill) => skill.GetPredictionDamage(GetFormulaProperty(), this);

        /// <summary>
        /// Works out the values that follow from the four attributes and the level (see
        /// PropertyFormulaFormat); full also fills life and inner power to their maximum.
        /// </summary>
        public void UpgradeProperty(bool full)
        {
            Dictionary<string, int> variables = GetAttributeVariables();
            for (int i = 0; i < Property.Count; i++)
            {
                CharacterProperty key = EnumArray<CharacterProperty, PropertyValue>.KeyAt(i);
                var formula = Game.Data?.Get<GameFormula>(string.Format(PropertyFormulaFormat, key.ToString().ToLowerInvariant()));
                if (formula != null)
                    Property[i].Four_Attribute_Attach = formula.EvaluateToInt(variables);
            }
            if (full)
            {
                Fill(CharacterProperty.HP, CharacterProperty.Max_HP);
                Fill(CharacterProperty.MP, CharacterProperty.Max_MP);
            }
            OnPropertyChanged(nameof(Property));
        }

        private void Fill(CharacterProperty value, CharacterProperty max)
        {
            PropertyValue current = Property[value];
            current.Base = Property[max].Value - (current.Value - current.Base);
        }

        /// <summary>
        /// Grows the attributes for every round from LastRound up to round, each by a random
        /// amount in its GrowProperty range times GrowthFactor.
        /// </summary>
        public void OnRoundChange(int round, bool isInitialize)
        {
            if (round <= LastRound)
            {
                if (isInitialize) LastRound = Math.Max(LastRound, round);
                return;
            }
            for (int r = LastRound; r < round; r++)
            {
                for (int i = 0; i < GrowProperty.Count; i++)
                {
                    ScopeValue scope = GrowProperty[i];
                    if (scope == null || (scope.Min == 0 && scope.Max == 0)) continue;
                    int grow = Mathf.RoundToInt(UnityEngine.Random.Range(scope.Min, scope.Max + 1) * GrowthFactor);
                    UpgradeableProperty value = UpgradeableProperty[i];
                    value.Level = Mathf.Clamp(value.Level + grow, 0, value.MaxLevel);
                }
            }
            LastRound = round;
            UpgradeProperty(false);
        }

        /// <summary>
        /// The variables of this character for formulas: each value as "attacker_x" and "x", the
        /// four attributes (str, vit, dex, spi) and level.
        /// </summary>
        public Dictionary<string, int> GetFormulaProperty()
        {
            var variables = GetAttributeVariables();
            for (int i = 0; i < Property.Count; i++)
            {
                string key = EnumArray<CharacterProperty, PropertyValue>.KeyAt(i).ToString().ToLowerInvariant();
                variables["attacker_" + key] = Property[i].Value;
                variables[key] = Property[i].Value;
            }
            return variables;
        }

        private Dictionary<string, int> GetAttributeVariables()
        {
            var variables = new Dictionary<string, int> { { "level", Level } };
            for (int i = 0; i < UpgradeableProperty.Count; i++)
                variables[EnumArray<CharacterUpgradableProperty, UpgradeableProperty>.KeyAt(i).ToString().ToLowerInvariant()] = UpgradeableProperty[i].Value;
            return variables;
        }

        #endregion

        #region Skills and mantras

        public SkillData GetSkill(string id) => id != null && Skill.TryGetValue(id, out SkillData skill) ? skill : null;

        public MantraData GetMantra(string id) => id != null && Mantra.TryGetValue(id, out MantraData mantra) ? mantra : null;

        /// <summary>
        /// Adds experience to a skill, learning it first when it is new.
        /// </summary>
        public void AddSkillExp(string id, int exp)
        {
            SkillData skill = GetSkill(id);
            if (skill == null)
            {
                skill = new SkillData { Id = id, CharacterId = Id, MaxLevel = 10, Level = 1 };
                Skill.Add(id, skill);
                skill.NewLearn();
            }
            skill.AddExp(exp);
        }

        /// <summary>
        /// Adds experience to a mantra, learning it first when it is new.
        /// </summary>
        public void AddMantraExp(string id, int exp)
        {
            MantraData mantra = GetMantra(id);
            if (mantra == null)
            {
                mantra = new MantraData { Id = id, MaxLevel = 10, Level = 1 };
                Mantra.Add(id, mantra);
            }
            mantra.AddExp(exp);
            AttachMantraEffect();
        }

        /// <summary>
        /// Puts the property effects of the working mantra that its level reaches on the values,
        /// in place of those put on before (call it again when the working mantra or its level
        /// changes); life and inner power stay within their maximum.
        /// </summary>
        public void AttachMantraEffect()
        {
            foreach (var pair in attachedMantra)
                Property[pair.Key].Equip_Attach -= pair.Value;
            attachedMantra.Clear();
            foreach (MantraData mantra in Mantra.Values)
            {
                if (!mantra.IsWork || mantra.Item?.MantraPropertyEffects == null) continue;
                foreach (MantraPropertyEffect effect in mantra.Item.MantraPropertyEffects)
                {
                    if (!Enum.TryParse(effect.Property.ToString(), out CharacterProperty key)) continue;
                    int change = effect.GetValue(mantra.Level, mantra.MaxLevel, Property[key].BaseValue);
                    Property[key].Equip_Attach += change;
                    attachedMantra[key] = (attachedMantra.TryGetValue(key, out int before) ? before : 0) + change;
                }
            }
            if (Property[CharacterProperty.HP].Value > Property[CharacterProperty.Max_HP].Value) Fill(CharacterProperty.HP, CharacterProperty.Max_HP);
            if (Property[CharacterProperty.MP].Value > Property[CharacterProperty.Max_MP].Value) Fill(CharacterProperty.MP, CharacterProperty.Max_MP);
            OnPropertyChanged(nameof(Property));
        }

        #endregion

        #region Traits

        /// <summary>
        /// Gains a trait of Trait.txt; an unknown id is ignored.
        /// </summary>
        public bool LearnTrait(string id)
        {
            Trait trait = Game.Data?.Get<Trait>(id);
            if (trait == null || Trait.ContainsKey(id))
                return false;
            Trait.Add(id, trait);
            OnPropertyChanged(nameof(Trait));
            return true;
        }

        public bool AbolishTrait(string id)
        {
            if (id == null || !Trait.Remove(id))
                return false;
            OnPropertyChanged(nameof(Trait));
            return true;
        }

        /// <summary>
        /// Takes the traits' rows again from the table (after a load).
        /// </summary>
        public void AttachTraitEffect() => Trait.Refresh();

        #endregion

        #region Equipment

        /// <summary>
        /// Puts the effects of the equipment worn on the character and follows its changes: a
        /// piece put on attaches its props' effects, a piece taken off detaches them.
        /// </summary>
        public void AttachEquipEffect()
        {
            Equip.ValueChanged -= OnEquipChanged;
            foreach (var pair in attachedEquip)
                SetEquipEffect(pair.Value, false);
            attachedEquip.Clear();
            for (int i = 0; i < Equip.Count; i++)
            {
                if (!string.IsNullOrEmpty(Equip[i]))
                    OnEquipChanged(EnumArray<EquipType, string>.KeyAt(i), Equip[i]);
            }
            Equip.ValueChanged += OnEquipChanged;
        }

        /// <summary>
        /// The equipment reports the piece leaving a slot and then the piece coming in.
        /// </summary>
        private void OnEquipChanged(EquipType slot, string id)
        {
            if (attachedEquip.TryGetValue(slot, out string attached) && attached == id)
            {
                attachedEquip.Remove(slot);
                SetEquipEffect(id, false);
            }
            else
            {
                if (attached != null)
                    SetEquipEffect(attached, false);
                attachedEquip[slot] = id;
                SetEquipEffect(id, true);
            }
            OnPropertyChanged(nameof(Equip));
        }

        private void SetEquipEffect(string id, bool attach)
        {
            var props = Game.Data?.Get<Props>(id);
            if (props?.PropsEffect == null)
                return;
            foreach (PropsEffect effect in props.PropsEffect)
            {
                if (attach) effect.AttachPropsEffect(this);
                else effect.DettachPropsEffect(this);
            }
        }

        #endregion

        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
