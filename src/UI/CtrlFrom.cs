/*
 * Base for UI controllers. It exposes the global Game services as shorthand properties, each read
 * anew on every access, and adds helpers that turn a Props into display text.
 * FillPropsIntroduction fills the shared introduction fields and calls
 * GetPropsConditionDescripition, which uses ReplaceString for the condition text.
 */
using Fenratro.Controller;
using Fenratro.Data;
using Fenratro.Features;
using Fenratro.Manager;
using Fenratro.Platform;
using Fenratro.Resource;
using Fenratro.Utility ;
using System;

namespace Fenratro.UI
{
    /// <summary>
    /// 所有與UI有關系的類都 要繼承 CtrlFrom
    /// </summary>
    public abstract class CtrlFrom
    {
        //所有共用接口都放到 CtrlFrom 類中
        internal IResourceProvider Resource => Game.Resource;
        internal InputManager Input => Game.Input;
        internal GameData GameData => Game.GameData;
        internal IDataProvider Data => Game.Data;
        internal IEntityManager EntityManager => Game.EntityManager;
        internal UIManager UI => Game.UI;
        internal MusicPlayer MusicPlayer => Game.MusicPlayer;
        internal Inventory Inventory => Game.GameData.Inventory;
        internal IPlatform Platform => Game.Platform;
        internal RoundManager RoundManager => Game.GameData.Round;


        /// <summary>
        /// StringTool.Replace runs only when the text contains a brace; plain strings are returned
        /// as they are.
        /// </summary>
        protected string ReplaceString(string str) {
            if (str.Contains("{") || str.Contains("}")) {
                return StringTool.Replace(str, true);
            }
            else {
                return str;
            }

        }

        protected string GetPropsConditionDescripition(Props prop) {
            string tmp = "";
            // The heading and the names appear only when the props lists characters that may use
            // it.
            if (prop.CanUseID != null && prop.CanUseID.Count != 0) {
                tmp = this.Data.Get<StringTable>("SecondaryInterface0502").Text;
                for (int i = 0; i < prop.CanUseID.Count; i++)//角色
                {
                    string nameID = prop.CanUseID[i];//获取该道具角色需求信息

                    // A character missing from Community counts as open, so only characters that
                    // are known and not open are left out.
                    bool bOpen = true;
                    if (GameData.Community.ContainsKey(nameID)) {
                        bOpen = GameData.Community[nameID].isOpen;
                    }

                    if (bOpen) {
                        CharacterExteriorData chardata = GameData.Exterior[nameID];
                        string name = chardata.SurName + chardata.Name;
                        // Names are joined with '、'. For users A and B the text becomes the
                        // heading plus "A、B" once the trailing mark is trimmed.
                        tmp += name + '、';
                    }

                }
                if (tmp.EndsWith("、")) {
                    tmp = tmp.Substring(0, tmp.Length - 1);
                }

            }
            // With no user list the result starts with the line break, because tmp is still empty
            // here.
            if (!prop.ConditionDescription.IsNullOrEmpty()) {
                tmp += "\n" + ReplaceString(prop.ConditionDescription);
            }
            return tmp;
        }

        /// <summary>
        /// Fills the introduction of a props: its name, category icon, descriptions and condition.
        /// </summary>
        protected T FillPropsIntroduction<T>(T info, Props props) where T : PropsIntroductionInfo
        {
            info.PropsName = props.Name;
            info.PropsCategory = Resource.Load<UnityEngine.Sprite>(string.Format(GameConfig.PropsCategoryPath, (int)props.PropsCategory));
            info.Description = props.Description;
            info.EffectDescription = props.PropsEffectDescription;
            info.ConditionDescription = GetPropsConditionDescripition(props);
            return info;
        }
    }
}
