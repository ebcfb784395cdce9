/*
 * Keeps the player's news reports as a list of id and read status, backed by report configuration
 * loaded once from the news_report table. checkTriggerReport adds reports based on the clock, the
 * day and yesterday's match, and checkAddReputation adds them when reputation thresholds are
 * crossed; each new report notifies the menu report icon. readReport takes the first unread entry
 * in list order, marks it read and opens the report UI for it. checkTriggerReport also turns the
 * top bar clock sound on at time 23 and off at time 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// One received report; getReportCount and getEarliestUnreadReport treat status 0 as unread.
/// </summary>
[Serializable]
public class reportData {
    public int id;  //唯一id
    public int status;  //0未读1已读
}

public static class ReportManage {
    /// <summary>
    /// Keyed by report_id and filled in the static constructor, where a duplicate report_id makes
    /// Dictionary.Add throw.
    /// </summary>
    public static Dictionary<int, JSONNode> reportConfig = new Dictionary<int, JSONNode>();
    public static List<reportData> reportList = new List<reportData>();

    static ReportManage() {
        for (int i = 0; i < ConfigManage.Data["news_report"].Count; i++) {
            JSONNode node = ConfigManage.Data["news_report"][i];
            reportConfig.Add(node["report_id"].AsInt, node);
        }
    }

    /// <summary>
    /// Clears in place and returns the live list; no UI is notified.
    /// </summary>
    public static List<reportData> createReportList() {
        reportList.Clear();
        return reportList;
    }
    public static void setReportList(List<reportData> _list) {
        reportList = _list;
    }
    public static JSONNode getReportNode(int id) {
        // The indexer throws KeyNotFoundException for an id missing from the config.
        return reportConfig[id];
    }
    public static int getReportCount() {
        int _count = 0;
        foreach (reportData data in reportList) {
            if (data.status == 0) {
                _count++;
            }
        }
        return _count;
    }
    public static bool isHaveReport() {
        if (getEarliestUnreadReport() != null) {
            return true;
        }
        return false;
    }
    public static bool isEverReport(int id) {
        foreach (reportData data in reportList) {
            if (data.id == id) {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Earliest means list order: the first unread entry appended, not a time field.
    /// </summary>
    public static reportData getEarliestUnreadReport() {
        foreach (reportData data in reportList) {
            if (data.status == 0) {
                return data;
            }
        }
        return null;
    }
    /// <summary>
    /// A new id is appended unread and announced. An existing id 0 is reset to unread and announced
    /// again, so report 0 can repeat. Any other known id is ignored, which keeps repeated triggers
    /// from duplicating reports.
    /// </summary>
    public static void addReport(int id) {
        if (!isEverReport(id)) {
            reportData data = new reportData();
            data.id = id;
            reportList.Add(data);
            UIController.singleton.uimenu.iconReport.receiveNewReport();
        } else if(id==0){
            setReportRead(0, 0);
            UIController.singleton.uimenu.iconReport.receiveNewReport();
        }
    }
    /// <summary>
    /// Sets every entry with this id; status defaults to 1, meaning read.
    /// </summary>
    public static void setReportRead(int id, int status = 1) {
        foreach (reportData data in reportList) {
            if (data.id == id) {
                data.status = status;
            }
        }
    }

    /// <summary>
    /// 读取最早一条未读报表并显示
    /// </summary>
    public static void readReport() {
        reportData data = getEarliestUnreadReport();

        if (data != null) {
            // Marked read before the UI opens, so the next call moves on to the following unread
            // report.
            setReportRead(data.id);
            GameObject obj = UIController.singleton.showNode(UI_NODE.UI_Report);
            obj.GetComponent<UI_Report>().initWithData(data.id);            
        }
    }

    public static void checkTriggerReport() {
        matchInformation match = ClubController.singleton.yesterdayMatch;

        int time = ClubController.singleton.time;

        // Report 1 fires on day 1 at time 10; the duplicate check in addReport limits it to once.
        if (ClubController.singleton.Day == 1 && time == 10) {
            addReport(1);
        }

        if (match != null) {
            //添加对局报纸
            if (CompetitionManage.getMatchResult(match, 0) == 1 && time == 10) {  //成功完成比赛
                addReport(2);
            }

            if (match.type == 1 && CompetitionManage.isLeagueMatchEnd(match) && time == 12) {    //联赛
                leagueMatchResult data = CompetitionManage.getLeagueMatchResult(match.signupId, 0);
                if (data.rank == 1) {   //冠军
                    // League champion reports by match id: 1 gives 4, 2 gives 6, 3 gives 8 and 4
                    // gives 10; id 5 and any other id add nothing.
                    switch (match.id) {
                        case 1:
                            addReport(4);
                            break;
                        case 2:
                            addReport(6);
                            break;
                        case 3:
                            addReport(8);
                            break;
                        case 4:
                            addReport(10);
                            break;
                        case 5:
                            break;
                        default:
                            break;
                    }
                }

            } else if (match.type == 2 && CompetitionManage.isCupMatchEnd(match) && time == 12) {//杯赛
                // For cups the same getMatchResult value is read as a rank; only match 25 has a
                // report.
                int rank = CompetitionManage.getMatchResult(match, 0);
                if (rank == 1) {
                    switch (match.id) {
                        case 25:    //奖杯1决赛
                            addReport(12);
                            break;
                    }
                }
            }
            //解锁信件
            if (time == 12 && match.teamId == 1) {
                if (CompetitionManage.getMatchResult(match, 0) == 1) {
                    TipsManage.addUnlockLetter(unlockType.Sponor, 1);
                }
            }

            if (time == 17 && match.teamId == 1) {
                if (CompetitionManage.getMatchResult(match, 0) == 1) {
                    TipsManage.addUnlockLetter(unlockType.Match, 5);
                }
            }
        }

        if (ClubController.singleton.Day == 1 && time == 20) {
            TipsManage.addUnlockLetter(unlockType.DirectorateEmail, 1);
        }

        // At any other time the clock sound keeps its current state.
        if (time == 23) {
            UIController.singleton.uitop.clockAudioSource.enabled = true;
        } else if (time == 0) {
            UIController.singleton.uitop.clockAudioSource.enabled = false;
        }
    }

    /// <summary>
    /// Each threshold fires only when crossed upward, and every threshold crossed in one change
    /// fires in order: going from 150 to 600 adds reports 3 and 5, while a drop adds none.
    /// </summary>
    public static void checkAddReputation(int old_Reputation, int new_Reputation) {//检查声望数值发生变化 //检查是否触发报表
        if (old_Reputation < 200 && new_Reputation >= 200) {
            addReport(3);     //声望突破200
        }
        if (old_Reputation < 500 && new_Reputation >= 500) {
            addReport(5);     //声望突破500
        }
        if (old_Reputation < 1000 && new_Reputation >= 1000) {
            addReport(7);     //声望突破1000
        }
        if (old_Reputation < 2000 && new_Reputation >= 2000) {
            addReport(9);     //声望突破2000
        }
        if (old_Reputation < 5000 && new_Reputation >= 5000) {
            addReport(11);     //声望突破5000
        }
    }
}
