/*
 * Builds, once, an editor panel with two dropdowns that each pick a character to place under the
 * defender or attacker slot of the scene's AnimEffectEditorInfo. Each panel is laid out between
 * BeginArea and EndArea under its own node transform.
 */
using Fenratro.Actor;
using Fenratro.Animation;
using Fenratro.Data;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI {
	public class WGUserSetPanel : UIWidget {


		public Transform DefenderNode;
		public Transform AttackerNode;

		public Text showhidetext;

		Text AttackerSet;
        WGDropDown AttackerList;

		Text DefenderSet;


        WGDropDown DefenderList;

        bool isInit = false;
		/// <summary>
		/// Repeated calls return early. info is looked up after both panels are built, which works
		/// because the dropdown handlers read it only when a value is chosen.
		/// </summary>
		public override void Init(UIController controller) {
			if (isInit)
				return;
			if (!isInit) {
				createDefenderPanel(controller);
				createAttackerPanel(controller);
				isInit = true;
                info = GameObject.FindObjectOfType<AnimEffectEditorInfo>();
            }
		}

		void createDefenderPanel(UIController controller) {
			FenratroUILayout.BeginArea(Vector3.zero, DefenderNode);
			DefenderSet = FenratroUILayout.LableFeild("DefenderSet", "EditDefenderSet", new Vector3(0, 30,0));
			FenratroUILayout.Space(0, 10);
			DefenderList = FenratroUILayout.DropDown("DefenderList", "EditDefenderList", new Vector3(0, 30,0));
			fillCharacterList(DefenderList, () => info.Defender);
			FenratroUILayout.Space(0, 10);
			FenratroUILayout.EndArea();
		}

		void createAttackerPanel(UIController controller) {
			FenratroUILayout.BeginArea(Vector3.zero, AttackerNode);
			AttackerSet = FenratroUILayout.LableFeild("AttackerSet", "EditAttackerSet", new Vector3(0, 30, 0));
			FenratroUILayout.Space(0, 10);
			AttackerList = FenratroUILayout.DropDown("AttackerList", "EditAttackerList", new Vector3(0, 30, 0));
			fillCharacterList(AttackerList, () => info.Attacker);
			FenratroUILayout.Space(0, 10);
			FenratroUILayout.EndArea();
		}

		/// <summary>
		/// Lists the characters, after an empty entry; the chosen one's model (as a battle unit's)
		/// takes the place under the slot.
		/// </summary>
		void fillCharacterList(WGDropDown list, System.Func<GameObject> slot) {
			list.Init();
			// The ids are sorted in OrderBy's string order. The prepended empty entry at index 0
			// lets the slot be cleared.
			list.UpdateDropList(Game.Data.Get<CharacterExterior>().Keys.OrderBy(id => id).Prepend(string.Empty).ToList());
			// slot is read on each selection, so a slot object replaced later is still found.
			// Destroy is deferred to the end of the frame, so the old children still exist while
			// the new object is parented.
			list.OnSelectValue += (id, index) => {
				foreach (Transform child in slot().transform)
					Destroy(child.gameObject);
				if (!string.IsNullOrEmpty(id))
					new GameObject(id, typeof(Animator), typeof(UnitActorController)).transform.SetParent(slot().transform, false);
			};
		}

        AnimEffectEditorInfo info;
    }
}
