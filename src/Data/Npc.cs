/*
 * Holds one tab-delimited NPC record: name, remark, character info and exterior ids, a trigger
 * flag, behaviour ids and an interaction height. Each value is exposed through a property that
 * raises OnPropertyChanged only when the value really changes. Clone is overridden so that a copy
 * gets its own behaviour-id list instead of sharing the original's.
 */
using FileHelpers;
using System.Diagnostics;
using UnityEngine;
using Fenratro.Flow;
using Fenratro.Data.Converter;
using System.Collections.Generic;

namespace Fenratro.Data
{
    /// <summary>
    /// DelimitedRecord with a tab makes FileHelpers split each line on tab characters and fill the
    /// fields in FieldOrder order.
    /// </summary>
    [FileHelpers.DelimitedRecord("\t")]
    [System.Serializable]
    public class Npc : Item
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string name = string.Empty;
        [DisplayName("名稱")]
        [FieldOrder(10)]
        public string Name
        {
            get => name;
            set
            {
                if (string.Equals(name, value))
                    return;
                name = value;
                OnPropertyChanged(nameof(Name));
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string remark = string.Empty;
        [DisplayName("備註")]
        [FieldOrder(15)]
        public string Remark
        {
            get => remark;
            set
            {
                if (string.Equals(remark, value))
                    return;
                remark = value;
                OnPropertyChanged(nameof(Remark));
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string characterInfoId = string.Empty;
        [DisplayName("角色資訊編號")]
        [FieldOrder(20)]
        public string CharacterInfoId
        {
            get => characterInfoId;
            set
            {
                if (string.Equals(characterInfoId, value))
                    return;
                characterInfoId = value;
                OnPropertyChanged(nameof(CharacterInfoId));
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string exteriorId = string.Empty;
        [DisplayName("角色外觀編號")]
        [FieldOrder(30)]
        public string ExteriorId
        {
            get => exteriorId;
            set
            {
                if (string.Equals(exteriorId, value))
                    return;
                exteriorId = value;
                OnPropertyChanged(nameof(ExteriorId));
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool isTrigger = false;
        [DisplayName("是否可以被穿越")]
        [FieldOrder(40)]
        public bool IsTrigger
        {
            get => isTrigger;
            set
            {
                if (isTrigger == value)
                    return;
                isTrigger = value;
                OnPropertyChanged(nameof(IsTrigger));
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        List<string> behaviourId = new List<string>();
        /// <summary>
        /// StringListConverter maps the column to a list of ids. The backing list starts empty
        /// rather than null.
        /// </summary>
        [FieldConverter(typeof(StringListConverter))]
        [DisplayName("行為編號")]
        [FieldOrder(500)]
        [Filter]
        public List<string> BehaviourId
        {
            get => behaviourId;
            set
            {
                // The check compares references only. Adding or removing ids inside the same list
                // never passes through this setter, and assigning a different list with identical
                // contents still raises the event.
                if (behaviourId == value) 
                    return;
                behaviourId = value;
                OnPropertyChanged(nameof(BehaviourId));
            }
        }
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        float interactiveHeight = .5f;
        [FieldOrder(1200)]
        [DisplayName("互動介面出現高度")]
        public float InteractiveHeight
        {
            get => interactiveHeight;
            set
            {
                // Floats are compared exactly, so replacing 0.5f with 0.5000001f counts as a
                // change and notifies.
                if (interactiveHeight == value)
                    return;
                interactiveHeight = value;
                OnPropertyChanged(nameof(InteractiveHeight));
            }
        }

        /// <summary>
        /// Relies on base.Clone&lt;T&gt; for the copy and then replaces the list. If the base
        /// result is not an Npc, default(T) is returned.
        /// </summary>
        public override T Clone<T>()
        {
            Npc item = base.Clone<T>() as Npc;

            if (item == null) return default(T);

            // 倂行列表做淺拷貝會共用物件導致資料混亂
            item.BehaviourId = BehaviourId != null ? new List<string>(BehaviourId) : new List<string>();

            return item as T;
        }
    }

}
