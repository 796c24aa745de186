// Stand-in for Steamworks.NET, the part TALTADORSteamwork calls: achievements that are set are
// kept in SteamUserStats.Achievements and logged; storing always succeeds.
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
    public static class SteamAPI
    {
        public static bool Init()
        {
            return true;
        }
    }

    public static class SteamUserStats
    {
        /// <summary>The names of the achievements set so far.</summary>
        public static readonly HashSet<string> Achievements = new HashSet<string>();

        public static bool SetAchievement(string pchName)
        {
            Achievements.Add(pchName);
            Debug.Log("Steam: achievement " + pchName + " set.");
            return true;
        }

        public static bool StoreStats()
        {
            return true;
        }
    }
}
