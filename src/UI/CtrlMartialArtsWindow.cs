/*
 * Lists a character's skills or mantras and makes the chosen mantra the running one.
 * SetSortMartialArts must come first: it stores the window info and mapping, resets the selection
 * and asks the view for one row per entry. The view then calls UpdatemartialArtsBtn for each
 * visible row, which fills it from the skill or mantra at that row's index. UpdateIntroduction
 * records the selected row, and ChangeMartialArts acts on that recorded row.
 */
using Fenratro.Data;

namespace Fenratro.UI
{
    /// <summary>
    /// Controller of the martial-arts window: lists a character's skills or mantras with their
    /// details; choosing a mantra makes it the one the character runs.
    /// </summary>
    public class CtrlMartialArtsWindow : CtrlFormMartialArts
    {
        /// <summary>
        /// Hides the base view with the window's own type; the getter gives null if the base view
        /// is of another type.
        /// </summary>
        protected new UIMartialArtsWindow view
        {
            get => base.view as UIMartialArtsWindow;
            set => base.view = value;
        }

        private MartialArtsWindowInfo info;

        /// <summary>
        /// The selected row, reset to 0 for each new list and changed only by an in-range
        /// UpdateIntroduction; ChangeMartialArts reads it.
        /// </summary>
        private int index;

        public CtrlMartialArtsWindow(UIMartialArtsWindow view) : base(view) { }

        /// <summary>
        /// Counts only the list that info.Type picks: a skill list with 3 skills gives 3, however
        /// many mantras the info also holds.
        /// </summary>
        private int Count => info.Type == MartialArtsWindowInfo.ListType.Skill ? info.Skills.Count : info.Mantras.Count;

        public void SetSortMartialArts(MartialArtsWindowInfo info)
        {
            this.info = info;
            mapping = info.Mapping;
            index = 0;
            view.UpdateMartialArts(Count);
        }

        public void UpdatemartialArtsBtn(IScrollItme item)
        {
            var scrollInfo = new ScrollInfo();
            if (info.Type == MartialArtsWindowInfo.ListType.Skill)
            {
                SkillData skill = info.Skills[item.Index];
                scrollInfo.ItemName = skill.Item.Name;
                scrollInfo.ItemIcon = skill.Item.Icon;
                scrollInfo.Remark = LevelToString(skill.Level);
            }
            else
            {
                MantraData mantra = info.Mantras[item.Index];
                scrollInfo.ItemName = mantra.Item.Name;
                scrollInfo.ItemIcon = mantra.Item.Icon;
                scrollInfo.Remark = LevelToString(mantra.Level);
                // Only mantra rows set the sign, which marks the running mantra; skill rows keep
                // the ScrollInfo default.
                scrollInfo.IsShowSign = mantra.IsWork;
            }
            item.UpdateWidget(scrollInfo);
        }

        public void UpdateIntroduction(int index)
        {
            // An out-of-range row is ignored and the previous selection stays: with 3 entries,
            // index 3 or -1 returns here.
            if (index < 0 || index >= Count) return;
            this.index = index;
            if (info.Type == MartialArtsWindowInfo.ListType.Skill)
                UpdateSkillIntroduction(info.Skills[index]);
            else
                UpdateMantraIntroduction(info.Mantras[index]);
        }

        /// <summary>
        /// A chosen mantra becomes the running one, in place of any other.
        /// </summary>
        public void ChangeMartialArts()
        {
            if (info.Type == MartialArtsWindowInfo.ListType.Mantra)
            {
                var character = GameData.Character[mapping.InfoId];
                // SetWork runs before AttachMantraEffect, so the effects are attached for the
                // newly running mantra.
                character.Mantra.SetWork(info.Mantras[index].Id);
                character.AttachMantraEffect();
            }
            // Reached for skill lists too, where nothing is changed, so the view always gets a
            // positive result.
            view.ExecuteResult(true);
        }
    }
}
