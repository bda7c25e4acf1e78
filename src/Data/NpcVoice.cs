/*
 * Defines the voice data for an NPC as a tab-delimited record with three string lists: battle
 * portrait-click voices, long skill voices and short skill voices. Each list is stored in one
 * column through StringListConverter. BattlePortraitVoice is a weighted entry with a voice file
 * name, a remark and a condition flow graph. Setters notify through OnPropertyChanged only when
 * the value changes, and the list setters compare references, so changes made inside an existing
 * list raise no event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using FileHelpers;
using Fenratro.Data.Converter;
using Fenratro.Flow;

namespace Fenratro.Data
{
    [Serializable]
    [DelimitedRecord("\t")]
    public class NpcVoice : Item
    {
        /// <summary>
        /// Backing list for the portrait-click voice names.
        /// </summary>
        private List<string> battlePortraitVoice;

        [Filter]
        [FieldOrder(10)]
        [DisplayName("戰鬥點擊頭像語音")]
        [FieldConverter(typeof(StringListConverter))]
        public List<string> BattlePortraitVoice
        {
            get => battlePortraitVoice;
            set
            {
                if (battlePortraitVoice == value) return;
                battlePortraitVoice = value;
                OnPropertyChanged(nameof(BattlePortraitVoice));
            }
        }

        private List<string> skillLongVoice;
        /// <summary>
        /// The blank line after this attribute does not detach it; it still applies to
        /// SkillLongVoice along with the two attributes below.
        /// </summary>
        [FieldConverter(typeof(StringListConverter))]

        [DisplayName("技能語音(長)")]
        [FieldOrder(30)]
        public List<string> SkillLongVoice
        {
            get => skillLongVoice;
            set
            {
                if (skillLongVoice == value) return;
                skillLongVoice = value;
                OnPropertyChanged(nameof(SkillLongVoice));
            }
        }

        /// <summary>
        /// Its order of 40 makes it the last column, after long voices at 30.
        /// </summary>
        private List<string> skillShortVoice;

        [FieldConverter(typeof(StringListConverter))]
        [FieldOrder(40)]
        [DisplayName("技能語音(短)")]
        public List<string> SkillShortVoice
        {
            get => skillShortVoice;
            set
            {
                if (skillShortVoice == value) return;
                skillShortVoice = value;
                OnPropertyChanged(nameof(SkillShortVoice));
            }
        }

    }

    /// <summary>
    /// One candidate portrait voice. The column order by FieldOrder is Voice (10), Description
    /// (20), Weights (30) and Condition (40), whatever the declaration order.
    /// </summary>
    public class BattlePortraitVoice : Item
    {
        private string voice;

        [FieldOrder(20)]
        [DisplayName("備註")]
        public string Description;

        /// <summary>
        /// Weight defaults to 1 when a record gives none.
        /// </summary>
        private int weights = 1;

        private BaseFlowGraph condition;

        [DisplayName("語音檔名")]
        [FieldOrder(10)]
        public string Voice
        {
            get => voice;
            set
            {
                // Ordinal comparison that handles null, so only a real change of file name
                // notifies.
                if (string.Equals(voice, value)) return;
                voice = value;
                OnPropertyChanged(nameof(Voice));
            }
        }

        [FieldOrder(30)]
        [DisplayName("權重")]
        public int Weights
        {
            get => weights;
            set
            {
                if (weights == value) return;
                weights = value;
                OnPropertyChanged(nameof(Weights));
            }
        }

        /// <summary>
        /// The condition graph is read from and written to one column by BaseFlowGraphConverter;
        /// the setter compares graph references.
        /// </summary>
        [FieldConverter(typeof(BaseFlowGraphConverter))]
        [DisplayName("條件")]
        [FieldOrder(40)]
        public BaseFlowGraph Condition
        {
            get => condition;
            set
            {
                if (condition == value) return;
                condition = value;
                OnPropertyChanged(nameof(Condition));
            }
        }
    }
}
