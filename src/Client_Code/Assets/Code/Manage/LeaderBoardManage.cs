/*
 * Keeps a local list of championship records and, on the WeGame channel, also uploads results to a
 * rail leaderboard named PassDay. createChannelLeaderBoard must run first, because uploading and
 * requesting use the handle it opens, and requestChannelLeaderBoard must run before
 * queryChannelLeaderBoard, which reads the entries object it creates. Each rail call is
 * asynchronous and tagged with a string, and the returned results are not checked here.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class leaderBoardInfo
{
	public int winDay;	//获得总冠军的第几天
	public int winTime;	//时间戳
	public string clubName;	//俱乐部名字
	public int compositeScore;//综合得分
	public int teamScore;	//战队分数
}

public static class LeaderBoardManage
{
	public static List<leaderBoardInfo> leaderBoardList = new List<leaderBoardInfo>();
    public static bool isHaveChannelLeaderBoard = false;

    public static void setChannelLeaderBoardExist(bool falg)
    {
        isHaveChannelLeaderBoard = falg;
    }

    private static rail.IRailLeaderboard leaderBoard_;
	public static void createChannelLeaderBoard()
    {
        leaderBoard_ = rail.rail_api.RailFactory().RailLeaderboardHelper().OpenLeaderboard("PassDay");
        rail.RailResult result = leaderBoard_.AsyncGetLeaderboard("GetLeaderboard");
    }
	
    public static void addChannelLeaderBoard()
    {
        if (ConfigManage.versionInfo.channel == VersionChannel.WeGame)
        {
            rail.UploadLeaderboardParam param = new rail.UploadLeaderboardParam();
            param.type = rail.LeaderboardUploadType.kLeaderboardUploadChooseBest;
            // The uploaded score is winChampionshipDay, in choose-best mode; the extra info joins
            // team name, composite score, team score and server time with '_'.
            param.data.score = ClubController.singleton.winChampionshipDay;
            string time = rail.rail_api.RailFactory().RailUtils().GetTimeFromServer().ToString();
            string cScore = ScoreManage.getCompositeScore().ToString();
            string tScore = ScoreManage.getTeamScore().ToString();
            param.data.additional_infomation = ClubController.singleton.teamName + "_" + cScore + "_" + tScore + "_" + time;
            rail.RailResult result = leaderBoard_.AsyncUploadLeaderboard(param, "UploadLeaderboard");
        }
        else if (ConfigManage.versionInfo.channel == VersionChannel.Steam)
        {
        }
    }
    //打开排行榜界面时，请求排行榜数据
    private static rail.IRailLeaderboardEntries leaderBoardQuery;
    public static void requestChannelLeaderBoard()
    {
        leaderBoardQuery = leaderBoard_.CreateLeaderboardEntries();

        rail.RailID key = rail.rail_api.RailFactory().RailPlayer().GetRailID();
        rail.RequestLeaderboardEntryParam param = new rail.RequestLeaderboardEntryParam();
        param.type = rail.LeaderboardType.kLeaderboardAllZone;
        // Requests entries in a range of -5 to 5 around the current player, over all zones.
        param.range_start = -5;
        param.range_end = 5;
        param.user_coordinate = true;
        rail.RailResult result = leaderBoardQuery.AsyncRequestLeaderboardEntries(key, param, "RequestLeaderboardEntries");
    }

    public static void queryChannelLeaderBoard()
    {
        // Entries are only logged; nothing is added to leaderBoardList.
        int count = leaderBoardQuery.GetEntriesCount();
        Debug.Log("leaderboard list count:" + count);
        for (int i = 0; i < count; i++)
        {
            rail.LeaderboardEntry entry = new rail.LeaderboardEntry();
            rail.RailResult result = leaderBoardQuery.GetLeaderboardEntry(i, entry);
            Debug.Log(entry.data.additional_infomation);
        }
    }

    //====================================================

    public static List<leaderBoardInfo> createList()
	{
		// Cleared in place, returning the same list object.
		leaderBoardList.Clear();
		return leaderBoardList;
	}
	
	public static void addLeaderBoard()
	{
        // Uploads to the channel first, then appends a local record for the current day with
        // current scores and a timestamp.
        LeaderBoardManage.addChannelLeaderBoard();
        addLeaderBoard(ClubController.singleton.Day, 
		               getNowTimeStamp(), 
		               ClubController.singleton.teamName, 
		               ScoreManage.getCompositeScore(), 
		               ScoreManage.getTeamScore());
	}
	
	public static void addLeaderBoard(int day, int time, string name, int cScore, int tScore)
	{
		leaderBoardInfo lbi = new leaderBoardInfo();
		lbi.winDay = day;
		lbi.winTime = time;
		lbi.clubName = name;
		lbi.compositeScore = cScore;
		lbi.teamScore = tScore;
		leaderBoardList.Add(lbi);
	}
	
	public static List<leaderBoardInfo> getOrderList()
	{
		// Sorts the shared list itself by winDay ascending, so every holder of it sees the new
		// order.
		leaderBoardList.Sort((s1, s2) => { return s1.winDay.CompareTo(s2.winDay); });
		return leaderBoardList;
	}
	
	public static void setList(List<leaderBoardInfo> _list)
	{
		// Replaces the list reference; later adds go to the passed list.
		leaderBoardList = _list;
	}
	
	public static int getNowTimeStamp()
	{
		return CommonManage.GetTimeStamp(System.DateTime.Now);
	}
}
