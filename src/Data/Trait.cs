using System.Collections.Generic;
using System.Linq;
using Fenratro.Data.Converter;
using FileHelpers;

namespace Fenratro.Data
{
    /// <summary>
    /// What a trait speeds up or raises; Target narrows it to one kind (a PropsCategory of
    /// skills, a CharacterUpgradableProperty), empty for all.
    /// </summary>
    public enum TraitEffectType
    {
        [DisplayName("招式修練加速")] SkillQuicken = 0,
        [DisplayName("心法修練加速")] MantraQuicken = 1,
        [DisplayName("屬性修練加速")] UpgradableProperty = 2,
        [DisplayName("打工收入")] WorkMoney = 3
    }

    /// <summary>
    /// One effect of a trait: a multiplier of its type (and target).
    /// </summary>
    public class TraitEffect
    {
        public TraitEffectType Type;

        /// <summary>
        /// Name or number of the member it applies to, empty for every one.
        /// </summary>
        public string Target = string.Empty;

        public float Value = 1f;
    }

    /// <summary>
    /// A character trait (Trait.txt): the points it costs at registration, whether it can be
    /// picked there, and its effects, "(Type, Target, Multiplier)(...)".
    /// </summary>
    public class Trait : Item
    {
        [FieldOrder(10)]
        [DisplayName("名稱")]
        public string Name { get; set; } = string.Empty;

        [FieldOrder(20)]
        [DisplayName("描述")]
        public string Description { get; set; } = string.Empty;

        [FieldOrder(30)]
        [DisplayName("特性點數")]
        public int Point { get; set; }

        [FieldOrder(40)]
        [DisplayName("是否為初始可選")]
        public bool IsInitial { get; set; }

        [FieldOrder(50)]
        [DisplayName("效果")]
        [FieldConverter(typeof(TraitEffectListConverter))]
        public List<TraitEffect> Effects { get; set; } = new List<TraitEffect>();

        /// <summary>
        /// The product of this trait's multipliers of a type that apply to the target (1: none).
        /// </summary>
        public float GetEffect(TraitEffectType type, object target)
        {
            float value = 1f;
            foreach (TraitEffect effect in Effects.Where(x => x.Type == type))
            {
                if (string.IsNullOrEmpty(effect.Target) || target == null
                    || effect.Target == target.ToString() || effect.Target == System.Convert.ToInt32(target).ToString())
                    value *= effect.Value;
            }
            return value;
        }
    }
}

namespace Fenratro.Data.Converter
{
    /// <summary>
    /// "(Type, Target, Multiplier)": Target may be empty.
    /// </summary>
    public class TraitEffectListConverter : GroupListConverter<TraitEffect>
    {
        protected override TraitEffect Parse(string[] parts) => new TraitEffect
        {
            Type = EnumConverter<TraitEffectType>.Parse(parts[0]),
            Target = parts.Length > 2 ? parts[1] : string.Empty,
            Value = float.Parse(parts[parts.Length > 2 ? 2 : 1], System.Globalization.CultureInfo.InvariantCulture)
        };

        protected override string ToText(TraitEffect item) =>
            string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0}, {1}, {2})", item.Type, item.Target, item.Value);
    }
}
