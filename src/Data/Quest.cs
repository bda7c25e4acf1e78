/*
 * Describes one quest record whose members carry display names and FieldOrder positions. Each
 * property setter returns early on an equal value and otherwise raises a change notification named
 * after the property. Links to the next quest, the fail quest and an adjustment are stored as
 * string ids, each paired through LinkTo with a hidden object field. Show and pick-up conditions
 * are flow graphs, and rewards are kept per evaluation level.
 */
using UnityEngine;
using MessagePack;
using Fenratro.Flow;
using Fenratro.Utility;
using Fenratro.Data.Converter;
using Newtonsoft.Json;
using FileHelpers;
using System.Diagnostics;

namespace Fenratro.Data
{
	public class Quest : Item
	{
		[FieldOrder(10)]
		[DisplayName("名稱")]
		public string Name
		{
			get { return _Name; }
			set
			{
				// string.Equals compares by value and treats two nulls as equal, so assigning the
				// same text again raises nothing.
				if (string.Equals(_Name, value)) return;
				_Name = value;
				OnPropertyChanged("Name");
			}
		}

		[FieldOrder(15)]
		[DisplayName("委託人ID")]
		public string ConsignorId
		{
			get { return _ConsignorId; }
			set
			{
				if (string.Equals(_ConsignorId, value)) return;
				_ConsignorId = value;
				OnPropertyChanged("ConsignorId");
			}
		}

		[FieldOrder(20)]
		[DisplayName("備註")]
		public string Remark
		{
			get { return _Remark; }
			set
			{
				if (string.Equals(_Remark, value)) return;
				_Remark = value;
				OnPropertyChanged("Remark");
			}
		}

		[FieldOrder(30)]
		[DisplayName("類型")]
		public QuestType Type
		{
			get { return _Type; }
			set
			{
				if (_Type == value) return;
				_Type = value;
				OnPropertyChanged("Type");
			}
		}

		/// <summary>
		/// LinkTo names the NextQuest field below, which holds the Quest object for this id. The id
		/// starts as an empty string, not null.
		/// </summary>
		[FieldOrder(70)]
		[DisplayName("下一個任務")]
		[LinkTo("NextQuest")]
		public string NextQuestId = string.Empty;

		/// <summary>
		/// Follows the same pattern as NextQuestId, pairing with the FailQuest field.
		/// </summary>
		[FieldOrder(75)]
		[DisplayName("條件失敗任務")]
		[LinkTo("FailQuest")]
		public string FailQuestId = string.Empty;

		/// <summary>
		/// Pairs with the Adjustment field. Its FieldOrder of 100 places it after the descriptive
		/// text fields.
		/// </summary>
		[FieldOrder(100)]
		[DisplayName("整備編號")]
		[LinkTo("Adjustment")]
		public string AdjustmentId = string.Empty;

		/// <summary>
		/// FieldOrder values do not follow declaration order: Brief (50) and Description (55) come
		/// before NextQuestId (70) by number.
		/// </summary>
		[FieldOrder(50)]
		[DisplayName("簡要 (追蹤當前任務用)")]
		public string Brief
		{
			get { return _Brief; }
			set
			{
				if (string.Equals(_Brief, value)) return;
				_Brief = value;
				OnPropertyChanged("Brief");
			}
		}

		[FieldOrder(55)]
		[DisplayName("描述 (佈告欄. 備戰用)")]
		public string Description
		{
			get { return _Description; }
			set
			{
				if (string.Equals(_Description, value)) return;
				_Description = value;
				OnPropertyChanged("Description");
			}
		}

		[FieldOrder(200)]
		[DisplayName("是否顯示任務完成提示")]
		public bool IsShowHint
		{
			get { return _IsShowHint; }
			set
			{
				if (_IsShowHint == value) return;
				_IsShowHint = value;
				OnPropertyChanged("IsShowHint");
			}
		}

		/// <summary>
		/// These object fields carry FieldHidden and no FieldOrder, unlike the id fields that point
		/// to them.
		/// </summary>
		[FieldHidden]
		[Filter]
		public Quest NextQuest;

		[FieldHidden]
		[Filter]
		public Quest FailQuest;


		[Filter]
		[FieldHidden]
		public Adjustment Adjustment;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _IsShowHint = false;

		/// <summary>
		/// Conditions sort at 1000 and later, behind every text and link field.
		/// </summary>
		[DisplayName("顯示條件")]
		[FieldOrder(1000)]
		[FieldConverter(typeof(BaseFlowGraphConverter))]
		public BaseFlowGraph ShowCondition
		{
			get { return _ShowCondition; }
			set
			{
				// Graphs are compared with ==, so a different instance with equal content still
				// raises the event unless BaseFlowGraph overloads ==.
				if (_ShowCondition == value) return;
				_ShowCondition = value;
				OnPropertyChanged("ShowCondition");
			}
		}

		[DisplayName("接取條件")]
		[FieldOrder(2000)]
		[FieldConverter(typeof(BaseFlowGraphConverter))]
		public BaseFlowGraph PickUpCondition
		{
			get { return _PickUpCondition; }
			set
			{
				if (_PickUpCondition == value) return;
				_PickUpCondition = value;
				OnPropertyChanged("PickUpCondition");
			}
		}

		[DisplayName("接取條件描述")]
		[FieldOrder(2100)]
		public string PickUpConditionDescription
		{
			get { return _PickUpConditionDescription; }
			set
			{
				if (string.Equals(_PickUpConditionDescription, value)) return;
				_PickUpConditionDescription = value;
				OnPropertyChanged("PickUpConditionDescription");
			}
		}

		[FieldOrder(2200)]
		[DisplayName("期限(傳書顯示用)")]
		public string DeadLine
		{
			get { return _DeadLine; }
			set
			{
				if (string.Equals(_DeadLine, value)) return;
				_DeadLine = value;
				OnPropertyChanged("DeadLine");
			}
		}

		/// <summary>
		/// Holds one of the codes listed in the display name. The setter stores any int without a
		/// range check.
		/// </summary>
		[FieldOrder(2300)]
		[DisplayName("所需日程(0.半日  1.一日 2.不耗)")]
		public int Schedule
		{
			get { return _Schedule; }
			set
			{
				if (_Schedule == value) return;
				_Schedule = value;
				OnPropertyChanged("Schedule");
			}
		}

		/// <summary>
		/// Holds one EvaluationReward per EvaluationLevel, with its own FieldConverter. Like the
		/// graphs, it is compared with ==.
		/// </summary>
		[DisplayName("任務獎勵 (編號 : 道具編號, 除了錢用特殊字串表示)")]
		[FieldOrder(2400)]
		[FieldConverter(typeof(EnumEvaluationRewardArrayConverter<EvaluationLevel>))]
		public EnumArray<EvaluationLevel, EvaluationReward> EvaluationReward
		{
			get { return _EvaluationReward; }
			set
			{
				if (_EvaluationReward == value) return;
				_EvaluationReward = value;
				OnPropertyChanged("EvaluationReward");
			}
		}

		[DisplayName("是否可重複")]
		[FieldOrder(2500)]
		public bool IsRepeat
		{
			get { return _IsRepeat; }
			set
			{
				if (_IsRepeat == value) return;
				_IsRepeat = value;
				OnPropertyChanged("IsRepeat");
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _Name;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _ConsignorId;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _Remark;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private QuestType _Type;



		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _IsRepeat = false;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _Brief;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _Description;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private BaseFlowGraph _ShowCondition;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private BaseFlowGraph _PickUpCondition;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _PickUpConditionDescription;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _DeadLine;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _Schedule;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private EnumArray<EvaluationLevel, EvaluationReward> _EvaluationReward;
	}
}
