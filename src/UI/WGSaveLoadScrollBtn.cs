/*
 * Fills one save slot entry in a scrolling list from a SaveLoadScrollInfo passed as the first
 * element of UpdateWidget's arguments. A slot with data shows Btn and hides Notice, and an empty
 * slot does the reverse. Each text hides itself when its string is null or empty, and the
 * screenshot hides when no sprite is given. A null argument array hides the whole entry.
 */
using Fenratro.Controller;
using Fenratro.Data;
using Fenratro.Flow;
using Fenratro.UI;
using Fenratro.Utility;
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    public class WGSaveLoadScrollBtn : WGTabBtn, IScrollItme
    {
        [SerializeField]
        WGText number;
        [SerializeField]
        WGImage screenshot;
        [SerializeField]
        WGText name;
        [SerializeField]
        WGText title;
        [SerializeField]
        WGText year;
        [SerializeField]
        WGText month;
        [SerializeField]
        WGText season;
        [SerializeField]
        WGText daynight;
        [SerializeField]
        WGText savedate;
        [SerializeField]
        WGText savetime;
        [SerializeField]
        WGText totalhour;
        [SerializeField]
        WGText totalminute;
        [SerializeField]
        GameObject Btn;
        [SerializeField]
        GameObject Notice;

        public void UpdateWidget(params object[] obj)
        {
            if (obj != null)
            {
                // Only obj[0] is read; any other elements are ignored.
                var info = obj[0] as SaveLoadScrollInfo;
                if (info.hasdata)
                {
                    Btn.SetActive(true);
                    Notice.SetActive(false);
                }
                else
                {
                    Btn.SetActive(false);
                    Notice.SetActive(true);
                }
                SetObj(number, info.number);
                if (info.screenshot == null)
                {
                    screenshot.gameObject.SetActive(false);
                }
                else
                {
                    screenshot.gameObject.SetActive(true);
                    screenshot.Sprite = info.screenshot;
                }
                SetObj(name, info.name);
                SetObj(title, info.title);
                SetObj(year, info.year);
                SetObj(month, info.month);
                SetObj(season, info.season);
                SetObj(daynight, info.daynight);
                SetObj(savedate, info.savedate);
                SetObj(savetime, info.savetime);
                SetObj(totalhour, info.totalhour);
                SetObj(totalminute, info.totalminute);
                Show();
            }
            else
            {
                Hide();
            }
        }

        /// <summary>
        /// A null or empty string hides the text object instead of showing a blank label.
        /// </summary>
        private void SetObj(WGText text,string value)
        {
            if (value.IsNullOrEmpty())
            {
                text.gameObject.SetActive(false);
            }
            else {
                text.gameObject.SetActive(true);
                text.Text = value;
            }
        }
    }

    /// <summary>
    /// Display strings for one slot. hasdata starts false, so a newly made info shows as an empty
    /// slot.
    /// </summary>
    public class SaveLoadScrollInfo
    {
        public string number;
        public Sprite screenshot;
        public string name;
        public string title;
        public string year;
        public string month;
        public string season;
        public string daynight;
        public string savedate;
        public string savetime;
        public string totalhour;
        public string totalminute;
        public bool hasdata = false;
    }
}
