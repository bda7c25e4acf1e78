/*
 * Conditions on the current round, weather, time and stage, each reading round data from game data
 * and false outside play mode. The round check accepts rounds on a multiple schedule between a
 * start round and a maximum, plus any rounds listed explicitly in a comma-separated string. The
 * weather and time checks compare integer values against the enum's integer value, while the stage
 * check compares enum values directly.
 */
using Fenratro.Data;
using Fenratro.Utility;

namespace Fenratro.Flow
{
	[Description("條件/檢查當前回合")]
	[MenuOrder(1060)]
	public class CheckCurrentRound : ConditionNode
	{
		[InputField("回合(不使用倍數回合填-1)", true)]
		public int round = 5;

		[InputField("倍數", true)]
		public int multiple = 5;

		[InputField("最大回合", true)]
		public int max = int.MaxValue;

		[InputField("其餘回合", false)]
		public string other;

		public override bool GetValue()
		{
			if (!UnityEngine.Application.isPlaying)
				return false;

			// A start round above the maximum is logged as a setup error and never passes.
			if (round > max)
			{
				Logger.Log("當作條件的基本回合比最大回合還大???????", Logger.LogLevel.ERROR);
				return false;
			}
			else if (round <= 0 && string.IsNullOrEmpty(other))
			{
				Logger.Log("回合是沒設, 其餘回合又是沒填, 就不用這個條件了吧!!", Logger.LogLevel.ERROR);
				return true;
			}
			int currentRound = Game.GameData.Round.CurrentRound;
			// This bound is applied before the listed rounds are checked, so a listed round below
			// the start round or above the maximum never passes. For example, with round 5,
			// current round 3 fails even if "3" is listed.
			if (currentRound > max || currentRound < round)
				return false;

			// A start round of -1 skips the multiple schedule, so only the listed rounds can pass.
			if (round != -1)
			{
				//從這個回合開始(包含自己)
				int roundDif = currentRound - round;

				//除以倍數 等於0
				int remainder = roundDif % multiple;
				// With round 5 and multiple 5, round 15 gives 10 % 5 = 0 and passes, while round
				// 12 gives 2 and falls through to the listed rounds.
				if (remainder == 0)
				{
					return true;
				}
			}
            //如果不是倍數回合判斷看看是不是其餘回合
            if (!string.IsNullOrEmpty(other))
            {
                string[] otherStr = other.Split(',');
                for(int i = 0;i < otherStr.Length; i++)
                {
                    // int.Parse accepts surrounding spaces, so "5, 8" works. A non-integer entry
                    // throws FormatException.
                    int otherInt = int.Parse(otherStr[i]);
                    if (currentRound == otherInt)
                        return true;
                }
            }
           
			return false;
		}

		public override string ToString()
		{
			string str = "檢查當前回合符合 : ";
			string other = this.other;
			int round = this.round;
			bool isEmpty = false;
			// When the start round equals the maximum, only that single round is shown. Otherwise
			// the text shows the range and the multiple.
			str += round == max ? round.ToString() : $"大於 {round} 和小於 {max} 的{multiple} 倍數回合";
			if (!string.IsNullOrEmpty(other))
			{
				str += "或是 ";
				string[] roundStr = other.Split(',');
				for (int i = 0; i < roundStr.Length; i++)
				{
					int roundInt = -1;
					// A non-integer entry replaces the whole description with a warning and stops
					// the listing.
					try
					{
						roundInt = int.Parse(roundStr[i]);
						string split = i == roundStr.Length - 1 ? string.Empty : ",";
						str += $"{roundInt}{split}";
					}
					catch
					{
						roundInt = -1;
						str = "不要填不是整數的東西可以嗎?";
						break;
					}
				}
			}
			else
			{
				if (!isEmpty) return str;
				str += "(不設定任何回合就刪掉)";
			}
			return str;
		}
	}

	[MenuOrder(1061)]
	[Description("條件/檢查當前天氣")]
	public class CheckCurrentWeather : ConditionNode
	{
		[InputField("天氣", true)]
		public WeatherType weather;

		public override bool GetValue()
		{
			if (!UnityEngine.Application.isPlaying)
				return false;

			int currentWeather = Game.GameData.Round.CurrentWeather;
			// Weather is stored as an int, so the enum is cast before comparing.
			if (currentWeather == (int)weather)
			{
				return true;
			}
			return false;
		}

		public override string ToString()
		{
			return "檢查當前天氣符合 : " + EnumDisplayName.GetEnumDisplayName(typeof(WeatherType), weather.ToString());
		}
	}

	[MenuOrder(1062)]
	[Description("條件/檢查當前時間")]
	public class CheckCurrentTime : ConditionNode
	{
		[InputField("時間", true)]
		public TimeType time;

		public override bool GetValue()
		{
			if (!UnityEngine.Application.isPlaying)
				return false;

			// Time is also stored as an int and is compared against the enum's integer value.
			int v = Game.GameData.Round.CurrentTime;
			if (v == (int)time)
			{
				return true;
			}
			return false;
		}

		public override string ToString()
		{
			return "檢查當前時間符合 : " + EnumDisplayName.GetEnumDisplayName(typeof(TimeType), time.ToString());
		}
	}

	[MenuOrder(1063)]
	[Description("條件/檢查當前階段")]
	public class CheckCurrentStage : ConditionNode
	{
		[InputField("時間", true)]
		public Manager.TimeStage stage;

		public override bool GetValue()
		{
			if (!UnityEngine.Application.isPlaying)
				return false;

            var s = Game.GameData.Round.CurrentStage;
			if (s == stage)
			{
				return true;
			}
			return false;
		}

		public override string ToString()
		{
			return "檢查當前階段符合 : " + EnumDisplayName.GetEnumDisplayName(typeof(Manager.TimeStage), stage.ToString());
		}
	}
}
