// Stand-in for Steamworks.NET (SteamUserStats, SteamFriends) and its SteamManager sample script, written from the game's calls; not the library's code.
using UnityEngine;

/// <summary>No Steam client runs here, so Steam is never initialised.</summary>
public class SteamManager : MonoBehaviour
{
    public static bool Initialized { get; private set; }
}

namespace Steamworks
{
    /// <summary>Without a Steam client every call fails: false, no value, nothing stored.</summary>
    public static class SteamUserStats
    {
        public static bool SetAchievement(string pchName)
        {
            return false;
        }

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = false;
            return false;
        }

        public static bool GetStat(string pchName, out int pData)
        {
            pData = 0;
            return false;
        }

        public static bool SetStat(string pchName, int nData)
        {
            return false;
        }

        public static bool StoreStats()
        {
            return false;
        }
    }

    public static class SteamFriends
    {
        /// <summary>There is no overlay without a Steam client; the page is not opened.</summary>
        public static void ActivateGameOverlayToWebPage(string pchURL)
        {
        }
    }
}
