// Stand-in for Steamworks.NET (SteamFriends, SteamUserStats) and its SteamManager. Steam's client
// is not here: SteamManager reports Initialized as with the client running; the persona name is
// the user name of the machine's account; achievements and int stats are kept in memory, and
// StoreStats prints what it stores.
using System.Collections.Generic;
using System.Linq;

public class SteamManager : UnityEngine.MonoBehaviour
{
    public static bool s_EverInialized = true;
    public static bool Initialized => s_EverInialized;
}

namespace Steamworks
{
    public static class SteamFriends
    {
        public static string GetPersonaName() => System.Environment.UserName;
    }

    public static class SteamUserStats
    {
        static readonly HashSet<string> achievements = new HashSet<string>();
        static readonly Dictionary<string, int> stats = new Dictionary<string, int>();

        public static bool SetAchievement(string name) => achievements.Add(name) || true;
        public static bool GetAchievement(string name, out bool achieved) { achieved = achievements.Contains(name); return true; }
        public static bool ClearAchievement(string name) { achievements.Remove(name); return true; }
        public static bool GetStat(string name, out int data) { stats.TryGetValue(name, out data); return true; }
        public static bool SetStat(string name, int data) { stats[name] = data; return true; }

        public static bool StoreStats()
        {
            UnityEngine.Debug.Log("Steam stored: achievements " + string.Join(",", achievements.OrderBy(a => a))
                + "; stats " + string.Join(",", stats.OrderBy(s => s.Key).Select(s => s.Key + "=" + s.Value)));
            return true;
        }
    }
}
