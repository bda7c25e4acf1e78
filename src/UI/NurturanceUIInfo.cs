/*
 * Data holders for a nurturance display: named stat values keyed by name, a list of tips, and
 * background and movie identifiers. A NurturanceUIInfo can be reused; Clear empties it, and
 * AddValueInfo and AddTipInfo refill it.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

namespace Fenratro.UI
{
    public class ValueInfo
    {
        public string key;
        public int value;
        public int max;
        public int addexp;
        public int afteraddvalue;

        public ValueInfo()
        {
            key = "";
            value=0;
            max=0;
            addexp=0;
            afteraddvalue = 0;
        }

        /// <summary>
        /// afteraddvalue is computed once here, so value 40 with addexp 15 gives 55; later edits to
        /// value or addexp leave it unchanged.
        /// </summary>
        public ValueInfo(string key, int value = 0, int max = 0, int addexp=0)
        {
            this.key = key;
            this.value = value;
            this.max = max;
            this.addexp = addexp;
            afteraddvalue = value + addexp;
        }
    }

    public class TipInfo
    {
        public WGTip.TipType type;
        public string title;
        public string value;
    }

    public class NurturanceUIInfo
    {
        public string background;

        public string eventmovienumber;

        public string nurturancemovienumber;


        public Dictionary<string, ValueInfo> ValueInfos = new Dictionary<string, ValueInfo>();
        public List<TipInfo> TipInfos = new List<TipInfo>();

        public void Clear()
        {
            // The strings are reset to empty rather than null, so readers after Clear see "".
            background = string.Empty;
            nurturancemovienumber = string.Empty;
            eventmovienumber = string.Empty;
            ValueInfos.Clear();
            TipInfos.Clear();
        }

        /// <summary>
        /// Entries are keyed by info.key, and a later entry with the same key replaces the earlier
        /// one instead of throwing as Dictionary.Add would; a null key throws.
        /// </summary>
        public void AddValueInfo(ValueInfo info)
        {
            if (ValueInfos.ContainsKey(info.key))
            {
                ValueInfos[info.key] = info;
            }
            else
            {
                ValueInfos.Add(info.key, info);
            }
            
        }

        /// <summary>
        /// Returns null for an unknown key, so callers must check the result before use.
        /// </summary>
        public ValueInfo GetValueInfo(string key)
        {
            if(ValueInfos.ContainsKey(key))
            {
                return ValueInfos[key];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Tips are appended in call order, and duplicates are kept.
        /// </summary>
        public void AddTipInfo(WGTip.TipType type, string title, string value)
        {
            var inof = new TipInfo()
            {
                type = type,
                title = title,
                value = value
            };
            TipInfos.Add(inof);
        }
    }
}
