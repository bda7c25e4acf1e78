/*
 * Renders one button of the nurturance menu from a NurturanceOrderTree node. SetTree stores the
 * node, and UpdateButton sets the name, the icon, the friend panel or skill level, and whether the
 * button is enabled. CheckNotice decides the notice badge: first from the node itself, then by a
 * breadth-first walk of its descendants that looks for anything new. Friend nodes show the badge
 * with false and other nodes with true. Clicks and submits reach their handlers only while the
 * button is enabled, and clicks also need a visible cursor.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Fenratro.UI
{
	using Data;
	using Manager;
	using Utility;

	public class WGNurturanceBtn : WGBtn
	{
		/// <summary>
		/// Format for the string id of the level label; level 3 gives "Number_03".
		/// </summary>
		public const string Number_key = "Number_{0:00}";

		public Text Btn_Name;
		public Image Base;
		public Image Btn_Base;
		public Image Btn;
		public UIDynamic dynamic;
		public WGNurturanceNotice Notice;
		public GameObject SkillLevel;
		public Text SkillLevelText;

		public WGNurturanceFriend friend;

		public NurturanceOrderTree tree { get; private set; }
		/// <summary>
		/// Set by UpdateButton; false blocks OnPointerClick and OnSubmit.
		/// </summary>
		private bool _enable = true;
		public bool IsEnable { get { return _enable; } }

		/// <summary> 回合UI用函式 </summary>
		public void SetTree(NurturanceOrderTree tree)
		{
			this.tree = tree;
			UpdateButton();
		}

		public void CheckNotice()
		{
			if (Notice == null)
				return;

			// The badge starts hidden on each check; the Back, Previous and Next buttons never get
			// one.
			Notice.HideNotice();

			if (tree.Value.Fuction == NurturanceFunction.Back) return;
			if (tree.Value.Fuction == NurturanceFunction.Previous) return;
			if (tree.Value.Fuction == NurturanceFunction.Next) return;

			// A node marked new shows the badge without checking its screen or its children.
			if (tree.isNew)
			{
				if (Notice != null) Notice.ShowNotice(true);

			}
			else
			{
				// For the commission, reading, refining, forge and shop screens, the badge follows
				// whether that system reports something new; forge and shop check against the
				// current round.
				if (tree.Value.Fuction == NurturanceFunction.UI && tree.Value.UIType == OpenUIType.UICommission)
				{
					bool old = Game.GameData.Commission.HadNewCommission();
					if (old)
					{
						if (Notice != null) Notice.ShowNotice(true);
					}
					else
					{
						if (Notice != null) Notice.HideNotice();
					}
				}

				if (tree.Value.Fuction == NurturanceFunction.UI && tree.Value.UIType == OpenUIType.UIReading)
				{
					bool old = Game.GameData.ReadBookManager.HadNewBook();
					if (old)
					{
						if (Notice != null) Notice.ShowNotice(true);
					}
					else
					{
						if (Notice != null) Notice.HideNotice();
					}
				}

				if (tree.Value.Fuction == NurturanceFunction.UI && tree.Value.UIType == OpenUIType.UIRefining)
				{
					bool old = Game.GameData.Alchemy.HadNewAlchemy();
					if (old)
					{
						if (Notice != null) Notice.ShowNotice(true);
					}
					else
					{
						if (Notice != null) Notice.HideNotice();
					}
				}

				if (tree.Value.Fuction == NurturanceFunction.UI && tree.Value.UIType == OpenUIType.UIForge)
				{
					bool old = Game.GameData.Forge.HadNewDrawing(Game.GameData.Round.CurrentRound);
					if (old)
					{
						if (Notice != null) Notice.ShowNotice(true);
					}
					else
					{
						if (Notice != null) Notice.HideNotice();
					}
				}
				if (tree.Value.Fuction == NurturanceFunction.UI && tree.Value.UIType == OpenUIType.UIShop)
				{
					bool old = Game.GameData.Shop.HadNewCommodity(Game.GameData.Round.CurrentRound);
					if (old)
					{
						if (Notice != null) Notice.ShowNotice(true);
					}
					else
					{
						if (Notice != null) Notice.HideNotice();
					}
				}

				// Breadth-first queue: take the head, check each of its children, enqueue the
				// children that showed no badge, then drop the head.
				List<NurturanceOrderTree> trees = new List<NurturanceOrderTree>();
				{
					trees.Add(tree);

					while (trees.Count != 0)
					{
						NurturanceOrderTree order = trees[0];

						for (int i = 0; i < order.Children.Count; i++)
						{
							NurturanceOrderTree child = order.Children[i] as NurturanceOrderTree;
							// A child with no data is logged and is neither checked nor descended
							// into.
							if (child.Value == null)
							{
								Logger.Log(child.DoorPlate + " 此門牌無資料");
								continue;
							}

							if (child.Value.Fuction == NurturanceFunction.Firend)
							{
								FavorabilityData data = Game.GameData.Community[child.DoorPlate].Favorability;
								// A friend node gets the badge when its favorability can rank up
								// or when it is new.
								if (data.CanRankUp() || child.isNew)
								{
									if (Notice != null) Notice.ShowNotice(false);
									break;
								}
							}
							else if (child.Value.Fuction == NurturanceFunction.OpenUI)
							{
								// Each flag needs its order entry to exist and its system to
								// report something new.
								bool b1 = Game.GameData.NurturanceOrder.NurturanceOrders.ContainsKey("Nurturance_07_01") && Game.GameData.ReadBookManager.HadNewBook();
								bool b2 = Game.GameData.NurturanceOrder.NurturanceOrders.ContainsKey("Nurturance_07_02") && Game.GameData.Alchemy.HadNewAlchemy();
								bool b4 = Game.GameData.NurturanceOrder.NurturanceOrders.ContainsKey("Nurturance_07_04") && Game.GameData.Forge.HadNewDrawing(Game.GameData.Round.CurrentRound);
								bool b6 = Game.GameData.NurturanceOrder.NurturanceOrders.ContainsKey("Nurturance_07_06") && Game.GameData.Shop.HadNewCommodity(Game.GameData.Round.CurrentRound);

								if (b1 || b2 || b4 || b6 || child.isNew)
								{
									if (Notice != null) Notice.ShowNotice(true);
									// break leaves only this node's child loop, so its later
									// children are not queued; nodes already in the queue are
									// still walked and can set the badge again.
									break;
								}
							}
							else
							{
								if (child.isNew)
								{
									if (Notice != null) Notice.ShowNotice(true);
									break;
								}
							}
							trees.Add(child);
						}
						trees.RemoveAt(0);
					}
				}
			}
		}

		private void UpdateButton()
		{
			Btn_Name.text = tree.Value.Name;

			// The notice is checked before the per-function setup, and the friend case below can
			// show the badge again.
			CheckNotice();

			CharacterInfoData info = Game.GameData.Character[GameConfig.Player];
			bool open_confition;

			switch (tree.Value.Fuction)
			{
				case NurturanceFunction.Firend:
					if (friend != null) friend.gameObject.SetActive(true);
					if (Btn != null) Btn.gameObject.SetActive(false);
					if (SkillLevel != null) SkillLevel.SetActive(false);

					FavorabilityData data = Game.GameData.Community[tree.DoorPlate].Favorability;
					CommunityData community = Game.GameData.Community[tree.DoorPlate];
					// Favor is the fill fraction clamped to 0..1; Exp 30 of MaxExp 120 gives 0.25,
					// and Exp above MaxExp gives 1.
					float favor = Mathf.Clamp(((float)community.Favorability.Exp / (float)community.Favorability.MaxExp), 0, 1);
					bool cnaRankup = data.CanRankUp();
					int friendLevel = data.Level;
					if (cnaRankup)
					{
						if (Notice != null) Notice.ShowNotice(false);
					}

					friend.SetFriend(tree.Value.Icon, favor, friendLevel);
					break;
				case NurturanceFunction.Skill:
					if (friend != null) friend.gameObject.SetActive(false);
					if (Btn != null && tree.Value.Icon != null)
					{
						Btn.gameObject.SetActive(true);
						Btn.sprite = tree.Value.Icon;
						Btn.color = new Color(1, 1, 1);
					}

					// The level comes from the player character's skill keyed by the node's door
					// plate; if there is no such skill, the level label is left as it is.
					SkillData cur_skill = info.GetSkill(tree.DoorPlate);
					if (SkillLevel != null && cur_skill != null)
					{
						SkillLevel.SetActive(true);

						StringTable level = Game.Data.Get<StringTable>(string.Format(Number_key, cur_skill.Level));
						if (SkillLevelText != null && level != null)
							SkillLevelText.text = level.Text;

						if (cur_skill.Level == cur_skill.MaxLevel)
						{
							_enable = true;
							// A grey of 106/255, about 0.42 per channel, marks a skill at its max
							// level.
							Btn.color = new Color(106 / 255f, 106 / 255f, 106 / 255f);
							dynamic.isEnable = true;
							dynamic.OnNormal();
						}
					}
					break;
				// Mantra buttons repeat the skill layout using the player's mantra data.
				case NurturanceFunction.Mantra:
					if (friend != null) friend.gameObject.SetActive(false);
					if (Btn != null && tree.Value.Icon != null)
					{
						Btn.gameObject.SetActive(true);
						Btn.sprite = tree.Value.Icon;
						Btn.color = new Color(1, 1, 1);
					}

					MantraData cur_mantra = info.GetMantra(tree.DoorPlate);
					if (SkillLevel != null && cur_mantra != null)
					{
						SkillLevel.SetActive(true);
						StringTable level = Game.Data.Get<StringTable>(string.Format(Number_key, cur_mantra.Level));
						if (SkillLevelText != null && level != null)
							SkillLevelText.text = level.Text;

						if (cur_mantra.Level == cur_mantra.MaxLevel)
						{
							_enable = true;
							Btn.color = new Color(106 / 255f, 106 / 255f, 106 / 255f);
							dynamic.isEnable = true;
							dynamic.OnNormal();
						}
					}
					break;
				default:
					if (friend != null) friend.gameObject.SetActive(false);
					if (Btn != null && tree.Value.Icon != null)
					{
						Btn.gameObject.SetActive(true);
						Btn.sprite = tree.Value.Icon;
					}
					if (SkillLevel != null) SkillLevel.SetActive(false);
					_enable = true;
					Btn.color = new Color(1, 1, 1);
					dynamic.isEnable = true;
					dynamic.OnNormal();
					break;
			}

			gameObject.SetActive(true);

			// A missing open condition counts as met.
			open_confition = tree.Value.OpenCondition == null || tree.Value.OpenCondition.GetValue<bool>();

			if (open_confition)
			{
				if (friend != null) friend.Unavailable(false);
				_enable = true;
				Btn.color = new Color(1, 1, 1);
			}
			else
			{
				// A closed friend button marks the friend panel unavailable, and any other closed
				// button is greyed; both clear _enable.
				if (tree.Value.Fuction == NurturanceFunction.Firend)
				{
					_enable = false;
					friend.Unavailable(true);
				}
				else
				{
					_enable = false;
					Btn.color = new Color(106 / 255f, 106 / 255f, 106 / 255f);
				}
			}
		}

		/// <summary> 滑鼠輸入有按下 </summary>
		/// <param name="eventData"> 事件資料 </param>
		public override void OnPointerClick(PointerEventData eventData)
		{
			if (!_enable) return;
			// Mouse clicks are ignored while the cursor is hidden; keyboard submit has no such
			// check.
			if (!Cursor.visible) return;
			PointerClick?.Invoke(eventData);
		}

		/// <summary> 鍵盤確定鍵事件 </summary>
		/// <param name="eventData"> 事件資料 </param>
		public override void OnSubmit(BaseEventData eventData)
		{
			if (!_enable) return;
			Submit?.Invoke(eventData);
		}
	}
}
