/*
 * Shows one party member's stats from a MemberPropertyInfo. It sets the element sprite and name,
 * passes HP and MP as current and maximum pairs to the bar widgets, and writes each combat stat as
 * plain integer text. The friend rank widget appears only for a rank of zero or more.
 */
using UnityEngine;

namespace Fenratro.UI
{
    public class WGMemberProperty : UIWidget
    {
        public WGImage Element;
        public WGText Name;
        public WGFriendRank Friend;
        public WGFilledMark HP;
        public WGFilledMark MP;
        public WGText Attack;
        public WGText Defense;
        public WGText Hit;
        public WGText Dodge;
        public WGText Parry;
        public WGText Critical;
        public WGText CounterAttack;
        public WGText Move;

        public void UpdateMemberProperty(MemberPropertyInfo info)
        {
            Element.Sprite = info.Element;
            Name.Text = info.Name;
            // A negative rank marks a member with no friend rank; zero and above are shown and
            // passed on.
            if (info.Rank < 0) Friend.gameObject.SetActive(false);
            else
            {
                Friend.gameObject.SetActive(true);
                Friend.SetFriendRank(info.Rank);
            }
            // Current and maximum values are passed as a pair; the bar widget decides how to
            // display them.
            HP.SetValue(info.HP, info.Max_HP);
            MP.SetValue(info.MP, info.Max_MP);
            Attack.Text = info.Attack.ToString();
            Defense.Text = info.Defense.ToString();
            Hit.Text = info.Hit.ToString();
            Dodge.Text = info.Dodge.ToString();
            Parry.Text = info.Parry.ToString();
            Critical.Text = info.Critical.ToString();
            CounterAttack.Text = info.CounterAttack.ToString();
            Move.Text = info.Move.ToString();
        }
    }

    /// <summary>
    /// Plain data carrier. Rank defaults to 0, so the friend widget is shown unless the caller sets
    /// a negative value.
    /// </summary>
    public class MemberPropertyInfo
    {
        public Sprite Element;
        public string Name;
        public int Rank;
        public int HP;
        public int Max_HP;
        public int MP;
        public int Max_MP;
        public int Attack;
        public int Defense;
        public int Hit;
        public int Dodge;
        public int Parry;
        public int Critical;
        public int CounterAttack;
        public int Move;
    }
}
