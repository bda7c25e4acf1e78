using System.Collections.Generic;
using Fenratro.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    /// <summary>
    /// Registration's trait panel: a button for each trait still open to pick and for each picked
    /// one (spare buttons are hidden), and the points left.
    /// </summary>
    public class WGTrait : UIWidget
    {
        public List<WGTraitBtn> Unselect = new List<WGTraitBtn>();
        public List<WGTraitBtn> Selected = new List<WGTraitBtn>();
        public Text Point;

        public void UpdateWidget(TraitUIInfo info)
        {
            Fill(Unselect, info.Unselect);
            Fill(Selected, info.Selected);
            Point.text = info.Point.ToString();
        }

        private void Fill(List<WGTraitBtn> buttons, List<string> ids)
        {
            for (int i = 0; i < buttons.Count; i++)
            {
                bool used = i < ids.Count;
                buttons[i].gameObject.SetActive(used);
                if (used)
                    buttons[i].Name.text = Data.Get<Trait>(ids[i])?.Name;
            }
        }
    }
}
