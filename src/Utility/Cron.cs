/*
 * Matches DateTime values against a space-separated schedule of five fields: minute, hour, day,
 * month and year (a year field, not the day of week of standard cron). CronSyntex builds one
 * CronExpression per field, and Validate passes only when every field accepts its part of the
 * time. Each CronExpression picks its test once, in the constructor, and keeps it in a delegate.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Fenratro.Utility
{
	public class CronSyntex
	{
		private CronExpression[] expression = new CronExpression[5];


		public CronSyntex(string format)
		{
			var input = format.Split(' ');
			for(int i = 0; i < input.Length; i++)
			{
				expression[i] = new CronExpression(input[i]);
			}
		}

		public bool Validate(DateTime time)
		{
			int[] t = { time.Minute, time.Hour, time.Day, time.Month, time.Year };
			for(int i = 0; i < expression.Length; i++)
			{
				if(!expression[i].Validate(t[i]))
				{
					return false;
				}
			}
			return true;
		}
	}

	class CronExpression
	{
		private Func<int, bool> validateMethod;
		private List<int> arguments;

		/// <summary>
		/// Branches are tried in order, so a field holding both ',' and '-' takes the comma branch,
		/// where every piece must be a plain integer.
		/// </summary>
		public CronExpression(string s)
		{
			if(s == "*")
			{
				validateMethod = this.AlwaysPass;
			}
			else if(s.Contains(","))
			{
				arguments = s.Split(',').Select(item => int.Parse(item)).ToList();
				validateMethod = this.Equal;
			}
			else if(s.Contains("-"))
			{
				var split = s.Split('-');
				arguments = new List<int> { int.Parse(split[0]), int.Parse(split[1]) };
				validateMethod = this.Between;
			}
			else if(s[0] == '/')
			{
				// Drops the leading '/', so "/15" tests divisibility by 15 and matches minutes 0,
				// 15, 30 and 45.
				s = s.Remove(0, 1);
				arguments = new List<int> { int.Parse(s) };
				validateMethod = this.Interval;
			}
			else
			{
				int i = 0;
				if(int.TryParse(s, out i))
				{
					arguments = new List<int>();
					arguments.Add(i);
					validateMethod = this.At;
				}
				else
				{
					// Any other text that is not an integer matches every value, just like "*".
					validateMethod = this.AlwaysPass;
				}

			}
		}

		private bool AlwaysPass(int value)
		{
			return true;
		}

		private bool Between(int value)
		{
			// Both ends are inclusive: "9-17" accepts hours 9 and 17.
			return arguments[0] <= value && value <= arguments[1];
		}

		private bool Equal(int value)
		{
			return arguments.Any(x => x == value);
		}

		private bool Interval(int value)
		{
			return value % arguments[0] == 0;
		}

		private bool At(int value)
		{
			return value == arguments[0];
		}

		public bool Validate(int value)
		{
			return validateMethod.Invoke(value);
		}
	}
}
