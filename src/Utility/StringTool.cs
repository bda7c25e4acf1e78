/*
 * Fills placeholders in display text with game data. Replace runs its steps in a fixed order. In
 * game, it first swaps {name_*}, appellation and {button_*} tokens for the player's names,
 * gender-specific string-table entries and keyboard key names. It then turns <br> into newlines.
 * Finally ParseNurturance strips <nu_*> tags and formats the text with UI.NutruanceAddInfo.
 */
using Fenratro.Controller;
using UnityEngine;

namespace Fenratro.Utility
{
	public static class StringTool
	{
		public static string Replace(string text, bool isInGame = true)
		{
			if(isInGame)
			{
				// These run before ParseNurturance so their brace tokens are gone when
				// string.Format reads the text; a leftover {name_1} would make Format throw
				// FormatException if a <nu_*> tag is also present.
				text = ParseName(text);
				text = ParseKey(text);
			}
			text = text.Replace("<br>", "\n");
			text = ParseProps(text);
			text = ParseNurturance(text);
			return text;
		}

		public static string ParseNurturance(string text)
		{
			// Each tag is removed and then the text is formatted, so "Got {0}<nu_money>" becomes
			// "Got " followed by NutruanceAddInfo.Value.
			if(text.Contains("<nu_money>"))
			{
				text = text.Replace("<nu_money>", string.Empty);
				text = string.Format(text, UI.NutruanceAddInfo.Value);
			}

			// The blocks run in sequence, so text with two tags is formatted twice, and the second
			// pass sees the first pass's output.
			if(text.Contains("<nu_skill>"))
			{
				text = text.Replace("<nu_skill>", string.Empty);
				// Name serves as the Skill id; {0} receives the skill's display name and {1} the
				// value.
				string skill = Game.Data.Get<Data.Skill>(UI.NutruanceAddInfo.Name).Name;
				text = string.Format(text, skill, UI.NutruanceAddInfo.Value);
			}

			if(text.Contains("<nu_mantra>"))
			{
				text = text.Replace("<nu_mantra>", string.Empty);
				string mantra = Game.Data.Get<Data.Mantra>(UI.NutruanceAddInfo.Name).Name;
				text = string.Format(text, mantra, UI.NutruanceAddInfo.Value);
			}

			return text;
		}

		public static string ParseName(string text)
		{
			var exterior = Game.GameData.Exterior[GameConfig.Player];
			text = text.Replace("{name_1}", exterior.SurName);
			text = text.Replace("{name_2}", exterior.Name);

			// Male picks the string-table ids ending in _1; every other Gender value picks the _2
			// set.
			if(exterior.Gender == Data.Gender.Male)
			{
				// Each Replace looks up its entry even when the token is absent, so every call
				// does twelve string-table lookups.
				text = text.Replace("{friend_1}", GetStringTable("Appellation_Friend1_1"));
				text = text.Replace("{friend_2}", GetStringTable("Appellation_Friend2_1"));
				text = text.Replace("{friend_3}", GetStringTable("Appellation_Friend3_1"));
				text = text.Replace("{friend_4}", GetStringTable("Appellation_Friend4_1"));
				text = text.Replace("{friend_5}", GetStringTable("Appellation_Friend5_1"));

				text = text.Replace("{senior}", GetStringTable("Appellation_Senior1_1"));
				text = text.Replace("{junior}", GetStringTable("Appellation_Junior1_1"));

				text = text.Replace("{address_1}", GetStringTable("Appellation_Address1_1"));
				text = text.Replace("{address_2}", GetStringTable("Appellation_Address2_1"));
				text = text.Replace("{address_3}", GetStringTable("Appellation_Address3_1"));
				text = text.Replace("{address_4}", GetStringTable("Appellation_Address4_1"));
				text = text.Replace("{address_5}", GetStringTable("Appellation_Address5_1"));
			}
			else
			{
				text = text.Replace("{friend_1}", GetStringTable("Appellation_Friend1_2"));
				text = text.Replace("{friend_2}", GetStringTable("Appellation_Friend2_2"));
				text = text.Replace("{friend_3}", GetStringTable("Appellation_Friend3_2"));
				text = text.Replace("{friend_4}", GetStringTable("Appellation_Friend4_2"));
				text = text.Replace("{friend_5}", GetStringTable("Appellation_Friend5_2"));

				text = text.Replace("{senior}", GetStringTable("Appellation_Senior1_2"));
				text = text.Replace("{junior}", GetStringTable("Appellation_Junior1_2"));

				text = text.Replace("{address_1}", GetStringTable("Appellation_Address1_2"));
				text = text.Replace("{address_2}", GetStringTable("Appellation_Address2_2"));
				text = text.Replace("{address_3}", GetStringTable("Appellation_Address3_2"));
				text = text.Replace("{address_4}", GetStringTable("Appellation_Address4_2"));
				text = text.Replace("{address_5}", GetStringTable("Appellation_Address5_2"));
			}

			return text;
		}

		public static string GetStringTable(string id)
		{
			return Game.Data.Get<Data.StringTable>(id).Text;
		}

		public static string ParseProps(string text)
		{
			return text;
		}

		public static string ParseKey(string text)
		{
			// Every token is resolved on each call, whether it appears or not. Some pairs are not
			// obvious: status is Y, quest is X, skill05 to skill08 are SpecialSkill, SwitchEquip,
			// UsePotion and Rest, and pan and zoom use the RightAxis keys.
			text = text.Replace("{button_up}", KeyString(Key.LeftAxisUp));
			text = text.Replace("{button_down}", KeyString(Key.LeftAxisDown));
			text = text.Replace("{button_left}", KeyString(Key.LeftAxisLeft));
			text = text.Replace("{button_right}", KeyString(Key.LeftAxisRight));
			text = text.Replace("{button_submit}", KeyString(Key.Submit));
			text = text.Replace("{button_cancel}", KeyString(Key.Cancel));
			text = text.Replace("{button_status}", KeyString(Key.Y));
			text = text.Replace("{button_quest}", KeyString(Key.X));
			text = text.Replace("{button_lt}", KeyString(Key.LT));
			text = text.Replace("{button_rt}", KeyString(Key.RT));
			text = text.Replace("{button_lb}", KeyString(Key.LB));
			text = text.Replace("{button_rb}", KeyString(Key.RB));
			text = text.Replace("{button_menu}", KeyString(Key.Menu));
			text = text.Replace("{button_skill01}", KeyString(Key.Skill01));
			text = text.Replace("{button_skill02}", KeyString(Key.Skill02));
			text = text.Replace("{button_skill03}", KeyString(Key.Skill03));
			text = text.Replace("{button_skill04}", KeyString(Key.Skill04));
			text = text.Replace("{button_skill05}", KeyString(Key.SpecialSkill));
			text = text.Replace("{button_skill06}", KeyString(Key.SwitchEquip));
			text = text.Replace("{button_skill07}", KeyString(Key.UsePotion));
			text = text.Replace("{button_skill08}", KeyString(Key.Rest));
			text = text.Replace("{button_pan_left}", KeyString(Key.RightAxisLeft));
			text = text.Replace("{button_pan_right}", KeyString(Key.RightAxisRight));
			text = text.Replace("{button_zoom_in}", KeyString(Key.RightAxisUp));
			text = text.Replace("{button_zoom_out}", KeyString(Key.RightAxisDown));
			return text;
		}

		static string KeyString(Key key)
		{
			// Always asks for the Keyboard binding, so tokens show keyboard keys whatever input is
			// in use; a new KeyCodeChange turns the key code into text on each call.
			UI.KeyCodeChange m_KeyCodechange = new UI.KeyCodeChange();
			var inputType = Controller.InputType.Keyboard;
			var keycode = Game.Input.GetKeyCode(inputType, key, 0);
			var m_Keystring = m_KeyCodechange.KeyCodeTostring(keycode);
			return m_Keystring;
		}
	}
}
