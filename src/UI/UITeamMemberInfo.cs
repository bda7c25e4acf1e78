/*
 * Fills one party slot on the team panel from a PartyInfo, hiding the slot when there is no
 * member.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    /// <summary>
    /// One party member on the resident team panel: portrait, element, name and HP/MP bars. A null
    /// info hides the slot.
    /// </summary>
    public class UITeamMemberInfo : UIWidget
    {
        [SerializeField] private WGImage protrait;
        [SerializeField] private WGImage element;
        [SerializeField] private WGText fullName;
        [SerializeField] private Slider hp;
        [SerializeField] private Slider mp;
        [SerializeField] private WGText hpText;
        [SerializeField] private WGText mpText;

        public void UpdateInfo(PartyInfo info)
        {
            if (info == null)
            {
                Hide();
                return;
            }
            Show();
            // The portrait and element sprites are loaded through format strings; the element
            // enum's numeric value fills the path.
            protrait.Sprite = Resource.Load<Sprite>(string.Format(GameConfig.HeadProtraitPath, info.Protrait));
            element.Sprite = Resource.Load<Sprite>(string.Format(GameConfig.ElementPath, (int)info.Element));
            fullName.Text = info.FullName;
            // The max check avoids dividing by zero; a zero max shows an empty bar.
            hp.value = info.MaxHp > 0 ? info.Hp / info.MaxHp : 0;
            mp.value = info.MaxMp > 0 ? info.Mp / info.MaxMp : 0;
            // The raw values are shown, for example "30/100".
            hpText.Text = $"{info.Hp}/{info.MaxHp}";
            mpText.Text = $"{info.Mp}/{info.MaxMp}";
        }
    }
}
