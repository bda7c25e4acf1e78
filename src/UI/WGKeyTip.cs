/*
 * Shows button hints on a fixed set of child WGKeyInfo slots. SetString builds the hint list for a
 * TipType, GetKey turns the keys gathered so far into one KeyInfo with its string table text, and
 * ShowTip hides every slot and fills them in order.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Fenratro.Controller;
using Fenratro.Data;

namespace Fenratro.UI
{
    public class WGKeyTip : UIWidget
    {
        /// <summary>
        /// Cached child slots, filled on the first ResetAll call; ShowTip relies on ResetAll
        /// running first to have the list.
        /// </summary>
        List<WGKeyInfo> Values = null;

        private const string cancelTipId = "SecondaryInterface3401";
        private const string submitTipId = "SecondaryInterface3402";
        private const string selectTipId = "SecondaryInterface3403";
        private const string mainPageTipId = "SecondaryInterface3404";
        private const string subPageTipId = "SecondaryInterface3405";
        private const string countTipId = "SecondaryInterface3406";

        public enum TipType
        {
            /// <summary>
            /// 一般TIp
            /// </summary>
            Normal,
            /// <summary>
            /// 家TIp
            /// </summary>
            Home,
            /// <summary>
            /// 設施TIp
            /// </summary>
            Facility,
            /// <summary>
            /// 商店TIp
            /// </summary>
            Count,
            /// <summary>
            /// 當鋪
            /// </summary>
            Pawnshop,
        }

        public void ResetAll()
        {
            if (Values == null)
            {
                Values = new List<WGKeyInfo>();
                // Without includeInactive, GetComponentsInChildren skips inactive children, so
                // only the slots active at this first call are cached.
                WGKeyInfo[] infos = GetComponentsInChildren<WGKeyInfo>();
                Values.AddRange(infos);
            }

            for (int i = 0; i < Values.Count; i++)
            {
                Values[i].gameObject.SetActive(false);
            }
        }

        public void ShowTip(List<KeyInfo> keyInfos)
        {
            ResetAll();
            int num = 0;
            for (int i = 0; i < keyInfos.Count; i++)
            {
                // Hints beyond the number of cached slots are dropped.
                if (num >= Values.Count)
                    return;
                var valueInfo = Values[num];
                var keyInfo = keyInfos[i];
                valueInfo.ShowInfo(keyInfo);
                valueInfo.gameObject.SetActive(true);
                num++;
            }
        }

        public void SetString(TipType type)
        {
            List<KeyInfo> keyInfos = new List<KeyInfo>();
            List<Controller.Key> keys = new List<Controller.Key>();

            // Keys accumulate in one list, and each GetKey call empties it, so every hint gets
            // only the keys added since the previous call.
            keys.Add(Key.Submit);
            keyInfos.Add(GetKey(ref keys, submitTipId));

            keys.Add(Key.Cancel);
            keyInfos.Add(GetKey(ref keys, cancelTipId));

            // Count and Pawnshop split selection into an up/down select hint and a left/right
            // count hint; other types show one four-way select hint. Example: Home yields five
            // hints (submit, cancel, select, main page, sub page), and Normal yields three.
            if (type == TipType.Count || type == TipType.Pawnshop)
            {
                keys.Add(Key.LeftAxisUp);
                keys.Add(Key.LeftAxisDown);
                keyInfos.Add(GetKey(ref keys, selectTipId, false, KeyInfo.WayType.UD));

			    keys.Add(Key.LeftAxisLeft);
                keys.Add(Key.LeftAxisRight);
                keyInfos.Add(GetKey(ref keys, countTipId, false, KeyInfo.WayType.LR));
            }
            else
            {
                keys.Add(Key.LeftAxisUp);
                keys.Add(Key.LeftAxisLeft);
                keys.Add(Key.LeftAxisDown);
                keys.Add(Key.LeftAxisRight);
                keyInfos.Add(GetKey(ref keys, selectTipId));
            }

            // Page hints are marked for two icons, one for each key of the pair.
            if (type == TipType.Home || type == TipType.Facility || type == TipType.Pawnshop)
            {
                keys.Add(Key.LT);
                keys.Add(Key.RT);
                keyInfos.Add(GetKey(ref keys, mainPageTipId, true));
            }

            if (type == TipType.Home)
            {
                keys.Add(Key.LB);
                keys.Add(Key.RB);
                keyInfos.Add(GetKey(ref keys, subPageTipId, true));
            }

            ShowTip(keyInfos);
        }

        KeyInfo GetKey(ref List<Controller.Key> keys, string id = "", bool twoIcons = false, KeyInfo.WayType wayType = KeyInfo.WayType.All)
        {
            KeyInfo keyInfo = new KeyInfo();
            var tempKeys = new List<Controller.Key>();
            tempKeys.AddRange(keys);
            keys.Clear();

            if (twoIcons)
                keyInfo.JoystickNum = 2;
            // The text is null when the id has no string table entry.
            var tipText = Data.Get<StringTable>(id)?.Text;

            keyInfo.Keys.AddRange(tempKeys);
            keyInfo.Explanation = tipText;
            keyInfo.currentWayType = wayType;

            return keyInfo;
        }
    }
}
