/*
 * Wraps Steam user stats to unlock and read achievements and to read and write integer stats. Each
 * method does nothing when SteamManager is not initialized. The write methods call StoreStats
 * right after setting a value.
 */
using Steamworks;
using UnityEngine;

public class SteamAchi : MonoBehaviour
{
	public void UnlockAchievements(string achiname)
	{
		if (!SteamManager.Initialized)
		{
			return;
		}
		SteamUserStats.SetAchievement(achiname);
		SteamUserStats.StoreStats();
	}

	public bool GetAchievement(string achiname)
	{
		if (!SteamManager.Initialized)
		{
			return false;
		}
		bool result;
		SteamUserStats.GetAchievement(achiname, out result);
		return result;
	}

	public int GetStat(string globalname)
	{
		if (!SteamManager.Initialized)
		{
			// When Steam is unavailable this method returns -1 instead of a stat value.
			return -1;
		}
		int result;
		SteamUserStats.GetStat(globalname, out result);
		return result;
	}

	public void SetGlobalStat(string globalname, int stat, string achiname)
	{
		if (!SteamManager.Initialized)
		{
			return;
		}
		SteamUserStats.SetStat(globalname, stat);
		SteamUserStats.StoreStats();
	}
}
