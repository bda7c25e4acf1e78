using Fenratro.Data;
using System.Collections.Generic;

namespace Fenratro.Flow
{
	/// <summary>
	/// Runs its nodes in order and stops at the first that gives false, so a level check placed
	/// before rewards lets them run only at that level.
	/// </summary>
	[MenuOrder(2100)]
	[Description("動作/能力/依序執行")]
	public class MultiLogicaAction : ActionNode
	{
		[Argument("節點")]
		public List<OutputNode<bool>> listNode = new List<OutputNode<bool>>();

		public override bool GetValue()
		{
			for (int i = 0; i < listNode.Count; i++)
			{
				if (listNode[i] != null && !listNode[i].GetValue())
					return false;
			}
			return true;
		}
	}

	/// <summary>
	/// True when the level that a skill reward graph runs for (its "SkillLevel" variable) is level.
	/// </summary>
	[MenuOrder(2101)]
	[Description("條件/能力/武學等級")]
	public class SkillLevel : ConditionNode
	{
		[InputField("等級", required = true)]
		public int level;

		public bool CheckValue(int current) => current == level;

		public override bool GetValue() => Graph != null && CheckValue(Graph.GetVariable<int>("SkillLevel"));

		public override string ToString() => $"武學等級 {level}";
	}

	/// <summary>
	/// True when the level that a mantra reward graph runs for (its "MantraLevel" variable) is level.
	/// </summary>
	[MenuOrder(2102)]
	[Description("條件/能力/心法等級")]
	public class MantraLevel : ConditionNode
	{
		[InputField("等級", required = true)]
		public int level;

		public bool CheckValue(int current) => current == level;

		public override bool GetValue() => Graph != null && CheckValue(Graph.GetVariable<int>("MantraLevel"));

		public override string ToString() => $"心法等級 {level}";
	}

	/// <summary>
	/// Base of the rewards that raise a value of the character the graph runs for (its
	/// "CharacterId" variable, or the player).
	/// </summary>
	public abstract class AbilityRewardAction : GameAction
	{
		protected CharacterInfoData GetCharacter()
		{
			string id = Graph?.GetVariable<string>("CharacterId");
			return Game.GameData?.Character[string.IsNullOrEmpty(id) ? GameConfig.Player : id];
		}
	}

	/// <summary>
	/// Adds experience (in hundredths of a level) to one of the four trained attributes.
	/// </summary>
	[MenuOrder(2103)]
	[Description("動作/能力/增加四屬性")]
	public class CharacterUpgradablePropertyAbilityAction : AbilityRewardAction
	{
		[InputField("屬性", required = true)]
		public CharacterUpgradableProperty property;

		[InputField("值", required = true)]
		public int value;

		public override bool GetValue()
		{
			CharacterInfoData character = GetCharacter();
			if (character == null)
				return false;
			character.AddUpgradeablePropertyExp(property, value);
			return true;
		}

		public override string ToString() => $"{property} +{value}";
	}

	/// <summary>
	/// Adds to the base of one of the character's fighting values.
	/// </summary>
	[MenuOrder(2104)]
	[Description("動作/能力/增加角色屬性")]
	public class CharacterPropertyAbilityAction : AbilityRewardAction
	{
		[InputField("屬性", required = true)]
		public CharacterProperty property;

		[InputField("值", required = true)]
		public int value;

		public override bool GetValue()
		{
			CharacterInfoData character = GetCharacter();
			if (character == null)
				return false;
			character.Property[property].Base += value;
			return true;
		}

		public override string ToString() => $"{property} +{value}";
	}
}
