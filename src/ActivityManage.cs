/*
 * Handles a DLC-gated activity: checking ownership on the current channel, opening its UI, and
 * granting its one-time reward. Claims are stored as the activity type's int value in
 * ClubController.singleton.activityReceivedList, and receiveActivityReward checks that list before
 * granting. The presale helpers derive three candidate role ids from the team season, using the
 * same formula in both.
 */
using System;
using System.Collections.Generic;
using rail;
using UnityEngine;

public static class ActivityManage
{
    /// <summary>
    /// 是否有DLC
    /// </summary>
    public static bool isJoinActivity(activityType type)
    {
        // Ownership is checked through the rail SDK only on WeGame, against a fixed DLC id; every
        // other channel returns false. The type argument is not consulted.
        if (ConfigManage.versionInfo.channel == VersionChannel.WeGame)
        {
            RailDlcID dlcID = new RailDlcID(2000600);
            return rail_api.RailFactory().RailDlcHelper().IsOwnedDlc(dlcID);
        }
        else if(ConfigManage.versionInfo.channel == VersionChannel.Bilibili)
        {
            return false;
        }
        return false;
    }

    /// <summary>
    /// 从活动入口进入
    /// </summary>
    public static void showActivityUI(activityType type)
    {
        // Opens the same UI node whatever type is passed.
        UIController.singleton.showNode(UI_NODE.UI_YuShou);
    }

    /// <summary>
    /// 是否领取活动奖励
    /// </summary>
    public static bool isReceivedActivityReward(activityType type)
    {
        return ClubController.singleton.activityReceivedList.Contains((int)type);
    }

    /// <summary>
    /// 添加领奖记录
    /// </summary>
    public static void setReceivedActivityRecord(activityType type)
    {
        // Appends without a duplicate check; receiveActivityReward calls it only after
        // isReceivedActivityReward returns false.
        ClubController.singleton.activityReceivedList.Add((int)type);
    }

    /// <summary>
    /// 给奖励
    /// </summary>
    public static void receiveActivityReward(activityType type, int selectId = 1)
    {
        if (isReceivedActivityReward(type))
        {
            Debug.Log("已经领取该活动奖励，不得重复领取");
            return;
        }
        else
        {
            // The record is written before anything is granted, so an exception while granting
            // still leaves the activity marked as received.
            setReceivedActivityRecord(type);
            switch (type)
            {
                case activityType.yugou:
                    {
                        // selectId is used as the chosen role id. The role returned by
                        // getRoleAttributeByRoleId is dereferenced directly to set contactDegree.
                        var roleId = selectId;
                        TipsManage.addUnlockLetter(unlockType.Player, roleId, 1);
                        ClubController.singleton.getRoleAttributeByRoleId(roleId, RoleType.player).contactDegree = 100f;
                        ItemManage.addItem(3, itemType.res, 1000);
                        ItemManage.addItem(4, itemType.res, 100);
                        ItemManage.addItem(5, itemType.res, 100);
                        ItemManage.addItem(6, itemType.res, 100);
                        ItemManage.addItem(7, itemType.res, 10);
                        ItemManage.addItem(8, itemType.res, 10);
                        RedPointManage.addNewRedPoint(redPointType.NewRecruitPlayer, roleId);
                        RedPointManage.clearRedPoint(redPointType.NewCanUseItem);
                    }
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// 选秀预购
    /// </summary>
    public static List<int> getYuGouPlayerList()
    {
        List<int> yuGougList = new List<int>();
        // Each id is 200000 + teamSeason*1000 + offset, listed in the order 2, 1, 3. For example,
        // season 3 gives 203002, 203001, 203003.
        int roleId1 = 200000 + ClubController.singleton.teamSeason * 1000 + 2;
        int roleId2 = 200000 + ClubController.singleton.teamSeason * 1000 + 1;
        int roleId3 = 200000 + ClubController.singleton.teamSeason * 1000 + 3;
        yuGougList.Add(roleId1);
        yuGougList.Add(roleId2);
        yuGougList.Add(roleId3);
        return yuGougList;
    }

    public static string getYuGouPlayerDesc(int roleid)
    {
        string desc = string.Empty;
        // Recomputes the ids from getYuGouPlayerList; any other roleid returns an empty string.
        int roleId1 = 200000 + ClubController.singleton.teamSeason * 1000 + 2;
        int roleId2 = 200000 + ClubController.singleton.teamSeason * 1000 + 1;
        int roleId3 = 200000 + ClubController.singleton.teamSeason * 1000 + 3;
        if (roleid == roleId1)
        {
            desc = CommonManage.getLanguageByID("error_tips_54", string.Empty);
        }
        else if (roleid == roleId2)
        {
            desc = CommonManage.getLanguageByID("error_tips_53", string.Empty);
        }
        else if (roleid == roleId3)
        {
            desc = CommonManage.getLanguageByID("error_tips_55", string.Empty);
        }
        return desc;
    }

}
