/*
 * A list-style tooltip that reuses a fixed pool of WGTitleValue rows found among its children.
 * ShowTip hides every row, then formats and enables one row per TipInfo in order, and tips beyond
 * the pool size are dropped. Each TipType maps to fixed settings for the row: height, title and
 * value visibility, offsets, colours and font sizes. The context types instead size the row to the
 * title's preferred height after formatting it. Test fills the rows with random sample content
 * from the context menu.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    /// <summary>
    /// 列表類型的 Tip
    /// </summary>
    public class WGTip : UIWidget
    {
        public enum TipType
        {
            VeryBigTitle,
            BigTitle,
            Title,
            TitleValue,
            TitleImportantValue,
            Context,
            TraitContext,
            FacilityContext,
            LevelUP
        }

        /// <summary>
        /// Filled lazily by the first ResteAll and never rebuilt afterwards.
        /// </summary>
        private List<WGTitleValue> Values = null;

        public void HideTip()
        {
            gameObject.SetActive(false);
        }

        public void ResteAll()
        {
            if (Values == null)
            {
                Values = new List<WGTitleValue>();
                // Passing true includes inactive rows, which matters because rows are disabled
                // between uses.
                var temp = GetComponentsInChildren<WGTitleValue>(true);
                Values.AddRange(temp);
            }
            for (int i = 0; i < Values.Count; i++)
            {
                Values[i].gameObject.SetActive(false);
            }
        }

        public void ShowTip(List<TipInfo> tipinfos)
        {
            ResteAll();

            int index = 0;
            for (int i = 0; i < tipinfos.Count; i++)
            {
                // Tips past the pool size are ignored. With 10 tips and 6 rows, only the first 6
                // show.
                if (index >= Values.Count)
                    break;

                WGTitleValue wg = Values[index];
                TipInfo tip = tipinfos[i];
                SetTipType(wg, tip.type, tip.title, tip.value);
                wg.gameObject.SetActive(true);

                index++;
            }
            gameObject.SetActive(true);
        }

        public void SetTipType(WGTitleValue titlevalue, TipType type, string title, string value)
        {
            switch (type)
            {
                // VeryBigTitle, BigTitle and Title share a height of 36, a centred title and a
                // hidden value. They differ only in font size (36, 26, 24) and title colour.
                case TipType.VeryBigTitle:
                    titlevalue.SetHihgt(36);
                    titlevalue.TitleFormat(title, true, Vector2.zero, new Color32(242, 205, 135, 255), TextAnchor.MiddleCenter, 36);
                    titlevalue.ValueFromat(value, false, new Vector2(60, 0), Color.white);
                    break;
                case TipType.BigTitle:
                    titlevalue.SetHihgt(36);
                    titlevalue.TitleFormat(title, true, Vector2.zero, new Color32(242, 205, 135, 255), TextAnchor.MiddleCenter, 26);
                    titlevalue.ValueFromat(value, false, new Vector2(60, 0), Color.white);
                    break;
                case TipType.Title:
                    titlevalue.SetHihgt(36);
                    titlevalue.TitleFormat(title, true, Vector2.zero, new Color32(196, 196, 196, 255), TextAnchor.MiddleCenter, 24);
                    titlevalue.ValueFromat(value, false, new Vector2(60, 0), Color.white);
                    break;
                // The title is indented by 15 and the value is shown in white at offset 60.
                case TipType.TitleValue:
                    titlevalue.SetHihgt(36);
                    titlevalue.TitleFormat(title, true, new Vector2(15, 0), new Color32(255, 244, 225, 255));
                    titlevalue.ValueFromat(value, true, new Vector2(60, 0), Color.white);
                    break;
                // The title shifts right to 85, and the value sits at offset 3 in a larger size-28
                // font and a distinct colour.
                case TipType.TitleImportantValue:
                    titlevalue.SetHihgt(36);
                    titlevalue.TitleFormat(title, true, new Vector2(85, 0), new Color32(255, 244, 225, 255));
                    titlevalue.ValueFromat(value, true, new Vector2(3, 0), new Color32(0, 189, 196, 255), fontsize:28);
                    break;
                case TipType.Context:
                    // For the context types, the height is set after TitleFormat so that
                    // preferredHeight measures the newly assigned text.
                    titlevalue.TitleFormat(title, true, new Vector2(0, 0), new Color32(255, 244, 225, 255));
                    titlevalue.ValueFromat(value, false, new Vector2(60, 0), Color.white);
                    titlevalue.SetHihgt((int)titlevalue.Title.preferredHeight);
                    break;
                case TipType.TraitContext:
                    titlevalue.TitleFormat(title, true, Vector2.zero, new Color32(196, 196, 196, 255));
                    titlevalue.ValueFromat(value, false, new Vector2(60, 0), Color.white);
                    titlevalue.SetHihgt((int)titlevalue.Title.preferredHeight);
                    break;
                case TipType.FacilityContext:
                    titlevalue.TitleFormat(title, true, new Vector2(0, 0), new Color32(255, 244, 225, 255), TextAnchor.MiddleCenter, 24);
                    titlevalue.ValueFromat(value, true, new Vector2(60, 0), Color.white);
                    titlevalue.SetHihgt((int)titlevalue.Title.preferredHeight);
                    break;
                // The title is hidden and only the value is shown, in its own highlight colour.
                case TipType.LevelUP:
                    titlevalue.SetHihgt(36);
                    titlevalue.TitleFormat(title, false, new Vector2(15, 0), new Color32(255, 244, 225, 255));
                    titlevalue.ValueFromat(value, true, new Vector2(60, 0), new Color32(253, 66, 13, 255));
                    break;
            }
        }

        /// <summary>
        /// Available from the component's context menu. It shows between 4 (inclusive) and
        /// Values.Count (exclusive) random rows. ResteAll runs first so that Values is populated.
        /// </summary>
        [ContextMenu("test")]
        public void Test()
        {
            gameObject.SetActive(true);
            ResteAll();

            int count = UnityEngine.Random.Range(4, Values.Count);
            for (int i = 0; i < count; i++)
            {
                // The integer Range excludes its maximum, so this yields 0 to 8, covering all nine
                // TipType values. TraitContext and FacilityContext have no case below and keep
                // empty strings.
                TipType type = (TipType)UnityEngine.Random.Range(0, 9);
                string tt = "";
                string vv = "";
                switch (type)
                {
                    case TipType.VeryBigTitle:
                        tt = "測試超大標題";
                        break;
                    case TipType.BigTitle:
                        tt = "測試大標題";
                        break;
                    case TipType.Title:
                        tt = "測試標題";
                        break;
                    case TipType.TitleValue:
                        tt = "測試數值";
                        vv = UnityEngine.Random.Range(0, 9999).ToString();
                        break;
                    case TipType.TitleImportantValue:
                        tt = "重要數值";
                        vv = UnityEngine.Random.Range(0, 9999).ToString();
                        break;
                    case TipType.Context:
                        tt = "這是描述這是描述這是描述這是描述十八這是描述這是描述這是描述這是描三十六這是描述這是描述這是描";
                        break;
                    case TipType.LevelUP:
                        vv = "Lv. 1 → Lv. 10";
                        break;
                }

                SetTipType(Values[i], type, tt, vv);
                Values[i].gameObject.SetActive(true);
            }
        }
    }
}
