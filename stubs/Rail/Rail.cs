// Stand-in for the WeGame rail SDK (namespace rail): WeGame is not running here. The environment check says "restart through WeGame", initialisation fails, no DLC is owned; achievements and leaderboard scores are kept in memory only.
using System;
using System.Collections.Generic;

namespace rail
{
    public enum RailResult
    {
        kSuccess = 0,
        kFailure = 1,
        kErrorNotInitialized = 2
    }

    public enum RAILEventID
    {
        kRailEventSystemStateChanged = 2,
        kRailEventUsersGetUsersInfo = 13001
    }

    public enum RailSystemState
    {
        kSystemStateUnknown = 0,
        kSystemStatePlatformOnline = 1,
        kSystemStatePlatformOffline = 2,
        kSystemStatePlatformExit = 3
    }

    public enum LeaderboardType
    {
        kLeaderboardUnknown = 0,
        kLeaderboardAllZone = 1
    }

    public enum LeaderboardUploadType
    {
        kLeaderboardUploadInvalid = 0,
        kLeaderboardUploadRewrite = 1,
        kLeaderboardUploadChooseBest = 2
    }

    public class RailGameID
    {
        public ulong id_;
    }

    public class RailID
    {
        public ulong id_;

        public RailID()
        {
        }

        public RailID(ulong id)
        {
            id_ = id;
        }
    }

    public class RailDlcID
    {
        public ulong id_;

        public RailDlcID(ulong id)
        {
            id_ = id;
        }
    }

    public class EventBase
    {
        public RailResult result = RailResult.kSuccess;
    }

    public class RailSystemStateChanged : EventBase
    {
        public RailSystemState state;
    }

    public class LeaderboardData
    {
        public double score;
        public string additional_infomation = string.Empty;
    }

    public class LeaderboardEntry
    {
        public LeaderboardData data = new LeaderboardData();
    }

    public class UploadLeaderboardParam
    {
        public LeaderboardUploadType type;
        public LeaderboardData data = new LeaderboardData();
    }

    public class RequestLeaderboardEntryParam
    {
        public LeaderboardType type;
        public int range_start;
        public int range_end;
        public bool user_coordinate;
    }

    public delegate void RailEventCallBackHandler(RAILEventID event_id, EventBase data);

    public static class rail_api
    {
        private static readonly IRailFactory factory = new IRailFactory();

        // WeGame is not running: like a copy started outside WeGame, the check asks for a restart through WeGame.
        public static bool RailNeedRestartAppForCheckingEnvironment(RailGameID game_id, int argc, string[] argv)
        {
            return true;
        }

        // WeGame is not running, so the SDK cannot start.
        public static bool RailInitialize()
        {
            return false;
        }

        public static void RailFinalize()
        {
        }

        public static void RailFireEvents()
        {
        }

        public static IRailFactory RailFactory()
        {
            return factory;
        }
    }

    public static class RAIL_API_PINVOKE
    {
        public static void CSharpRailUnRegisterAllEvent()
        {
            RailCallBackHelper.Instance.UnregisterAll();
        }
    }

    // Keeps the registered handlers; with WeGame absent no event ever arrives.
    public class RailCallBackHelper
    {
        private static readonly RailCallBackHelper instance = new RailCallBackHelper();
        private readonly Dictionary<RAILEventID, RailEventCallBackHandler> handlers = new Dictionary<RAILEventID, RailEventCallBackHandler>();

        public static RailCallBackHelper Instance { get { return instance; } }

        public void RegisterCallback(RAILEventID event_id, RailEventCallBackHandler handler)
        {
            RailEventCallBackHandler existing;
            handlers.TryGetValue(event_id, out existing);
            handlers[event_id] = existing + handler;
        }

        public void UnregisterCallback(RAILEventID event_id)
        {
            handlers.Remove(event_id);
        }

        internal void UnregisterAll()
        {
            handlers.Clear();
        }
    }

    public class IRailFactory
    {
        private readonly IRailAchievementHelper achievementHelper = new IRailAchievementHelper();
        private readonly IRailDlcHelper dlcHelper = new IRailDlcHelper();
        private readonly IRailLeaderboardHelper leaderboardHelper = new IRailLeaderboardHelper();
        private readonly IRailUtils utils = new IRailUtils();
        private readonly IRailPlayer player = new IRailPlayer();

        public IRailAchievementHelper RailAchievementHelper() { return achievementHelper; }

        public IRailDlcHelper RailDlcHelper() { return dlcHelper; }

        public IRailLeaderboardHelper RailLeaderboardHelper() { return leaderboardHelper; }

        public IRailUtils RailUtils() { return utils; }

        public IRailPlayer RailPlayer() { return player; }
    }

    public class IRailDlcHelper
    {
        // No DLC is owned without WeGame.
        public bool IsOwnedDlc(RailDlcID dlc_id)
        {
            return false;
        }
    }

    public class IRailUtils
    {
        public uint GetTimeFromServer()
        {
            return (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }
    }

    public class IRailPlayer
    {
        public RailID GetRailID()
        {
            return new RailID(0);
        }
    }

    public class IRailAchievementHelper
    {
        public IRailPlayerAchievement CreatePlayerAchievement(RailID player)
        {
            return new IRailPlayerAchievement();
        }
    }

    // Achievements made are kept in memory.
    public class IRailPlayerAchievement
    {
        private readonly HashSet<string> achieved = new HashSet<string>();
        private readonly Dictionary<string, uint> progress = new Dictionary<string, uint>();

        public RailResult AsyncRequestAchievement(string user_data)
        {
            return RailResult.kSuccess;
        }

        public RailResult HasAchieved(string name, out bool achieved)
        {
            achieved = name != null && this.achieved.Contains(name);
            return RailResult.kSuccess;
        }

        public RailResult MakeAchievement(string name)
        {
            if (name == null)
            {
                return RailResult.kFailure;
            }
            achieved.Add(name);
            return RailResult.kSuccess;
        }

        public RailResult AsyncTriggerAchievementProgress(string name, uint current_value, uint max_value, string user_data)
        {
            if (name == null)
            {
                return RailResult.kFailure;
            }
            progress[name] = current_value;
            if (max_value > 0 && current_value >= max_value)
            {
                achieved.Add(name);
            }
            return RailResult.kSuccess;
        }

        public RailResult AsyncStoreAchievement(string user_data)
        {
            return RailResult.kSuccess;
        }
    }

    public class IRailLeaderboardHelper
    {
        private readonly Dictionary<string, IRailLeaderboard> boards = new Dictionary<string, IRailLeaderboard>();

        public IRailLeaderboard OpenLeaderboard(string leaderboard_name)
        {
            IRailLeaderboard board;
            if (!boards.TryGetValue(leaderboard_name, out board))
            {
                board = new IRailLeaderboard();
                boards[leaderboard_name] = board;
            }
            return board;
        }
    }

    // The scores uploaded here, best first.
    public class IRailLeaderboard
    {
        internal readonly List<LeaderboardData> scores = new List<LeaderboardData>();

        public RailResult AsyncGetLeaderboard(string user_data)
        {
            return RailResult.kSuccess;
        }

        public RailResult AsyncUploadLeaderboard(UploadLeaderboardParam update_param, string user_data)
        {
            if (update_param == null || update_param.data == null)
            {
                return RailResult.kFailure;
            }
            LeaderboardData copy = new LeaderboardData();
            copy.score = update_param.data.score;
            copy.additional_infomation = update_param.data.additional_infomation;
            if (update_param.type == LeaderboardUploadType.kLeaderboardUploadChooseBest && scores.Count > 0)
            {
                if (copy.score > scores[0].score)
                {
                    scores[0] = copy;
                }
            }
            else
            {
                scores.Clear();
                scores.Add(copy);
            }
            return RailResult.kSuccess;
        }

        public IRailLeaderboardEntries CreateLeaderboardEntries()
        {
            return new IRailLeaderboardEntries(this);
        }
    }

    public class IRailLeaderboardEntries
    {
        private readonly IRailLeaderboard board;
        private readonly List<LeaderboardData> entries = new List<LeaderboardData>();

        internal IRailLeaderboardEntries(IRailLeaderboard board)
        {
            this.board = board;
        }

        public RailResult AsyncRequestLeaderboardEntries(RailID player, RequestLeaderboardEntryParam param, string user_data)
        {
            entries.Clear();
            entries.AddRange(board.scores);
            return RailResult.kSuccess;
        }

        public int GetEntriesCount()
        {
            return entries.Count;
        }

        public RailResult GetLeaderboardEntry(int index, LeaderboardEntry leaderboard_entry)
        {
            if (index < 0 || index >= entries.Count || leaderboard_entry == null)
            {
                return RailResult.kFailure;
            }
            leaderboard_entry.data.score = entries[index].score;
            leaderboard_entry.data.additional_infomation = entries[index].additional_infomation;
            return RailResult.kSuccess;
        }
    }
}
