// Stand-in for Steamworks.NET (Steamworks): no Steam client and no Steam user. Init and
// IsSteamRunning answer false; achievements are kept in memory for the run; the text filter leaves
// text as it is.
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamAPI
    {
        public static bool Init() => false;

        public static bool IsSteamRunning() => false;

        public static void Shutdown() { }
    }

    public static class SteamUserStats
    {
        private static readonly HashSet<string> achieved = new HashSet<string>();

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = pchName != null && achieved.Contains(pchName);
            return pchName != null;
        }

        public static bool SetAchievement(string pchName)
        {
            if (pchName == null) return false;
            achieved.Add(pchName);
            return true;
        }
    }

    public static class SteamUtils
    {
        /// <summary>Returns how many characters were filtered out: none here.</summary>
        public static int FilterText(out string pchOutFilteredText, string pchInputMessage)
        {
            pchOutFilteredText = pchInputMessage;
            return 0;
        }
    }
}
