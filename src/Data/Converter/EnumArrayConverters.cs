/*
 * Reads and writes FileHelpers cells that fill an EnumArray keyed by an enum, one parenthesised
 * group per member. The abstract base does the shared work: StringToField first sets every slot to
 * Empty(), then lets each group from CellParser.Groups overwrite the slot named by its first part,
 * passing the remaining parts to the subclass's Parse. FieldToString goes the other way through
 * ToParts and CellParser.Join. Subclasses only decide how the parts after the member name become a
 * value and back, and which value an absent member holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fenratro.Utility;
using FileHelpers;

namespace Fenratro.Data.Converter
{
    /// <summary>
    /// An EnumArray cell: one group per member set, "(Member, value...)(Member, value...)";
    /// members left out keep the empty value.
    /// </summary>
    public abstract class EnumArrayConverter<TEnum, TValue> : ConverterBase
        where TEnum : struct, IConvertible, IComparable, IFormattable
    {
        public override object StringToField(string from)
        {
            var array = new EnumArray<TEnum, TValue>();
            // Every slot gets Empty() before any group is read, so members missing from the cell
            // hold it rather than whatever the new array started with.
            for (int i = 0; i < array.Count; i++)
                array[i] = Empty();
            foreach (string[] group in CellParser.Groups(from))
            {
                // A member named twice is overwritten by its later group.
                array[EnumConverter<TEnum>.Parse(group[0])] = Parse(group.Skip(1).ToArray());
            }
            return array;
        }

        public override string FieldToString(object from)
        {
            var array = from as EnumArray<TEnum, TValue>;
            if (array == null)
                return string.Empty;
            // Entries whose value is null are left out and come back as Empty() on reading; for
            // value types such as int every member is written.
            return CellParser.Join(array.Where(x => x.Value != null).Select(x => new object[] { x.Key }.Concat(ToParts(x.Value))));
        }

        protected abstract TValue Parse(string[] parts);

        protected abstract IEnumerable<object> ToParts(TValue value);

        protected virtual TValue Empty() => default;
    }

    /// <summary>
    /// "(Str, 10)(Vit, 8)".
    /// </summary>
    public class EnumIntArrayConverter<TEnum> : EnumArrayConverter<TEnum, int>
        where TEnum : struct, IConvertible, IComparable, IFormattable
    {
        /// <summary>
        /// A group with only a member name, such as "(Str)", has no parts[0] and throws.
        /// </summary>
        protected override int Parse(string[] parts) => int.Parse(parts[0]);

        protected override IEnumerable<object> ToParts(int value) => new object[] { value };
    }

    /// <summary>
    /// "(Weapon, p0101)(Cloth, p0201)"; free slots are "".
    /// </summary>
    public class EnumStringArrayConverter<TEnum> : EnumArrayConverter<TEnum, string>
        where TEnum : struct, IConvertible, IComparable, IFormattable
    {
        /// <summary>
        /// A group with only a member name gives an empty string rather than throwing.
        /// </summary>
        protected override string Parse(string[] parts) => parts.Length > 0 ? parts[0] : string.Empty;

        protected override IEnumerable<object> ToParts(string value) => new object[] { value };

        protected override string Empty() => string.Empty;
    }

    /// <summary>
    /// "(Str, min, max)": the range a value grows by.
    /// </summary>
    public class EnumScopeValueArrayConverter<TEnum> : EnumArrayConverter<TEnum, ScopeValue>
        where TEnum : struct, IConvertible, IComparable, IFormattable
    {
        protected override ScopeValue Parse(string[] parts)
        {
            int min = int.Parse(parts[0]);
            // A lone number sets both ends: "(Str, 5)" gives min 5 and max 5.
            return new ScopeValue(min, parts.Length > 1 ? int.Parse(parts[1]) : min);
        }

        protected override IEnumerable<object> ToParts(ScopeValue value) => new object[] { value.Min, value.Max };

        protected override ScopeValue Empty() => new ScopeValue();
    }

    /// <summary>
    /// "(Medium, PropsId, Count)(Top, Money, 500)": the reward of each evaluation level; levels
    /// left out give no reward (null).
    /// </summary>
    public class EnumEvaluationRewardArrayConverter<TEnum> : EnumArrayConverter<TEnum, EvaluationReward>
        where TEnum : struct, IConvertible, IComparable, IFormattable
    {
        protected override EvaluationReward Parse(string[] parts)
        {
            return new EvaluationReward
            {
                Id = parts[0],
                Count = parts.Length > 1 ? int.Parse(parts[1]) : 1
            };
        }

        protected override IEnumerable<object> ToParts(EvaluationReward value) => new object[] { value.Id, value.Count };
    }
}
