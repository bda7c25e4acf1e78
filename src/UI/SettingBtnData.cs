/*
 * Holds the text and two icons for one settings-menu button. Setting Index picks a BtnType, and
 * setting currentType looks up the button text in the StringTable and loads the normal and _On
 * sprites, so all three follow the type.
 */
using System;
using UnityEngine;
using Fenratro.Data;
using Fenratro.FSM;

namespace Fenratro.UI
{
    public class SettingBtnData
    {
        /// <summary>
        /// For Save the sprites load from Image/UI/UISetting/Set_Btn_Save.png and
        /// Set_Btn_Save_On.png. BtnText becomes null when the table has no entry for the id.
        /// </summary>
        public BtnType currentType
        {
            get => type;
            set
            {
                type = value;
                var id = "";
                switch(value)
                {
                    case BtnType.Continue:id = "SecondaryInterface2401"; break;
                    case BtnType.Save: id = "SecondaryInterface2410"; break;
                    case BtnType.Battle: id = "SecondaryInterface2414"; break;
                    case BtnType.Load: id = "SecondaryInterface2403"; break;
                    case BtnType.Setting: id = "SecondaryInterface2404"; break;
                    case BtnType.Home: id = "SecondaryInterface2411"; break;
                    case BtnType.Exit: id = "SecondaryInterface2405"; break;
                }
                BtnText = Game.Data.Get<StringTable>(id)?.Text;
                Icon = Game.Resource.Load<Sprite>(string.Format(iconpath, getName(value, false)));
                Icon_On = Game.Resource.Load<Sprite>(string.Format(iconpath, getName(value, true)));

            }
        }

        string iconpath = "Image/UI/UISetting/{0}.png";

        /// <summary>
        /// Indices 0 to 5 map to every type except Battle, which can be set only through
        /// currentType. Any other index is stored but keeps the previous type and assets.
        /// </summary>
        public int Index
        {
            get => index;
            set
            {
                index = value;
                switch(value)
                {
                    case 0: currentType = BtnType.Continue; break;
                    case 1: currentType = BtnType.Save; break;
                    case 2: currentType = BtnType.Load; break;
                    case 3: currentType = BtnType.Setting; break;
                    case 4: currentType = BtnType.Home; break;
                    case 5: currentType = BtnType.Exit; break;
                }
            }
        }
        public Sprite Icon;
        public Sprite Icon_On;

        private int index = 0;
        /// <summary>
        /// Field defaults do not run the currentType setter, so Icon, Icon_On and BtnText stay
        /// unset until Index or currentType is assigned.
        /// </summary>
        private BtnType type = BtnType.Continue;
        public string BtnText = string.Empty;

        public enum BtnType
        {
            Continue,
            Save,
            Battle,
            Load,
            Setting,
            Home,
            Exit
        }

        private string getName(BtnType type, bool on = false )
        {
            if (!on)
                return "Set_Btn_" + type.ToString();
            else
                return "Set_Btn_" + type.ToString() + "_On";
        }
    }
}
