using System;
using System.Collections.Generic;
using System.Linq;
using Fenratro.Battle;
using FileHelpers;

namespace Fenratro.Data.Converter
{
    /// <summary>
    /// A list cell of groups "(a, b)(c, d)", one item per group.
    /// </summary>
    public abstract class GroupListConverter<T> : ConverterBase
    {
        /// <summary>
        /// Parts per group; the last part takes the rest of the group (0: no limit).
        /// </summary>
        protected virtual int MaxParts => 0;

        public override object StringToField(string from)
        {
            return CellParser.Groups(from, MaxParts).Select(Parse).ToList();
        }

        public override string FieldToString(object from)
        {
            var list = from as List<T> ?? new List<T>();
            return string.Concat(list.Select(ToText));
        }

        protected abstract T Parse(string[] parts);

        protected abstract string ToText(T item);
    }

    /// <summary>
    /// "(MartraLevel, label：text)".
    /// </summary>
    public class MantraEffectDescriptionListConverter : GroupListConverter<MantraEffectDescription>
    {
        protected override int MaxParts => 2;

        protected override MantraEffectDescription Parse(string[] parts) => new MantraEffectDescription
        {
            MartraLevel = int.Parse(parts[0]),
            EffectDescription = parts.Length > 1 ? parts[1] : string.Empty
        };

        protected override string ToText(MantraEffectDescription item) => item.ToText();
    }

    /// <summary>
    /// "(MartraLevel, BattleProperty, Method, MaxValue)".
    /// </summary>
    public class MantraPropertyEffectListConverter : GroupListConverter<MantraPropertyEffect>
    {
        protected override MantraPropertyEffect Parse(string[] parts) => new MantraPropertyEffect
        {
            MartraLevel = int.Parse(parts[0]),
            Property = EnumConverter<BattleProperty>.Parse(parts[1]),
            Method = EnumConverter<Method>.Parse(parts[2]),
            MaxValue = int.Parse(parts[3])
        };

        protected override string ToText(MantraPropertyEffect item) => item.ToText();
    }

    /// <summary>
    /// "(MartraLevel, BufferId)".
    /// </summary>
    public class MantraBufferEffectListConverter : GroupListConverter<MantraBufferEffect>
    {
        protected override MantraBufferEffect Parse(string[] parts) => new MantraBufferEffect
        {
            MartraLevel = int.Parse(parts[0]),
            BufferId = parts[1]
        };

        protected override string ToText(MantraBufferEffect item) => item.ToText();
    }

    /// <summary>
    /// "(OpenRound, CloseRound)": the rounds a shop is open, CloseRound not included.
    /// </summary>
    public class ShopPeriodListConverter : GroupListConverter<ShopPeriod>
    {
        protected override ShopPeriod Parse(string[] parts) => new ShopPeriod
        {
            OpenRound = int.Parse(parts[0]),
            CloseRound = int.Parse(parts[1])
        };

        protected override string ToText(ShopPeriod item) => $"({item.OpenRound}, {item.CloseRound})";
    }

    /// <summary>
    /// "(PropsId, Amount)"; the id Money is money.
    /// </summary>
    public class BattleDropPropListConverter : GroupListConverter<BattleDropProp>
    {
        protected override BattleDropProp Parse(string[] parts) => new BattleDropProp
        {
            Id = parts[0],
            Amount = parts.Length > 1 ? int.Parse(parts[1]) : 1
        };

        protected override string ToText(BattleDropProp item) => item.ToText();
    }

    /// <summary>
    /// "(Type, part, part)": one effect per group, built by TEffect's Create from the type named
    /// in the first part and the parts after it.
    /// </summary>
    public class CustomEffectListConverter<TEnum, TEffect> : GroupListConverter<TEffect>
        where TEnum : struct
        where TEffect : class, ICustomEffect<TEnum>, new()
    {
        protected override TEffect Parse(string[] parts)
        {
            TEnum type = EnumConverter<TEnum>.Parse(parts[0]);
            var effect = new TEffect().Create(type, parts) as TEffect;
            if (effect == null)
                throw new FormatException($"{typeof(TEffect).Name}: 無法建立 {type}");
            return effect;
        }

        protected override string ToText(TEffect item) => item.ToText();
    }
}
