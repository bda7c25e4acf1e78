/*
 * Adds to a leveled skill its cooldown state, a damage prediction and a level-up reward hook.
 * GetCoefficient evaluates the skill's damage formula with the level under the key slv.
 * GetPredictionDamage passes that result and an attack value through Calculate. OnLevelUp hands
 * the level and owner to the skill's reward variables.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Newtonsoft.Json;
using Fenratro.Utility;
using FileHelpers;
using Fenratro.Battle;
using Fenratro.Flow;
using MessagePack;

namespace Fenratro.Data
{
	public class SkillData : AbilityData<Skill>
	{
		public string CharacterId
		{
			get { return _CharacterId; }
			set
			{
				if (string.Equals(_CharacterId, value)) return;
				_CharacterId = value;
				OnPropertyChanged("CharacterId");
			}
		}

		[Filter]
		public int CurrentCD
		{
			get { return _currentCD; }
			set
			{
				if (_currentCD == value) return;
				_currentCD = value;
				OnPropertyChanged("CurrentCD");
				// Listeners get the new cooldown together with MaxCD, which falls back to 1000
				// when the skill item is not found.
				if (CooldownChange != null)
				{
					CooldownChange(value, MaxCD);
				}
			}
		}

		[Filter]
		[JsonIgnore]
		[IgnoreMember]
		public int MaxCD
		{
			get
			{
				return Item != null ? Item.MaxCD : 1000;
			}
		}

		[IgnoreMember]
		public Action<int, int> CooldownChange;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _CharacterId = "0";

		private int _currentCD;

		public float GetCoefficient(Dictionary<string, int> dict, int skill_level = 0)
		{
			float coefficient = 0.0F;
			GameFormula gameFormula = null;
			// Item is dereferenced here before any check, so the skill item must resolve.
			gameFormula = Game.Data.Get<GameFormula>(Item.Damage);

			if (gameFormula == null) return 0;
			int slv = 0;
			// A positive skill_level overrides the current Level; 0 or less uses Level.
			if (skill_level > 0)
			{
				slv = skill_level;
			}
			else
			{
				slv = Level;
			}
			try
			{
				// Writes slv into the caller's dictionary, so the entry is still there after
				// return. A null dict throws here, lands in the catch and returns 0.
				if (dict.ContainsKey("slv"))
				{
					dict["slv"] = slv;
				}
				else
				{
					dict.Add("slv", slv);
				}

				coefficient = gameFormula.Evaluate(dict);
			}
			catch (Exception)
			{
				Logger.LogError(gameFormula.Id + " 公式有錯，可能填錯或忘了丟對應參數進去 !!");
				return 0;
			}

			return coefficient;
		}

		public int GetPredictionDamage(Dictionary<string, int> dict, CharacterInfoData data, int level = 0, WuxiaUnit unit = null)
		{
			var coefficient = GetCoefficient(dict, level);

			// 預測傷害量
			int predictionDamage = 0;
			// Reads the cached field item, which the Item getter inside GetCoefficient has just
			// filled.
			switch (item.DamageType)
			{
				case DamageType.Damage:
					// A battle unit's attack takes precedence; otherwise the character's Attack
					// Value is used.
					if (unit != null)
					{
						predictionDamage = Calculate(item.Algorithm, unit[BattleProperty.Attack], coefficient);
					}
					else
						predictionDamage = Calculate(item.Algorithm, data.Property[CharacterProperty.Attack].Value, coefficient);
					break;
				case DamageType.Heal:
					// Heal and MpRecover pass 0 as the base value.
					predictionDamage = Calculate(item.Algorithm, 0, coefficient);
					break;
				case DamageType.Summon:
					predictionDamage = 0;
					break;
				case DamageType.Buff:
					predictionDamage = 0;
					break;
				case DamageType.Debuff:
					predictionDamage = 0;
					break;
				case DamageType.MpRecover:
					predictionDamage = Calculate(item.Algorithm, 0, coefficient);
					break;
				case DamageType.Throwing:
					if (unit != null)
					{
						predictionDamage = Calculate(item.Algorithm, unit[BattleProperty.Attack], coefficient);
					}
					else
						predictionDamage = Calculate(item.Algorithm, data.Property[CharacterProperty.Attack].Value, coefficient);
					break;

				default:
					break;
			}

			return predictionDamage;
		}


		/// <summary>
		/// 預測傷害量
		/// </summary>
		/// <param name="value">角色攻(防)擊力</param>
		/// <param name="coefficient">算式係數</param>
		/// <returns></returns>
		public int Calculate(Algorithm algorithm, float value, float coefficient)
		{
			switch (algorithm)
			{
				// Results truncate toward zero: 100 * 1.25 gives 125, 10 / 3 gives 3, and 5 - 7.5
				// gives -2.
				case Algorithm.Addition: // +
					return (int)(value + coefficient);
				case Algorithm.Subtraction: // -
					return (int)(value - coefficient);
				case Algorithm.Multiplication: // *
					return (int)(value * coefficient);
				case Algorithm.Division: // /
					return (int)(value / coefficient);
				default:
					return 0;
			}
		}

		public List<string> GetBufferList(bool myself = false)
		{
			var bufferList = myself ? Item.SelfBuffList : Item.TargetBuffList;
			
			return bufferList;
		}

		/// <summary>
		/// Fires the level-up hook for the current level without changing it.
		/// </summary>
		public void NewLearn()
		{
			OnLevelUp(_level);
		}

		public override int GetMaxExpByLevel(int level)
		{
			return 100;
		}

		public override void OnLevelUp(int level)
		{
			base.OnLevelUp(level);
			// The variables are set before GetValue is called, so it sees this level and owner.
			if (Item != null && Item.Rewards != null)
			{
				Item.Rewards.SetVariable("SkillLevel", level);
				Item.Rewards.SetVariable("CharacterId", CharacterId);
				Item.Rewards.GetValue();
			}
		}
	}
}
