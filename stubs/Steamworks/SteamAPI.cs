// Stand-in for Steamworks.NET (Steamworks): no Steam client and no Steam user, so no achievement is
// unlocked; the text filter leaves text as it is.
namespace Steamworks
{
    public static class SteamAPI
    {
        public static void Shutdown() { }
    }

    public static class SteamUserStats
    {
        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = false;
            return pchName != null;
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
