using System.Collections.Generic;
using System.Linq;
using Fenratro.Data;

namespace Fenratro.UI
{
    /// <summary>
    /// Controller of the martial-arts page: the learned skills of the character chosen on the
    /// home page on the first buttons and the running mantra on the last, with the chosen one's
    /// details; the lists of all skills and all mantras open in the martial-arts window.
    /// </summary>
    public class CtrlMartialArts : CtrlFormMartialArts
    {
        private const string learnedEmptyId = "SecondaryInterface0707";
        private const int skillButtons = 4;

        protected new UIMartialArts view
        {
            get => base.view as UIMartialArts;
            set => base.view = value;
        }

        private List<SkillData> skills = new List<SkillData>();

        private MantraData mantra;

        private int introductionIndex;

        public CtrlMartialArts(UIMartialArts view) : base(view)
        {
            mapping = new CharacterMapping { Id = GameConfig.Player, InfoId = GameConfig.Player, ExteriorId = GameConfig.Player };
        }

        private CharacterInfoData Character => GameData.Character[mapping.InfoId];

        public void OnCharacterChanged(CharacterMapping mapping)
        {
            this.mapping = mapping;
            UpdateMartialArts();
        }

        public void UpdateMartialArts()
        {
            skills = Character.Skill.Values.Where(skill => skill.Item != null).Take(skillButtons).ToList();
            mantra = Character.Mantra.Values.FirstOrDefault(data => data.IsWork && data.Item != null);
            for (int i = 0; i < skillButtons; i++)
            {
                SkillData skill = i < skills.Count ? skills[i] : null;
                view.UpdateMartialArts(i, skill == null ? null : new MartialArtsInfo { Name = skill.Item.Name, Icon = skill.Item.Icon, Level = LevelToString(skill.Level) });
            }
            view.UpdateMartialArts(skillButtons, mantra == null ? null : new MartialArtsInfo { Name = mantra.Item.Name, Icon = mantra.Item.Icon, Level = LevelToString(mantra.Level) });
            UpdateIntroduction(introductionIndex);
        }

        /// <summary>
        /// Index skillButtons is the mantra; the others are skills. The entry described is
        /// described anew when the buttons are redrawn.
        /// </summary>
        public void UpdateIntroduction(int index)
        {
            introductionIndex = index;
            if (index == skillButtons)
                UpdateMantraIntroduction(mantra);
            else
                UpdateSkillIntroduction(index < skills.Count ? skills[index] : null);
        }

        public void SortSkills()
        {
            var info = new MartialArtsWindowInfo { Type = MartialArtsWindowInfo.ListType.Skill, Mapping = mapping };
            info.Skills.AddRange(Character.Skill.Values.Where(skill => skill.Item != null));
            Open(info, info.Skills.Count);
        }

        public void SortMantra()
        {
            var info = new MartialArtsWindowInfo { Type = MartialArtsWindowInfo.ListType.Mantra, Mapping = mapping };
            info.Mantras.AddRange(Character.Mantra.Values.Where(data => data.Item != null));
            Open(info, info.Mantras.Count);
        }

        private void Open(MartialArtsWindowInfo info, int count)
        {
            if (count == 0)
                view.OpenLearnedEmptyWindow(Data.Get<StringTable>(learnedEmptyId)?.Text);
            else
                view.OpenMartialArtsWindow(info);
        }
    }
}
