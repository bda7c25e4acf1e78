/*
 * Builds a character's learned skills as a map keyed by skill Id, plus a separate record of which
 * skill sits in each skill column. Player loadouts are kept in six maps, one per weapon category,
 * while non-players share the single Normal map. SetEquipSkill moves a skill out of its old column
 * by swapping it with the displaced one. AutoEquipSkill only fills the first free column from 0 to
 * 3.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Fenratro.Utility;
using FileHelpers;
using Fenratro.Data.Converter;
using MessagePack;
using MessagePack.Formatters;

namespace Fenratro.Data
{
	[MessagePackFormatter(typeof(GenericDictionaryFormatter<string, SkillData, CharacterSkillData>))]
	public class CharacterSkillData : EventBasedDictionary<string, SkillData>
	{
		public CharacterSkillData() : base() { }

		/// <summary>
		/// Every skill gets MaxLevel 10. Rows with a null Id are skipped, and when an Id repeats,
		/// the last row wins.
		/// </summary>
		public CharacterSkillData(List<CharacterSkill> table, string characterid)
		{
			if (table == null) return;

			for (int i = 0; i < table.Count; i++)
			{
				var skilldata = new SkillData()
				{
					CharacterId = characterid,
					Id = table[i].Id,
					MaxLevel = 10,
					Level = table[i].Level
				};

				if (skilldata.Id == null)
				{
					continue;
				}

				if (ContainsKey(skilldata.Id))
				{
					this[skilldata.Id] = skilldata;
				}
				else
				{
					Add(skilldata.Id, skilldata);
				}
			}
		}
	}

	public class CharacterEquipSkillData
	{

		/// <summary>
		/// Normal stays null until a non-player skill is set, unlike the weapon maps, which start
		/// empty.
		/// </summary>
		public Dictionary<SkillColumn, string> Normal;

		public Dictionary<SkillColumn, string> Fist = new Dictionary<SkillColumn, string>();
		public Dictionary<SkillColumn, string> Leg = new Dictionary<SkillColumn, string>();
		public Dictionary<SkillColumn, string> Sword = new Dictionary<SkillColumn, string>();
		public Dictionary<SkillColumn, string> Blade = new Dictionary<SkillColumn, string>();
		public Dictionary<SkillColumn, string> Long = new Dictionary<SkillColumn, string>();
		public Dictionary<SkillColumn, string> Short = new Dictionary<SkillColumn, string>();

		public CharacterEquipSkillData() { }

		/// <summary>
		/// For players the two-argument SetEquipSkill is used, and it writes only into Fist. Rows
		/// whose Column is None are skipped in both cases.
		/// </summary>
		public CharacterEquipSkillData(List<CharacterSkill> table, bool isPlayer)
		{
			if (table == null) return;
			for (int i = 0; i < table.Count; i++)
			{
				CharacterSkill skill = table[i];
				if (skill.Column == SkillColumn.None)
				{
					continue;
				}
				if (isPlayer)
					SetEquipSkill(skill.Column, skill.Id);
				else
				{
					if (Normal == null)
						Normal = new Dictionary<SkillColumn, string>();
					if (Normal.ContainsKey(skill.Column))
					{
						Normal[skill.Column] = skill.Id;
					}
					else
					{
						Normal.Add(skill.Column, skill.Id);
					}
				}
			}
		}

		/// <summary>
		/// Swaps rather than duplicates. With {0: a, 1: b}, putting b in column 0 finds b at column
		/// 1, stores b in 0 and moves the displaced a to 1. If col was absent, the old column is
		/// set to null instead. If id sat in several columns, only the last one seen is swapped.
		/// </summary>
		public void SetEquipSkill(ref Dictionary<SkillColumn, string> dict, SkillColumn col, string id)
		{
			if (dict == null)
			{
				dict = new Dictionary<SkillColumn, string>();
			}
			// The old column has to be found before col is overwritten, or the scan could match
			// the new entry.
			SkillColumn old_col = SkillColumn.None;
			string old_id = null;
			foreach (KeyValuePair<SkillColumn, string> kvPair in dict)
			{
				if (kvPair.Value == id)
				{
					old_col = kvPair.Key;
				}
			}

			if (dict.ContainsKey(col))
			{
				if (dict[col] != null)
					old_id = dict[col];
				dict[col] = id;
			}
			else
			{
				dict.Add(col, id);
			}

			if (old_col != SkillColumn.None)
			{
				dict[old_col] = old_id;
			}
		}

		/// <summary>
		/// Always targets the Fist map, whatever the weapon.
		/// </summary>
		public void SetEquipSkill(SkillColumn col, string id)
		{
			SetEquipSkill(ref Fist, col, id);
		}

		/// <summary>
		/// 設定武器技能
		/// </summary>
		/// <param name="type"></param>
		/// <param name="col"></param>
		/// <param name="id"></param>
		/// <param name="isplayer"></param>
		public void SetEquipSkill(PropsCategory type, SkillColumn col, string id, bool isplayer)
		{
			if (isplayer)
			{
				switch (type)
				{
					case PropsCategory.Fist:
						SetEquipSkill(ref Fist, col, id);
						break;
					case PropsCategory.Leg:
						SetEquipSkill(ref Leg, col, id);
						break;
					case PropsCategory.Sword:
						SetEquipSkill(ref Sword, col, id);
						break;
					case PropsCategory.Blade:
						SetEquipSkill(ref Blade, col, id);
						break;
					case PropsCategory.Long:
						SetEquipSkill(ref Long, col, id);
						break;
					case PropsCategory.Short:
						SetEquipSkill(ref Short, col, id);
						break;
				}
			}
			else
			{
				SetEquipSkill(ref Normal, col, id);
			}
		}

		/// <summary>
		/// For players the id is replaced in all six weapon maps; for non-players, only in Normal.
		/// </summary>
		public void ReplaceEquipSkill(string oldid, string newid, bool isplayer)
		{
			if (isplayer)
			{
				ReplaceEquipSkill(ref Fist, oldid, newid);
				ReplaceEquipSkill(ref Leg, oldid, newid);
				ReplaceEquipSkill(ref Sword, oldid, newid);
				ReplaceEquipSkill(ref Blade, oldid, newid);
				ReplaceEquipSkill(ref Long, oldid, newid);
				ReplaceEquipSkill(ref Short, oldid, newid);
			}
			else
			{
				ReplaceEquipSkill(ref Normal, oldid, newid);
			}
		}

		public void AutoEquipSkill(PropsCategory type, string id, bool isplayer)
		{
			if (isplayer)
			{
				switch (type)
				{
					case PropsCategory.Fist:
						auto_equip_skill(ref Fist, id);
						break;
					case PropsCategory.Leg:
						auto_equip_skill(ref Leg, id);
						break;
					case PropsCategory.Sword:
						auto_equip_skill(ref Sword, id);
						break;
					case PropsCategory.Blade:
						auto_equip_skill(ref Blade, id);
						break;
					case PropsCategory.Long:
						auto_equip_skill(ref Long, id);
						break;
					case PropsCategory.Short:
						auto_equip_skill(ref Short, id);
						break;
				}
			}
			else
			{
				auto_equip_skill(ref Normal, id);
			}
		}

		private void auto_equip_skill(ref Dictionary<SkillColumn, string> dict, string id)
		{
			// A null map is created first, and because dict is passed by ref, the new map is
			// stored back into the field.
			if (dict == null)
			{
				dict = new Dictionary<SkillColumn, string>();
			}
			SkillColumn col = SkillColumn.None;
			// Takes the first column from 0 to 3 that is missing or null. If all four hold a
			// skill, nothing changes, and id is not checked against columns that already hold it.
			for (int i = 0; i <= 3; i++)
			{
				col = (SkillColumn)i;
				if (dict.ContainsKey(col))
				{
					if (dict[col] == null)
					{
						dict[col] = id;
						break;
					}
				}
				else
				{
					dict.Add(col, id);
					break;
				}
			}
		}
		/// <summary>
		/// Every entry equal to oldid is replaced. Only columns 0–3 are checked, and a null map is
		/// left alone.
		/// </summary>
		public void ReplaceEquipSkill(ref Dictionary<SkillColumn, string> dict, string oldid, string newid)
		{
			if (dict == null) return;
			for (int i = 0; i <= 3; i++)
			{
				if (dict.ContainsKey((SkillColumn)i))
				{
					if (dict[(SkillColumn)i] != null && dict[(SkillColumn)i] == oldid)
					{
						dict[(SkillColumn)i] = newid;
					}
				}
			}
		}

		/// <summary>
		/// Non-players get Normal for any type, and it may be null. Players get null for any
		/// category outside the six weapons.
		/// </summary>
		public Dictionary<SkillColumn, string> GetEquipSkill(PropsCategory type, bool isPlayer = false)
		{
			if (isPlayer)
			{
				switch (type)
				{
					case PropsCategory.Fist:
						return Fist;
					case PropsCategory.Leg:
						return Leg;
					case PropsCategory.Sword:
						return Sword;
					case PropsCategory.Blade:
						return Blade;
					case PropsCategory.Long:
						return Long;
					case PropsCategory.Short:
						return Short;
					default:
						return null;
				}
			}
			return Normal;
		}
	}
}
