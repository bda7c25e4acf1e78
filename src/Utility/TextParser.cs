/*
 * Rewrites each angle-bracket tag in a string through an optional function, matching <.+?> lazily
 * so "<a><b>" yields two separate tags.
 */
using System.Text.RegularExpressions;
using System;

namespace Fenratro.Utility
{
	public class TextParser
	{
		private const string Pattern = @"<.+?>";

		private Func<string, string> func;

		public string Parse(string str)
		{
			return Regex.Replace(str, Pattern, new MatchEvaluator(OnReplace));
		}

		private string OnReplace(Match match)
		{
			return func != null ? func.Invoke(match.Value) : match.Value;
		}

		private void AddEvaluator()
		{

		}
	}
}
