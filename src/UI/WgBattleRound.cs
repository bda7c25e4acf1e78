/*
 * Shows the current battle round and the win and lose conditions, each prefixed by a localized
 * title from the string table.
 */
using Fenratro.Data;
using Fenratro.Utility;
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    public class WgBattleRound : UIWidget
    {
        [SerializeField]
        private Text text_current;
        [SerializeField]
        private Text text_win_lose;

        //勝利條件
        private const string wintitle = "SecondaryInterface2010";
        //失敗條件
        private const string losetitle = "SecondaryInterface2011";

        public void UpdateRound(int round)
        {
            Show();
            text_current.text = round.ToString();
        }

        /// <summary>
        /// Both tips give "win title\nwin\nlose title\nlose", and a lose tip alone leaves a leading
        /// newline. If both are empty the text is blank, but the widget still shows.
        /// </summary>
        public void UpdateCondition(string wintip, string losetip)
        {
            Show();
            string text = string.Empty;
            if (!wintip.IsNullOrEmpty())
            {
                // The local name shadows the constant, so the constant is reached through the
                // class name.
                string wintitle = Data.Get<StringTable>(WgBattleRound.wintitle).Text;
                wintip = StringTool.ParseName(wintip);
                text = text + wintitle + "\n" + wintip;
            }
            if (!losetip.IsNullOrEmpty())
            {
                string losetitle = Data.Get<StringTable>(WgBattleRound.losetitle).Text;
                losetip = StringTool.ParseName(losetip);
                text = text + "\n" + losetitle + "\n" + losetip;
            }

            text_win_lose.text = text;
        }
    }
}
