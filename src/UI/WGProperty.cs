/*
 * Fills a title-value row for one property, taking the title from the StringTable entry
 * Property_{name}. The battle overload reads values from a WuxiaUnit, and the character overload
 * reads them from CharacterInfoData.Property. HP, and also MP in the character case, is shown as a
 * pair with the next enum member.
 */
using UnityEngine;
using UnityEngine.UI;
using Fenratro.Battle;
using Fenratro.Data;
using static Fenratro.Data.CharacterInfoData;

namespace Fenratro.UI
{
    public class WGProperty : WGTitleValue
    {
        private const string propertyFormat = "Property_{0}";

        private const string elementFormat = "Element_{0}";

        public void SetProperty(BattleProperty prop, WuxiaUnit unit)
        {
            string str = string.Format(propertyFormat, prop.ToString());
            string s= string.Empty;
            // Any exception during the lookup, such as the table lacking the entry, falls back to
            // the title Title. The character overload has no such fallback.
            try
            {
                s = Game.Data.Get<Data.StringTable>(str).Text;
            }catch
            {
                s = "Title";
            }
            SetTitle(s);
            

            if(prop == BattleProperty.HP)
            {
                // The second value is the enum member right after HP, so values 120 and 300 give
                // 120/300.
                SetValue(unit[prop].ToString() + "/" + unit[(BattleProperty)(prop + 1)].ToString());
            }
            else if (prop == BattleProperty.Element)
            {
                // The unit's Element is cast to Element, and formatting it into Element_{0} uses
                // the member name as the key of the displayed text.
                var index = (Element)unit.Element;
                var s1 = string.Format(elementFormat, index);
                var text =  Game.Data.Get<StringTable>(s1).Text;
                SetValue(text);
            }
            else
            {
                SetValue(unit[prop].ToString());

            }

            
        }

        public void SetProperty(CharacterProperty prop, CharacterInfoData info)
        {
            string str = string.Format(propertyFormat, prop.ToString());
            string s = Game.Data.Get<Data.StringTable>(str).Text;
            SetTitle(s);
            if (prop == CharacterProperty.HP||prop==CharacterProperty.MP)
            {
                SetValue(info.Property[prop].Value + "/" + info.Property[prop+1].Value);
            }
            else
            {
                SetValue(info.Property[prop].Value.ToString());
            }
            }
    }
}
