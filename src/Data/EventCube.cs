/*
 * Describes an event object placed in a scene as one tab-separated record. The record holds its
 * name and prefab; its position, rotation, scale and collider size; whether it snaps to the
 * terrain and acts as a trigger; how it is clicked; a remark; and the height of its interaction
 * UI. It also holds three flow graphs: the interaction itself, the creation condition and the
 * appearance condition. Columns are read in ascending FieldOrder, and the vectors, the enum and
 * the graphs are parsed by their FieldConverter types. Every setter skips an unchanged value;
 * otherwise it stores the value and raises OnPropertyChanged with the property's name.
 */
using FileHelpers;
using Fenratro.Data.Converter;
using Fenratro.Flow;
using Fenratro.Resource;
using UnityEngine;

namespace Fenratro.Data
{
    /// <summary>
    /// The tab delimiter means each EventCube is one line whose columns are separated by tabs, so a
    /// tab inside a column's text would split that column.
    /// </summary>
    [DelimitedRecord("\t")]
    public class EventCube : Item
    {
        /// <summary>
        /// FieldOrder values are spaced out (10, 20, 40, ...) and only their relative order sets
        /// the column position, so a new column can go into a gap without renumbering the others.
        /// </summary>
        [FieldOrder(10)]
        [DisplayName("名稱")]
        public string Name
        {
            get => name;
            set
            {
                if (string.Equals(name, value, System.StringComparison.Ordinal))
                    return;
                name = value;
                OnPropertyChanged(nameof(Name));
            }
        }
        private string name = string.Empty;
        [FieldOrder(20)]
        [DisplayName("Prefab名稱")]
        public string PrefabName
        {
            get => prefabName;
            set
            {
                if (string.Equals(prefabName, value, System.StringComparison.Ordinal))
                    return;
                prefabName = value;
                OnPropertyChanged(nameof(PrefabName));
            }
        }
        private string prefabName = string.Empty;

        [FieldOrder(40)]
        [DisplayName("位置")]
        [FieldConverter(typeof(Vector3Converter))]
        public Vector3 Position
        {
            get => position;
            set
            {
                // Unity's Vector3 equality is approximate, so an assignment that differs only by a
                // tiny floating-point amount counts as unchanged and raises no notification.
                if (position == value)
                    return;
                position = value;
                OnPropertyChanged(nameof(Position));
            }
        }
        /// <summary>
        /// Position and rotation both default to zero vectors.
        /// </summary>
        private Vector3 position = Vector3.zero;
        [FieldOrder(50)]
        [DisplayName("旋轉值")]
        [FieldConverter(typeof(Vector3Converter))]
        public Vector3 Rotation
        {
            get => rotation;
            set
            {
                if (rotation == value)
                    return;
                rotation = value;
                OnPropertyChanged(nameof(Rotation));
            }
        }
        private Vector3 rotation = Vector3.zero;
        [FieldOrder(60)]
        [DisplayName("物件大小")]
        [FieldConverter(typeof(Vector3Converter))]
        public Vector3 Scale
        {
            get => scale;
            set
            {
                if (scale == value)
                    return;
                scale = value;
                OnPropertyChanged(nameof(Scale));
            }
        }
        /// <summary>
        /// Scale defaults to Vector3.one, so a new instance has unit size rather than collapsing to
        /// zero.
        /// </summary>
        private Vector3 scale = Vector3.one;
        [FieldOrder(70)]
        [DisplayName("碰撞體大小")]
        [FieldConverter(typeof(Vector3Converter))]
        public Vector3 ColliderSize
        {
            get => colliderSize;
            set
            {
                if (colliderSize == value)
                    return;
                colliderSize = value;
                OnPropertyChanged(nameof(ColliderSize));
            }
        }
        /// <summary>
        /// Collider size likewise defaults to one unit on each axis.
        /// </summary>
        private Vector3 colliderSize = Vector3.one;

        [FieldOrder(200)]
        [DisplayName("EventCube是否強制壓到地上")]
        public bool IsOnTerrain
        {
            get => isOnTerrain;
            set
            {
                if (isOnTerrain == value)
                    return;
                isOnTerrain = value;
                OnPropertyChanged(nameof(IsOnTerrain));
            }
        }
        private bool isOnTerrain = false;
        [FieldOrder(210)]
        [DisplayName("EventCube是否為觸發器")]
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
        /// <summary>
        /// Defaults to true, while IsOnTerrain defaults to false.
        /// </summary>
        private bool isTrigger = true;
        [FieldOrder(1000)]
        [DisplayName("點擊的類型")]
        [FieldConverter(typeof(EnumConverter<ClickType>))]
        public ClickType ClickType
        {
            get => clickType;
            set
            {
                if (clickType == value)
                    return;
                clickType = value;
                OnPropertyChanged(nameof(ClickType));
            }
        }
        /// <summary>
        /// Stays at the enum's zero value until set.
        /// </summary>
        private ClickType clickType;
        [FieldOrder(1100)]
        [DisplayName("備註(互動用)")]
        public string Remarks
        {
            get => remarks;
            set
            {
                if (string.Equals(remarks, value, System.StringComparison.Ordinal))
                    return;
                remarks = value;
                OnPropertyChanged(nameof(Remarks));
            }
        }
        private string remarks = string.Empty;
        [FieldOrder(1200)]
        [DisplayName("互動介面出現高度")]
        public float InteractiveHeight
        {
            get => interactiveHeight;
            set
            {
                // This is an exact float comparison, so changing 0.5 to 0.5000001 counts as a
                // change and notifies.
                if (interactiveHeight == value)
                    return;
                interactiveHeight = value;
                OnPropertyChanged(nameof(InteractiveHeight));
            }
        }
        /// <summary>
        /// The interaction UI height defaults to 0.5 when not set.
        /// </summary>
        private float interactiveHeight = 0.5f;
        [FieldOrder(1300)]
        [FieldConverter(typeof(BaseFlowGraphConverter))]
        [DisplayName("互動事件")]
        public BaseFlowGraph InteractiveEvent
        {
            get => interactiveEvent;
            set
            {
                if (interactiveEvent == value)
                    return;
                interactiveEvent = value;
                OnPropertyChanged(nameof(InteractiveEvent));
            }
        }
        /// <summary>
        /// All three graphs start null until assigned or parsed.
        /// </summary>
        private BaseFlowGraph interactiveEvent;

        [FieldOrder(2000)]
        [FieldConverter(typeof(BaseFlowGraphConverter))]
        [DisplayName("生成條件")]
        public BaseFlowGraph CreateCondition
        {
            get => createCondition;
            set
            {
                if (createCondition == value)
                    return;
                createCondition = value;
                OnPropertyChanged(nameof(CreateCondition));
            }
        }
        private BaseFlowGraph createCondition;
        [FieldOrder(2100)]
        [FieldConverter(typeof(BaseFlowGraphConverter))]
        [DisplayName("出現條件")]
        public BaseFlowGraph AppearCondition
        {
            get => appearCondition;
            set
            {
                if (appearCondition == value)
                    return;
                appearCondition = value;
                OnPropertyChanged(nameof(AppearCondition));
            }
        }
        private BaseFlowGraph appearCondition;
    }
}
