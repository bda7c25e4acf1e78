/*
 * Element types of CharacterInfo's Skills and Mantras lists: each pairs an id with a current
 * level. A skill also records its SkillColumn, and a mantra whether it is running.
 */
using System;
using System.ComponentModel;
using Fenratro.Data.Converter;
using FileHelpers;

namespace Fenratro.Data
{
    [Serializable]
    public class CharacterSkill
    {
        [DisplayName("裝備的欄位")]
        public SkillColumn Column { get; set; }

        [DisplayName("技能編號")]
        public string Id { get; set; }

        [DisplayName("目前等級")]
        public int Level { get; set; }
    }


    [Serializable]
    public class CharacterMantra
    {
        [DisplayName("心法編號")]
        public string Id { get; set; }

        [DisplayName("目前等級")]
        public int Level { get; set; }

        /// <summary>
        /// A public field, unlike the auto-properties beside it.
        /// </summary>
        [DisplayName("是否運行")]
        public bool IsWork;
    }

}
