/*
 * Flow actions that drive the nurturance UI. Each one does its work in GetValue, and Start calls
 * OnComplete at once when GetValue returns false. The open action completes at once outside play
 * mode and only hides the UI on Stop. The scene-load action starts a loading transition and then
 * completes immediately. The transition action hands OnComplete to the UI as a callback, so it
 * finishes when that callback fires.
 */
using Fenratro.FSM.Main;
using Fenratro.Manager;
using Fenratro.UI;
using Fenratro.Utility;
using Newtonsoft.Json;
using UnityEngine;

namespace Fenratro.Flow
{
	[MenuOrder(2030)]
	[Description("動作/開啟養成介面")]
	public class OpenUINurturanceAction : RunnableAction
	{
		[JsonIgnore]
		private UINurturance uiNurturance;

		/// <summary>
		/// Returns true only in play mode, so Start leaves the action running there.
		/// </summary>
		public override bool GetValue()
		{
			if (!Application.isPlaying)
				return false;
			return true;
		}

		public override void Start()
		{
			if (!GetValue())
			{
				OnComplete();
			}
		}

		/// <summary>
		/// Hiding the UI on Stop is the action's only effect on the nurturance screen.
		/// </summary>
		public override void Stop()
		{
            Game.UI.Hide<UINurturance>();
        }

        public override void Resume()
		{
		}

		public override void Pause()
		{
		}

		public override string ToString()
		{
			return "開啟養成";
		}
	}

	[MenuOrder(2050)]
	[Description("動作/養成/切換階段、日夜")]
	public class NurturanceLoadScenesAction : RunnableAction
	{
		[InputField("場景編號", true)]
		public string mapId;

		[InputField("玩家位置")]
		public Vector3 position;

		[InputField("玩家旋轉值")]
		public Vector3 rotation;

		[InputField("載入類型", true)]
		public LoadType loadType;

		[InputField("是否切換日夜", true)]
		public bool isNextTime;

        [InputField("切換到哪個階段", true)]
        public TimeStage timeStage = TimeStage.None;

		[JsonIgnore]
		private GameObject location;

		[JsonIgnore]
		private UINurturance uinurturance;

		public override bool GetValue()
		{
			if (!Application.isPlaying)
				return false;

			LoadingEventArgs args = new LoadingEventArgs();

			args.MapId = mapId;
			args.PlayerPosition = position;
			// Turns the Euler angles into a facing direction. For example, rotation (0, 90, 0)
			// turns Vector3.forward into (1, 0, 0).
			args.PlayerForward = (Quaternion.Euler(rotation) * Vector3.forward).normalized;
			args.LoadType = loadType;
			args.IsNextTime = isNextTime;
            args.TimeStage = timeStage;
			args.IsNurturance = true;

			// The UI lookup is cached in the field and reused on later runs.
			if (uinurturance == null)
				uinurturance = Game.UI.Get<UINurturance>();
			uinurturance.LoadingTransitions(args);
			// Always returns false, so Start calls OnComplete right after the transition request
			// instead of waiting for it.
			return false;
        }

		public override void Start()
		{
			if (!GetValue())
			{
				OnComplete();
			}
		}

		public override void Stop()
		{
		}

		public override void Resume()
		{
			// Resuming simply finishes the action.
			OnComplete();
        }

		public override void Pause()
		{
		}

		public override string ToString()
		{
			string loadType = EnumDisplayName.GetEnumDisplayName(typeof(LoadType), this.loadType.ToString());
			string isNextDay = isNextTime ? "切換日夜" : "不切換日夜";
            string timeStage = EnumDisplayName.GetEnumDisplayName(typeof(TimeStage), this.timeStage.ToString());
            var str = $"{loadType}\n{isNextDay}\n{timeStage}";

			return str;
		}
	}

	[Description("動作/養成/轉場")]
	public class NurturanceTransitionsAction : RunnableAction
	{
		[InputField("轉出還轉入(true : 轉出)", true)]
		public bool isTransitionOut;

		public override bool GetValue()
		{
			if (!Application.isPlaying)
				return false;

			var uinurturance = Game.UI.Get<UINurturance>();
			// OnComplete is passed as the callback, so the action stays running until the UI calls
			// it.
			uinurturance.Transitions(isTransitionOut, 1f,OnComplete);
			// Returning true keeps Start from completing at once; outside play mode the early
			// false completes it immediately.
			return true;
		}

		public override void Start()
		{
			if (!GetValue())
			{
				OnComplete();
			}
		}

		public override void Stop()
		{
		}

		public override void Resume()
		{
			OnComplete();
		}

		public override void Pause()
		{
		}

		public override string ToString()
		{
			if (isTransitionOut)
			{
				return "養成轉出";
			}
			else
			{
				return "養成轉入";
			}
		}
	}
}
