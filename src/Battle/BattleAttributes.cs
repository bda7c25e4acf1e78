/*
 * Keeps one buffer's contributions to a unit in six dictionaries, one per group: integer
 * nurturance and battle properties, and byte stacks for four kinds of state. Reading through an
 * indexer never adds a key, while writing always stores the value, zero included. HasData
 * therefore looks at values rather than key counts, so a group whose keys were all set back to
 * zero reports no data. Clear drops every key at once.
 */
using System.Collections.Generic;
using Fenratro.Data;

namespace Fenratro.Battle
{
    /// <summary>
    /// The values that one buffer adds to its unit: stats and state stacks. Unset values read 0.
    /// </summary>
    public class BattleAttributes
    {
        private readonly Dictionary<NurturanceProperty, int> nurturance = new Dictionary<NurturanceProperty, int>();
        private readonly Dictionary<BattleProperty, int> property = new Dictionary<BattleProperty, int>();
        /// <summary>
        /// State stacks are bytes, so each holds 0 to 255.
        /// </summary>
        private readonly Dictionary<BattlePositiveState, byte> positive = new Dictionary<BattlePositiveState, byte>();
        private readonly Dictionary<BattleNegativeState, byte> negative = new Dictionary<BattleNegativeState, byte>();
        private readonly Dictionary<BattleLiberatedState, byte> liberated = new Dictionary<BattleLiberatedState, byte>();
        private readonly Dictionary<BattleRestrictedState, byte> restricted = new Dictionary<BattleRestrictedState, byte>();

        public int this[NurturanceProperty key]
        {
            get => nurturance.TryGetValue(key, out var v) ? v : 0;
            set => nurturance[key] = value;
        }

        public int this[BattleProperty key]
        {
            get => property.TryGetValue(key, out var v) ? v : 0;
            set => property[key] = value;
        }

        public byte this[BattlePositiveState key]
        {
            get => positive.TryGetValue(key, out var v) ? v : (byte)0;
            set => positive[key] = value;
        }

        public byte this[BattleNegativeState key]
        {
            get => negative.TryGetValue(key, out var v) ? v : (byte)0;
            set => negative[key] = value;
        }

        public byte this[BattleLiberatedState key]
        {
            get => liberated.TryGetValue(key, out var v) ? v : (byte)0;
            set => liberated[key] = value;
        }

        public byte this[BattleRestrictedState key]
        {
            get => restricted.TryGetValue(key, out var v) ? v : (byte)0;
            set => restricted[key] = value;
        }

        /// <summary>
        /// True when any value of the group is not zero.
        /// </summary>
        public bool HasData(BattleAttributesType type)
        {
            // A type outside these six cases falls through to false.
            switch (type)
            {
                case BattleAttributesType.NurturanceProperty: return HasValue(nurturance.Values);
                case BattleAttributesType.BattleProperty: return HasValue(property.Values);
                case BattleAttributesType.PositiveState: return HasValue(positive.Values);
                case BattleAttributesType.NegativeState: return HasValue(negative.Values);
                case BattleAttributesType.LiberatedState: return HasValue(liberated.Values);
                case BattleAttributesType.RestrictedState: return HasValue(restricted.Values);
            }
            return false;
        }

        /// <summary>
        /// Two overloads are needed because a collection of byte values is not an
        /// IEnumerable&lt;int&gt;; variance does not apply to value types.
        /// </summary>
        private static bool HasValue(IEnumerable<int> values)
        {
            // Stops at the first non-zero value; an empty group gives false.
            foreach (var v in values) if (v != 0) return true;
            return false;
        }

        private static bool HasValue(IEnumerable<byte> values)
        {
            foreach (var v in values) if (v != 0) return true;
            return false;
        }

        /// <summary>
        /// Empties every group.
        /// </summary>
        public void Clear()
        {
            // After this every indexer reads 0 and HasData is false for all six groups.
            nurturance.Clear();
            property.Clear();
            positive.Clear();
            negative.Clear();
            liberated.Clear();
            restricted.Clear();
        }
    }
}
