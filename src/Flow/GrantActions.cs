using Fenratro.Data;
using Fenratro.Manager;

namespace Fenratro.Flow
{
	/// <summary>
	/// Opens an order of the nurturance menu (NurturanceOrderManager.Set); it shows as new until
	/// first chosen.
	/// </summary>
	[Description("動作/養成/開啟養成指令")]
	public class OpenNurturanceOrderAction : GameAction
	{
		[InputField("養成指令編號", required = true)]
		public string nurturanceId;

		/// <summary>
		/// False when the table has no such order.
		/// </summary>
		public override bool GetValue()
		{
			if (Game.Data?.Get<Nurturance>(nurturanceId) == null)
				return false;
			Game.GameData.NurturanceOrder.Set(nurturanceId);
			return true;
		}
	}

	/// <summary>
	/// Gives the player a book to read in the library.
	/// </summary>
	[Description("動作/獲得書籍")]
	public class GetBookAction : GameAction
	{
		[InputField("書籍編號", required = true)]
		public string bookId;

		public override bool GetValue()
		{
			if (Game.Data?.Get<Book>(bookId) == null)
				return false;
			Game.GameData.ReadBookManager.GetBook(bookId);
			return true;
		}
	}

	/// <summary>
	/// Opens a character of the community: it shows on the home screen and can be visited.
	/// </summary>
	[Description("動作/開啟社群角色")]
	public class OpenCommunityAction : GameAction
	{
		[InputField("角色編號", required = true)]
		public string communityId;

		public override bool GetValue()
		{
			if (string.IsNullOrEmpty(communityId))
				return false;
			Game.GameData.Community[communityId].isOpen = true;
			return true;
		}
	}

	/// <summary>
	/// Starts a quest in its kind's slot.
	/// </summary>
	[Description("動作/開始任務")]
	public class StartQuestAction : GameAction
	{
		[InputField("任務編號", required = true)]
		public string questId;

		[InputField("任務種類")]
		public QuestManager.QuestKind kind = QuestManager.QuestKind.Mainline;

		public override bool GetValue()
		{
			if (Game.Data?.Get<Quest>(questId) == null)
				return false;
			Game.GameData.Quest.Start(questId, kind);
			return true;
		}
	}
}
