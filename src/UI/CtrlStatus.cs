using System.Collections.Generic;
using Fenratro.Data;

namespace Fenratro.UI
{
    /// <summary>
    /// Controller of the status page: the talents (traits) of the character chosen on the home
    /// page, a few to a page of the looping talent list.
    /// </summary>
    public class CtrlStatus : CtrlFrom
    {
        private const int talentsPerPage = 3;

        private UIStatus view;

        private List<List<TalentInfo>> pages = new List<List<TalentInfo>>();

        public CtrlStatus(UIStatus view)
        {
            this.view = view;
        }

        public void OnCharacterChanged(CharacterMapping mapping)
        {
            pages.Clear();
            CharacterInfoData character = GameData.Character[mapping.InfoId];
            foreach (var trait in character.Trait.Values)
            {
                Trait row = Data.Get<Trait>(trait.Id);
                if (row == null) continue;
                if (pages.Count == 0 || pages[pages.Count - 1].Count == talentsPerPage)
                    pages.Add(new List<TalentInfo>());
                pages[pages.Count - 1].Add(new TalentInfo { Name = row.Name, Description = row.Description });
            }
            view.UpdateTalent(pages.Count);
        }

        public void UpdateTalentItem(IScrollItme item)
        {
            item.UpdateWidget(pages[item.Index]);
        }

        /// <summary>
        /// Whether the talents take more than one page, so that the list may be turned.
        /// </summary>
        public bool CheckPage() => pages.Count > 1;
    }
}
