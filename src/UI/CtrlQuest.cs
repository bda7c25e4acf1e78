/*
 * Keeps the quest form's tracked-quest line in step with the quest manager. RegisteredView
 * subscribes to its property changes and refreshes at once, and UnRegisteredView unsubscribes.
 * Each change resolves the tracked quest into a kind, a name and a brief for the view.
 */
using System.ComponentModel;
using Fenratro.Data;
using Fenratro.Manager;
using Fenratro.Utility;

namespace Fenratro.UI
{
	public class CtrlQuest : CtrlFrom
	{
		private UIQuest view;

		public CtrlQuest(UIQuest view)
		{
			this.view = view;
		}

		public void RegisteredView()
		{
			GameData.Quest.PropertyChanged += Quest_PropertyChanged;
			// Runs the handler once by hand, so the view shows the current state before any change
			// arrives.
			Quest_PropertyChanged(GameData.Quest, new PropertyChangedEventArgs(nameof(QuestManager.TrackedKind)));
		}

		public void UnRegisteredView()
		{
			GameData.Quest.PropertyChanged -= Quest_PropertyChanged;
		}

		private void Quest_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			QuestManager manager = sender as QuestManager;
			if (manager == null)
				return;
			int kind = (int)QuestManager.QuestKind.Mainline;
			string name = string.Empty;
			string brief = string.Empty;
			// With nothing tracked, the view gets Mainline with an empty name and brief. A missing
			// quest entry also leaves them empty.
			if (manager.TrackedKind != QuestManager.QuestKind.None)
			{
				kind = (int)manager.TrackedKind;
				Quest quest = Data.Get<Quest>(manager.InProgress[kind]);
				if (quest != null)
				{
					name = quest.Name;
					brief = quest.Brief;
				}
			}
			view.SetTrackedQuest(kind, name, brief);
		}
	}
}
