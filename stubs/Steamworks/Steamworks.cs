// Stand-in for Steamworks.NET (SteamUserStats, SteamFriends) and its SteamManager sample script, written from the game's calls; not the library's code. It plays a running Steam client: achievements and stats are kept for the run and the overlay records the page it was asked to open.
using System.Collections.Generic;
using UnityEngine;

/// <summary>A Steam client runs, so Steam is initialised.</summary>
public class SteamManager : MonoBehaviour
{
    public static bool Initialized => true;
}

namespace Steamworks
{
    /// <summary>Achievements and stats set during the run read back; every name counts as one of the game's.</summary>
    public static class SteamUserStats
    {
        static readonly HashSet<string> achievements = new HashSet<string>();
        static readonly Dictionary<string, int> stats = new Dictionary<string, int>();

        public static bool SetAchievement(string pchName)
        {
            achievements.Add(pchName);
            return true;
        }

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = achievements.Contains(pchName);
            return true;
        }

        public static bool GetStat(string pchName, out int pData)
        {
            stats.TryGetValue(pchName, out pData);
            return true;
        }

        public static bool SetStat(string pchName, int nData)
        {
            stats[pchName] = nData;
            return true;
        }

        public static bool StoreStats()
        {
            return true;
        }
    }

    public static class SteamFriends
    {
        /// <summary>Host-facing: the last page the overlay was asked to open.</summary>
        public static string OverlayWebPage { get; private set; }

        public static void ActivateGameOverlayToWebPage(string pchURL)
        {
            OverlayWebPage = pchURL;
        }
    }
}
