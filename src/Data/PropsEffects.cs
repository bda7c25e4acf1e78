using Fenratro.Battle;
using Fenratro.Flow;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Fenratro.Data
{
    /// <summary>
    /// Changes a value of the character while the prop is worn, e.g. parts "BattleProperty",
    /// "Attack", "Add", "10": Add and Sub by Value, Multiply by Value percent of the value without
    /// equipment, Assign to Value, Clear to 0. The change goes into the equipment part of the
    /// value, and taking the prop off takes back what putting it on gave. In battle only HP, MP
    /// and Element can be changed.
    /// </summary>
    [Description("戰鬥屬性")]
    public class PropsBattleProperty : PropsEffect
    {
        [DisplayName("更改屬性")]
        public BattleProperty Property;
        [DisplayName("計算方式")]
        public Method Method;
        [DisplayName("更改數值")]
        public int Value;

        /// <summary>
        /// What was given to each character wearing it, so that taking it off gives it back
        /// exactly (one row's effect is shared by everyone who wears the prop).
        /// </summary>
        private readonly ConditionalWeakTable<CharacterInfoData, StrongBox<int>> attached = new ConditionalWeakTable<CharacterInfoData, StrongBox<int>>();

        public PropsBattleProperty()
        {
            Type = PropsEffectType.BattleProperty;
        }

        public PropsBattleProperty(string property, string method, string value)
        {
            Type = PropsEffectType.BattleProperty;
            Property = (BattleProperty)Enum.Parse(typeof(BattleProperty), property);
            Method = (Method)Enum.Parse(typeof(Method), method);
            Value = int.Parse(value);
        }

        /// <summary>
        /// The change that Method and Value make to a value now at current, base being the value
        /// without equipment.
        /// </summary>
        private int GetChange(int current, int baseValue)
        {
            switch (Method)
            {
                case Method.Add: return Value;
                case Method.Sub: return -Value;
                case Method.Multiply: return baseValue * Value / 100;
                case Method.Assign: return Value - current;
                case Method.Clear: return -current;
                default: return 0;
            }
        }

        public override bool AttachPropsEffect(CharacterInfoData user)
        {
            if (!Enum.TryParse(Property.ToString(), out CharacterProperty key) || attached.TryGetValue(user, out _))
                return false;
            PropertyValue value = user.Property[key];
            int change = GetChange(value.Value, value.BaseValue);
            value.Equip_Attach += change;
            attached.Add(user, new StrongBox<int>(change));
            return true;
        }

        public override bool DettachPropsEffect(CharacterInfoData user)
        {
            if (!Enum.TryParse(Property.ToString(), out CharacterProperty key) || !attached.TryGetValue(user, out StrongBox<int> change))
                return false;
            user.Property[key].Equip_Attach -= change.Value;
            attached.Remove(user);
            return true;
        }

        public override bool AttachPropsEffect(WuxiaUnit user)
        {
            switch (Property)
            {
                case BattleProperty.HP:
                    user.HP += GetChange(user.HP, user.HP);
                    return true;
                case BattleProperty.MP:
                    user.MP += GetChange(user.MP, user.MP);
                    return true;
                case BattleProperty.Element:
                    user.Element += GetChange(user.Element, user.Element);
                    return true;
                default:
                    return false;
            }
        }

        public override string ToText()
        {
            // Example: "(BattleProperty, Attack, Add, 10)".
            return string.Format("({0}, {1}, {2}, {3})", Type.ToString(), Property.ToString(), Method.ToString(), Value);
        }
    }

    /// <summary>
    /// A gift: raises the favorability (Community) of Npcid by Value when given to that NPC's
    /// character (its Npc row's, or the character of that id), e.g. parts "Favorable", "in0102",
    /// "5". A gift may name several NPCs; given to another character it does nothing.
    /// </summary>
    [Description("好感度")]
    public class PropsFavorable : PropsEffect
    {
        [DisplayName("NPC編號")]
        public string Npcid;
        [DisplayName("好感度")]
        public int Value;

        public PropsFavorable()
        {
            Type = PropsEffectType.Favorable;
        }

        public PropsFavorable(string npcid, string value)
        {
            Type = PropsEffectType.Favorable;
            Npcid = npcid;
            Value = int.Parse(value);
        }

        public override bool AttachPropsEffect(CharacterInfoData user)
        {
            string characterId = Game.Data.Get<Npc>(Npcid)?.CharacterInfoId ?? Npcid;
            if (characterId != user.Id && characterId != user.InfoId)
                return false;
            FavorabilityData favorability = Game.GameData.Community[Npcid].Favorability;
            favorability.AddExp(Mathf.Max(Value, -favorability.Exp));
            return true;
        }

        public override string ToText()
        {
            // Example: "(Favorable, in0102, 5)".
            return string.Format("({0}, {1}, {2})", Type.ToString(), Npcid, Value);
        }
    }

    /// <summary>
    /// Gives (Add) or takes away (Sub) a trait of Trait.txt, e.g. parts "Talent",
    /// "begin_trait01_qinfen", "Add". Worn, taking the prop off undoes only what putting it on
    /// did, so a trait the character had before stays.
    /// </summary>
    [Description("天賦")]
    public class PropsTalent : PropsEffect
    {
        [DisplayName("天賦編號")]
        public string TraitId;
        [DisplayName("增減")]
        public Method Method;

        private readonly ConditionalWeakTable<CharacterInfoData, object> changed = new ConditionalWeakTable<CharacterInfoData, object>();

        public PropsTalent()
        {
            Type = PropsEffectType.Talent;
        }

        public PropsTalent(string traitId, string method)
        {
            Type = PropsEffectType.Talent;
            TraitId = traitId;
            Method = (Method)Enum.Parse(typeof(Method), method);
        }

        public override bool AttachPropsEffect(CharacterInfoData user)
        {
            bool done = Method == Method.Add ? user.LearnTrait(TraitId)
                : (Method == Method.Sub || Method == Method.Clear) && user.AbolishTrait(TraitId);
            if (done && !changed.TryGetValue(user, out _))
                changed.Add(user, null);
            return done;
        }

        public override bool DettachPropsEffect(CharacterInfoData user)
        {
            if (!changed.TryGetValue(user, out _))
                return false;
            changed.Remove(user);
            return Method == Method.Add ? user.AbolishTrait(TraitId) : user.LearnTrait(TraitId);
        }

        public override string ToText()
        {
            // Example: "(Talent, begin_trait01_qinfen, Add)".
            return string.Format("({0}, {1}, {2})", Type.ToString(), TraitId, Method.ToString());
        }
    }

    /// <summary>
    /// Puts a buffer on the unit in battle, e.g. parts "BattleBuffer", "bf0001", "true"; IsBorn
    /// true counts its rounds from now, false from the next round.
    /// </summary>
    [Description("附加狀態")]
    public class PropsBuffer : PropsEffect
    {
        [DisplayName("狀態編號")]
        public string BufferId;
        [DisplayName("立即起算")]
        public bool IsBorn;

        public PropsBuffer()
        {
            Type = PropsEffectType.BattleBuffer;
        }

        public PropsBuffer(string bufferId, string isBorn)
        {
            Type = PropsEffectType.BattleBuffer;
            BufferId = bufferId;
            IsBorn = bool.Parse(isBorn);
        }

        public override bool AttachPropsEffect(WuxiaUnit user)
        {
            user.Buffer.AddBuffer(user, BufferId, IsBorn);
            return user.Buffer.IsExist(user.UnitID, BufferId);
        }

        public override string ToText()
        {
            // Example: "(BattleBuffer, bf0001, True)".
            return string.Format("({0}, {1}, {2})", Type.ToString(), BufferId, IsBorn);
        }
    }

    /// <summary>
    /// Heals life in and out of battle: Value plus Percent percent of the maximum, at most Max
    /// when Max is above 0, e.g. parts "Hp", "100", "0", "0" heal 100. A negative amount hurts.
    /// </summary>
    [Description("生命")]
    public class PropsHp : PropsEffect
    {
        [DisplayName("回復數值")]
        public int Value;
        [DisplayName("回復百分比")]
        public int Percent;
        [DisplayName("回復上限")]
        public int Max;

        public PropsHp()
        {
            Type = PropsEffectType.Hp;
        }

        public PropsHp(string value, string percent, string max)
        {
            Type = PropsEffectType.Hp;
            Value = int.Parse(value);
            Percent = int.Parse(percent);
            Max = int.Parse(max);
        }

        public override bool AttachPropsEffect(CharacterInfoData user)
        {
            return PropsMp.Restore(user, CharacterProperty.HP, CharacterProperty.Max_HP, Value, Percent, Max);
        }

        public override bool AttachPropsEffect(WuxiaUnit user)
        {
            int amount = PropsMp.GetAmount(user.MaxHP, Value, Percent, Max);
            if (amount >= 0) user.Damage(amount, Battle.MessageType.Heal);
            else user.Damage(-amount, Battle.MessageType.Normal);
            return true;
        }

        public override string ToText()
        {
            // Example: "(Hp, 100, 0, 0)".
            return string.Format("({0}, {1}, {2}, {3})", Type.ToString(), Value, Percent, Max);
        }
    }

    /// <summary>
    /// Restores inner power in and out of battle, with the parts of PropsHp: "Mp", "0", "30",
    /// "200" restores 30 percent of the maximum, at most 200.
    /// </summary>
    [Description("內力")]
    public class PropsMp : PropsEffect
    {
        [DisplayName("回復數值")]
        public int Value;
        [DisplayName("回復百分比")]
        public int Percent;
        [DisplayName("回復上限")]
        public int Max;

        public PropsMp()
        {
            Type = PropsEffectType.Mp;
        }

        public PropsMp(string value, string percent, string max)
        {
            Type = PropsEffectType.Mp;
            Value = int.Parse(value);
            Percent = int.Parse(percent);
            Max = int.Parse(max);
        }

        /// <summary>
        /// Value plus Percent percent of maximum, no more than max when max is above 0.
        /// </summary>
        internal static int GetAmount(int maximum, int value, int percent, int max)
        {
            int amount = value + maximum * percent / 100;
            return max > 0 ? Mathf.Min(amount, max) : amount;
        }

        /// <summary>
        /// Changes a character's current value by the amount, kept between 0 and its maximum.
        /// </summary>
        internal static bool Restore(CharacterInfoData user, CharacterProperty property, CharacterProperty maxProperty, int value, int percent, int max)
        {
            PropertyValue current = user.Property[property];
            int maximum = user.Property[maxProperty].Value;
            int target = Mathf.Clamp(current.Value + GetAmount(maximum, value, percent, max), 0, maximum);
            current.Base += target - current.Value;
            return true;
        }

        public override bool AttachPropsEffect(CharacterInfoData user)
        {
            return Restore(user, CharacterProperty.MP, CharacterProperty.Max_MP, Value, Percent, Max);
        }

        public override bool AttachPropsEffect(WuxiaUnit user)
        {
            user.MP += GetAmount(user.MaxMP, Value, Percent, Max);
            return true;
        }

        public override string ToText()
        {
            // Example: "(Mp, 0, 30, 200)".
            return string.Format("({0}, {1}, {2}, {3})", Type.ToString(), Value, Percent, Max);
        }
    }

    /// <summary>
    /// Takes buffers off the unit in battle: those of an orientation (None: any), at most Count
    /// of them, the latest first (0: all), e.g. parts "BattleClearBuffer", "Negative", "1".
    /// </summary>
    [Description("清除狀態")]
    public class PropsClearBuffer : PropsEffect
    {
        [DisplayName("狀態類型")]
        public BufferOriented Oriented;
        [DisplayName("清除數量")]
        public int Count;

        public PropsClearBuffer()
        {
            Type = PropsEffectType.BattleClearBuffer;
        }

        public PropsClearBuffer(string oriented, string count)
        {
            Type = PropsEffectType.BattleClearBuffer;
            Oriented = (BufferOriented)Enum.Parse(typeof(BufferOriented), oriented);
            Count = int.Parse(count);
        }

        public override bool AttachPropsEffect(WuxiaUnit user)
        {
            var remove = new List<string>();
            List<BufferInfo> buffers = user.GetBuffers();
            for (int i = buffers.Count - 1; i >= 0 && (Count <= 0 || remove.Count < Count); i--)
            {
                BufferInfo info = buffers[i];
                if (info.UnitId == user.UnitID && (Oriented == BufferOriented.None || info.Table.Oriented == Oriented))
                    remove.Add(info.BufferId);
            }
            foreach (string id in remove)
                user.Buffer.RemoveBuffer(user, id);
            return remove.Count > 0;
        }

        public override string ToText()
        {
            // Example: "(BattleClearBuffer, Negative, 1)".
            return string.Format("({0}, {1}, {2})", Type.ToString(), Oriented.ToString(), Count);
        }
    }
}
