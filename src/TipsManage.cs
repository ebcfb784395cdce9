/*
 * Static hub for on-screen tips and for the saved queue of unlock letters. Floating tips come from
 * a prefab and are destroyed after a delay. Confirm dialogs keep their callbacks in static fields
 * that onSubmit and onCancel invoke, so only the most recently opened dialog's callbacks are live.
 * checkUnlockTips matches config rows whose unlock string is "id-level" against a new unlock and
 * either queues a letter through addUnlockLetter or adds a red point. readUnlockLetter picks the
 * first unlockType, in enum order, that has unread letters. showUnlockLetter plays that type's
 * events, often as chains in which each check method pops the head of a list, shows an event and
 * passes itself as that event's callback.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using LitJson;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public static class TipsManage
{
    /// <summary>
    /// Resources paths loaded with Resources.Load for the two tip prefabs.
    /// </summary>
    public static string confirmTipsStr = "Prefabs/UI/UI_Tip1";
    public static string disappearTipsStr = "Prefabs/UI/UI_Tip2";

    /// <summary>
    /// Shared by every confirm dialog; opening a second dialog before the first closes replaces the
    /// first one's callbacks.
    /// </summary>
    public static System.Action<bool> callBack;
    public static System.Action cancelCallBack;
    /// <summary>
    /// Holds the last confirm dialog created; it is not cleared when the dialog is destroyed.
    /// </summary>
    public static GameObject confirmObject;

    public static Dictionary<int, JSONNode> noticeConfigList = new Dictionary<int, JSONNode>();
    /// <summary>
    /// Keyed by tips_id and read for the L_error_tips language key; an unknown id throws in the
    /// lookups below.
    /// </summary>
    public static Dictionary<int, JSONNode> tipsConfigList = new Dictionary<int, JSONNode>();

    public static List<int> upSalaryPlayerList = new List<int>();//转会协议涨薪 球员列表
    public static List<int> upSalaryStaffList = new List<int>();//转会协议涨薪 工作人员列表

    // 解锁列表
    public static List<int> unlockPlayerList = new List<int>();
    public static List<int> unlockStaffList = new List<int>();

    // 解锁信件
    public static List<unlockLetter> unlockLetterList = new List<unlockLetter>();

    // 待触发比赛邀请列表
    public static List<int> tipsUnlockMatchList = new List<int>();
    /// <summary>
    /// 0 means no league invitation in the current batch; otherwise it holds the id of the last
    /// league match seen by checkTipsUnlockMatchList.
    /// </summary>
    private static int readLeagueMatchId = 0;//是否触发了联赛邀请函，若触发则弹出联赛报名界面
    /// <summary>
    /// Queue consumed from the front by checkTipsUnlockSponorList, one event per id.
    /// </summary>
    public static List<int> tipsUnlockSponorList = new List<int>();
    /// <summary>
    /// Queue consumed from the front by checkTipsUnlockBUsinessActivitiesList.
    /// </summary>
    public static List<int> tipsUnlockBUsinessActivitiesList = new List<int>();

    // 事件触发
    public static bool isTriggerMatch = false;//每次点击Next 继续动画后，初始为false，为true时，比赛比赛完后，跳转到下一页
    public static bool isTriggerMorningHabit = false;

    // 检查习惯事件结束后触发 contorller
    private static System.Action checkHabitEndAction = null;

    // 预警习惯
    public static List<RoleAttribute> habitRoleList = new List<RoleAttribute>();

    #region 自动存档相关
    // 生成解锁信列表
    public static List<unlockLetter> createUnlockLetterList()
    {
        // A new save starts with staff 10's letter already read (status 1), so addUnlockLetter
        // does not trigger the new-mail icon.
        unlockLetterList.Clear();

        // 默认添加俱乐部经理亲启信
        addUnlockLetter(unlockType.Staff, 10, 1);

        return unlockLetterList;
    }
    public static void setUnlockLetterList(List<unlockLetter> _list)
    {
        // Assigns the loaded list directly, so the dedup and read checks below work against the
        // restored letters.
        unlockLetterList = _list;
    }
    #endregion

    static TipsManage()
    {
        // Both tables are filled once; a duplicate notice_id or tips_id throws from
        // Dictionary.Add.
        for (int i = 0; i < ConfigManage.Data["notice"].Count; i++)
        {
            JSONNode node = ConfigManage.Data["notice"][i];
            noticeConfigList.Add(node["notice_id"].AsInt, node);
        }

        for (int i = 0; i < ConfigManage.Data["tips"].Count; i++)
        {
            JSONNode node = ConfigManage.Data["tips"][i];
            tipsConfigList.Add(node["tips_id"].AsInt, node);
        }
    }

    // 飘字提示
    public static GameObject showDisappearTips(string tipsContent, float showTime = 1.5f)
    {
        // Instantiates the prefab, plays PopUp6, and parents it under the UI canvas with
        // worldPositionStays false so it keeps its local layout. Two delayed coroutines then run:
        // with the default 1.5s, PopDown6 plays at 1.5s and the object is destroyed at 2.0s,
        // leaving 0.5s for the exit animation.
        GameObject tipsObject = GameObject.Instantiate((GameObject)Resources.Load(disappearTipsStr));
        tipsObject.transform.Find("root/Text").GetComponent<Text>().text = tipsContent;
        tipsObject.transform.Find("root").GetComponent<Animator>().Play("PopUp6");
        tipsObject.transform.SetParent(UIController.singleton.canvas.transform, false);

        UIController.singleton.StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(() =>
        {
            tipsObject.transform.Find("root").GetComponent<Animator>().Play("PopDown6");
        }, showTime));

        UIController.singleton.StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(() =>
        {
            GameObject.Destroy(tipsObject);
        }, showTime+0.5f));

        return tipsObject;
    }

    // 飘字提示
    public static GameObject showDisappearTips(int id, string s1 = "", string s2 = "", bool isError = true, float showTime = 1.5f)
    {
        // Picks the sound by isError: tips1 for errors, tips4 otherwise.
        if(isError)
        {
            AudioCenter.playSound("tips1");
        }
        else
        {
            AudioCenter.playSound("tips4");
        }

        // Placeholders are replaced only when the matching argument is non-empty, so an empty s1
        // leaves "%s1" in the text. For example, "Need %s1 coins" with s1 "50" becomes "Need 50
        // coins".
        string tipsStr = CommonManage.getLanguageByID((string)tipsConfigList[id]["L_error_tips"], string.Empty);
        if(s1 != string.Empty)
        {
            tipsStr = tipsStr.Replace("%s1", s1);
        }
        if(s2 != string.Empty)
        {
            tipsStr = tipsStr.Replace("%s2", s2);
        }
        return showDisappearTips(tipsStr, showTime);
    }

    // 出现二次提示 可Cacel cancel_CallBack取消回调函数
    public static void showConfirmTips(string tipsContent, System.Action<bool> confirmCallBack, bool canCancel = true, string submitStr = "", System.Action cancel_CallBack = null)
    {
        // Overwrites the static callbacks; onSubmit and onCancel read whatever is stored here when
        // a button is clicked.
        callBack = confirmCallBack;
        cancelCallBack = cancel_CallBack;
        confirmObject = GameObject.Instantiate((GameObject)Resources.Load(confirmTipsStr));
        confirmObject.transform.Find("Text").GetComponent<Text>().text = tipsContent;
        // Parented to the object named "Canvas" found by name, unlike the floating tip, which uses
        // the UI controller's canvas.
        confirmObject.transform.SetParent(GameObject.Find("Canvas").transform, false);

        UIController uicontroller = UIController.singleton.GetComponent<UIController>();

        // The mask and blur mask are each moved to first sibling, so the blur mask ends at index 0
        // and the mask at index 1. Both draw behind the dialog's own content.
        GameObject imgMask = GameObject.Instantiate(uicontroller.Mask);
        imgMask.transform.SetParent(confirmObject.transform);
        imgMask.transform.localScale = Vector3.one;
        imgMask.transform.localPosition = Vector3.zero;
        imgMask.transform.SetAsFirstSibling();

        GameObject imgBlurMask = GameObject.Instantiate(uicontroller.BlurMask);
        imgBlurMask.transform.SetParent(confirmObject.transform);
        imgBlurMask.transform.localScale = Vector3.one;
        imgBlurMask.transform.localPosition = Vector3.zero;
        imgBlurMask.transform.SetAsFirstSibling();

        GameObject submitObject = confirmObject.transform.Find("Image_submit").gameObject;
        GameObject cancelObject = confirmObject.transform.Find("Image_cancel").gameObject;
        // Assigns onClick rather than adding to it, so each button fires only these handlers.
        EventTriggerListener.Get(submitObject).onClick = onSubmit;
        EventTriggerListener.Get(cancelObject).onClick = onCancel;

        if (!canCancel)
        {
            // Subtracting the button's own x sets its local x to 0, centring it when the cancel
            // button is hidden (e.g. x 120 becomes 0).
            submitObject.transform.localPosition -= new Vector3(submitObject.transform.localPosition.x, 0, 0);
            cancelObject.SetActive(false);
        }

        if (submitStr != string.Empty)
        {
            submitObject.transform.Find("Text").GetComponent<Text>().text = submitStr;
        }
    }

    // 二次提示 带表头的
    public static void showConfirmTips(int tipsId, System.Action<bool> confirmCallBack, string s1 = "", string s2 = "")
    {
        // Uses the defaults: cancel allowed, default submit text, no cancel callback.
        showConfirmTips(getTipsIdString(tipsId, s1, s2), confirmCallBack);
    }

    // 获取二次提示的文字 带表头的
    public static string getTipsIdString(int tipsId, string s1 = "", string s2 = "")
    {
        // Same lookup and %s1/%s2 substitution as the id-based floating tip, returned as text
        // instead of shown.
        string tipsContent = CommonManage.getLanguageByID((string)tipsConfigList[tipsId]["L_error_tips"], string.Empty);
        if (s1 != string.Empty)
        {
            tipsContent = tipsContent.Replace("%s1", s1);
        }
        if (s2 != string.Empty)
        {
            tipsContent = tipsContent.Replace("%s2", s2);
        }
        return tipsContent;
    }

    // 弹出公告
    public static void showNotice(int id, string s1 = "", string s2 = "")
    {
    }

    /// <summary>
    /// The clicked button is a direct child of the dialog root, so destroying its parent closes the
    /// whole dialog before the callback runs. callBack only ever receives true here; cancelling
    /// calls cancelCallBack instead.
    /// </summary>
    public static void onSubmit(GameObject go, PointerEventData eventData)
    {
        AudioCenter.playSound("button1");
        GameObject.Destroy(go.transform.parent.gameObject);
        if (callBack != null)
        {
            callBack(true);
        }
    }

    public static void onCancel(GameObject go, PointerEventData eventData)
    {
        AudioCenter.playSound("button1");
        // Closes the dialog the same way as submit; callBack is not invoked on cancel.
        GameObject.Destroy(go.transform.parent.gameObject);
        if (cancelCallBack != null)
        {
            cancelCallBack();
        }
    }

    // 弹出表现
    public static void shakeTips(Transform transform)
    {
        // The first pair of tweens scales to 1.2 and moves up 5 over 0.1s, and the second pair
        // returns to scale 1 and moves down 5 after a 0.1s delay, for a net zero move.
        // SetUpdate(true) keeps the tweens running regardless of Time.timeScale.
        AudioCenter.playSound("tips1");

        transform.DOScale(1.2f, 0.1f).SetUpdate(true);
        transform.DOBlendableLocalMoveBy(new Vector3(0, 5, 0), 0.1f).SetUpdate(true);
        transform.DOScale(1f, 0.1f).SetDelay(0.1f).SetUpdate(true);
        transform.DOBlendableLocalMoveBy(new Vector3(0, -5, 0), 0.1f).SetDelay(0.1f).SetUpdate(true);
    }

    // 检查系统模式解锁后的提醒
    public static void checkUnlockTips(int unlock_id, int level)
    {
        // 比赛
        foreach (var item in CompetitionManage.matchConfig)
        {
            // Match rows use the multiple-unlock check, while every other section below splits the
            // string on '-' and compares the first two parts exactly.
            if (item.Value["Unlock"].ToString() != "0" && UnlockManage.isMultipleUnlockedByString(item.Value["Unlock"], unlock_id, level))
            {
                TipsManage.addUnlockLetter(unlockType.Match, item.Value["match_id"].AsInt, 0);
            }
        }

        // 训练
        for (int i = 0; i < ConfigManage.Data["training"].Count; i++)
        {
            JSONNode node = ConfigManage.Data["training"][i];
            if (node["training_unlock"].ToString() != "0")
            {
                // "0" marks no unlock condition. For "27-3", str1[0] is 27 and str1[1] is 3, which
                // matches unlock_id 27 and level 3; a string that is not two integers joined by
                // '-' makes int.Parse or the index throw.
                string[] str1 = node["training_unlock"].ToString().Split('-');

                if (int.Parse(str1[0]) == unlock_id && int.Parse(str1[1]) == level)
                {
                    // 特训红点
                    RedPointManage.addNewRedPoint(redPointType.UnlockSpecialTraining, node["training_id"].AsInt);
                }
            }
        }

        // 商务活动
        for (int i = 0; i < ConfigManage.Data["campaign"].Count; i++)
        {
            JSONNode node = ConfigManage.Data["campaign"][i];
            if (node["campaign_unlock"].ToString() != "0")
            {
                string[] str1 = node["campaign_unlock"].ToString().Split('-');

                if (int.Parse(str1[0]) == unlock_id && int.Parse(str1[1]) == level)
                {
                    // The letter value is the row's unlock_id, not its campaign_id.
                    TipsManage.addUnlockLetter(unlockType.BusinessActivities, node["unlock_id"].AsInt, 0);
                }
            }
        }

        // 赞助商
        foreach (var item in SponsorManage.sponsorConfig)
        {
            if (item.Value["sponsor_unlock"].ToString() != "0")
            {
                string[] str1 = item.Value["sponsor_unlock"].ToString().Split('-');

                if (int.Parse(str1[0]) == unlock_id && int.Parse(str1[1]) == level)
                {
                    // 一号赞助商开始解锁是在点击next时 不需要通知解锁
                    int sponsorId = item.Value["sponsor_id"].AsInt;
                    // Sponsor 1 is skipped here, so no letter is queued for it.
                    if (sponsorId != 1)
                    {
                        TipsManage.addUnlockLetter(unlockType.Sponor, item.Value["sponsor_id"].AsInt, 0);
                    }
                }
            }
        }

        // 球员转会
        foreach (var item in NegotiateManage.negotiateList)
        {
            // Only negotiation rows for the club's current season are considered.
            if (item.Value["season_id"].AsInt == ClubController.singleton.teamSeason)
            {
                if (item.Value["negotiate_player_unlock"].ToString() != "0")
                {
                    string[] str1 = item.Value["negotiate_player_unlock"].ToString().Split('-');
                    if (int.Parse(str1[0]) == unlock_id && int.Parse(str1[1]) == level)
                    {
                        // The guide player returned by getFirstGuidePlayerId gets no letter from
                        // this path.
                        int playerId = item.Value["negotiate_player_id"].AsInt;
                        // 第一个教学球员不在此添加解锁信
                        if(playerId != RoleManage.getFirstGuidePlayerId())
                        {
                            TipsManage.addUnlockLetter(unlockType.Player, playerId, 0);
                        }
                    }
                }
            }
        }

        // 工作人员
        // 1号、10号、19号的解锁信直接记为已读
        for (int i = 0; i < ConfigManage.Data["staff"].Count; i++)
        {
            JSONNode node = ConfigManage.Data["staff"][i];
            if (node["staff_unlock"].ToString() != "0")
            {
                string[] str1 = node["staff_unlock"].ToString().Split('-');

                if (int.Parse(str1[0]) == unlock_id && int.Parse(str1[1]) == level)
                {
                    int staffId = node["staff_id"].AsInt;
                    // Staff 1, 10 and 19 are queued as read, so they skip the new-mail icon and
                    // the unread letter flow.
                    if(staffId == 1 || staffId == 10 || staffId == 19)
                    {
                        addUnlockLetter(unlockType.Staff, staffId, 1);
                    }
                    else
                    {
                        addUnlockLetter(unlockType.Staff, staffId, 0);
                    }
                }
            }
        }

        // 战术库
        foreach (var item in TacticManage.tacticConfig)
        {
            if (item.Value["tactic_unlock"].ToString() != "0")
            {
                string[] str1 = item.Value["tactic_unlock"].ToString().Split('-');
                if (int.Parse(str1[0]) == unlock_id && int.Parse(str1[1]) == level)
                {
                    // 战术解锁红点
                    RedPointManage.addNewRedPoint(redPointType.UnlockTactics, item.Value["tactic_id"].AsInt);
                }
            }
        }

        // 房间
        for (int i = 0; i < ConfigManage.Data["base_upgrade"].Count; i++)
        {
            JSONNode node = ConfigManage.Data["base_upgrade"][i];
            // Rooms also skip an empty unlock string, which would otherwise fail the split and
            // parse.
            if (node["room_unlock"].ToString() != "0" && node["room_unlock"].ToString() != string.Empty)
            {
                string[] str1 = node["room_unlock"].ToString().Split('-');

                if (int.Parse(str1[0]) == unlock_id && int.Parse(str1[1]) == level)
                {
                    // 房间初次解锁红点
                    RedPointManage.addNewRedPoint(redPointType.UnlockRoom, node["room_id"].AsInt);
                }
            }
        }
    }

    // 升级主播
    public static void checkFansTips(int oldFans, int newFans)
    {
        foreach (var item in NightWorkManage.webcastList)
        {
            // Rewards only when this change crosses the threshold. With unlockFans 1000, going
            // from 900 to 1200 pays signBonus and queues a letter, but going from 1000 to 1200
            // does not.
            if (oldFans < item.unlockFans && newFans >= item.unlockFans)
            {
                ClubController.singleton.addMoney(item.signBonus);
                
                // Default status 0 makes this an unread letter.
                addUnlockLetter(unlockType.Webcast, item.id);
            }
        }
    }

    // 食堂/食堂升级提示
    public static void checkRoomUpTips(int room_id, int room_level)
    {
    }

    // 展示提示事件和弹窗
    public static void showEvent(int event_id, int related_id = 0, System.Action eventCallBack = null, float delayTime = 0)
    {
        // After delayTime the UI_Event node opens with eventCallBack, and the chains in this class
        // depend on that callback to show their next item.
        ClubController.singleton.StartCoroutine(CommonManage.DelayToInvokeDo(() =>
        {
            GameObject uiEventObject = UIController.singleton.showNode(UI_NODE.UI_Event);
            uiEventObject.GetComponent<UI_Event>().initWithData(event_id, related_id, eventCallBack);
        }, delayTime));
    }

    // 预警：列表循环触发 只能从后往前读
    public static void checkHabitEvent()
    {
        // Removes the head role and shows event 27 with checkHabitEvent as its callback, so each
        // warning appears after the previous one. Once the list is empty, the end action runs once
        // and is cleared.
        if (habitRoleList.Count > 0)
        {
            int roleid = habitRoleList[0].roleid;
            habitRoleList.RemoveAt(0);
            TipsManage.showEvent(27, roleid, TipsManage.checkHabitEvent, 0);
        }
        else if (checkHabitEndAction != null)
        {
            checkHabitEndAction();
            checkHabitEndAction = null;
        }

    }
    public static void setCheckHabitEndAction(System.Action endAction)
    {
        // Replaces any pending end action; it runs only when checkHabitEvent finds the list empty.
        checkHabitEndAction = endAction;
    }

    //预警：晨练
    public static void checkMorningEvent()
    {
    }

    public static void noticeTriggerGuide(int notice_id)
    {
    }

    // 触发事件指引
    public static void eventTriggerGuide(int event_id, int related_id)
    {
        // Maps event ids to guide triggers or red points, using related_id as the target.
        switch (event_id)
        {
            // 基本房间升级引导
            case 13:
                GuideManage.triggerEvent(GuideEvent.UpgradeRoom);
                break;

            // 获得战术点数额外指引
            case 14:
                GuideManage.triggerEvent(GuideEvent.GetTactic);
                break;

            // 加入队员成功
            case 17:
                // The profession is read now, but the guide fires 1.5s later; a related_id missing
                // from StaffList throws here.
                RoleStaffType staffType = (RoleStaffType)RoleManage.StaffList[related_id]["staff_profession"].AsInt;
                ClubController.singleton.StartCoroutine(CommonManage.DelayToInvokeDo(() =>
                {
                    switch (staffType)
                    {
                        case RoleStaffType.coach:
                            GuideManage.triggerEvent(GuideEvent.GetCoach);
                            break;
                        case RoleStaffType.assistant:
                            GuideManage.triggerEvent(GuideEvent.WorkSponsor);
                            break;
                        case RoleStaffType.leader:
                            GuideManage.triggerEvent(GuideEvent.GetLeader);
                            break;
                    }
                }, 1.5f));
                break;

            // 直播间解锁
            case 19:
                // 加红点直播间/赛事播放完成后红点消失
                RedPointManage.addNewRedPoint(redPointType.UnlockWebcast, related_id);

                GuideManage.triggerEvent(GuideEvent.UnlockWebcast);
                break;

            // 转会谈妥
            case 28:
                GuideManage.triggerEvent(GuideEvent.TeamContact);
                break;

            case 34:
                if(related_id == 1)
                {
                    // 解锁教练人选后
                    GuideManage.triggerEvent(GuideEvent.HeroPool);
                }
                else if(related_id == 9)
                {
                    GuideManage.triggerEvent(GuideEvent.GoodHabitLock);
                }
                break;

            // 赛事触发时 杯赛 触发
            case 38:
                // Related id 5 gets both the guide trigger and a red point, and 6 or above gets
                // only the red point.
                if(related_id == 5)
                {
                    GuideManage.triggerEvent(GuideEvent.ReceiveMatchInvite);
                }
                if (related_id > 4)
                {
                    // 添加红点
                    RedPointManage.addNewRedPoint(redPointType.UnlockCupMatch, related_id);
                }
                break;

            // 招募副教练后
            case 39:
                GuideManage.triggerEvent(GuideEvent.GetFirstAssistant);
                break;

            // 商务活动 招商中心 新功能解锁 
            case 41:
                JSONNode node = UnlockManage.getBusinessNode(related_id, 1);
                // The red point uses the unlock_id of the node returned for related_id.
                RedPointManage.addNewRedPoint(redPointType.UnlockBusinessActivities, node["unlock_id"].AsInt);
                break;

            // 解锁联赛 添加红点
            case 42:
                GuideManage.triggerEvent(GuideEvent.UnlockLeagueMatch1);
                RedPointManage.addNewRedPoint(redPointType.UnlockLeaguMatch, related_id);
                break;
        }
    }

    // 是否有未读解锁信
    public static bool isHaveUnlockLetter()
    {
        // True if any letter is still unread (status 0).
        for (int i = unlockLetterList.Count - 1; i >= 0; i--)
        {
            if (unlockLetterList[i].status == 0)
            {
                return true;
            }
        }

        return false;
    }

    // 是否已读某个解锁事件计算红点用
    public static bool isReadLetter(unlockType type, int id)
    {
        foreach(unlockLetter item in unlockLetterList)
        {
            // Requires a letter of this type and value with status 1; a letter never added reads
            // as not read.
            if(item.unlock_type == type && item.unlock_value == id && item.status == 1)
            {
                return true;
            }
        }

        return false;
    }

    // 是否曾经添加过该解锁信
    public static bool isAddLetterEver(unlockType type, int id)
    {
        foreach(unlockLetter item in unlockLetterList)
        {
            // Matches by type and value only, whatever the status.
            if(item.unlock_type == type && item.unlock_value == id)
            {
                return true;
            }
        }

        return false;
    }

    // 添加解锁事件
    public static void addUnlockLetter(unlockType unlock_type, int unlock_value, int status = 0)
    {
        // 如果曾经添加过直接退出
        if(isAddLetterEver(unlock_type, unlock_value))
        {
            // A type and value pair is stored at most once, so a read letter can never be queued
            // again as unread.
            return;
        }

        unlockLetter item = new unlockLetter();
        item.unlock_type = unlock_type;
        item.unlock_value = unlock_value;
        item.status = status;

        unlockLetterList.Add(item);

        // 如果添加的是未读 那么热点提示来邮件了 已读的解锁信本身就是需要点击的 没必要提示来邮件了
        if(status == 0)
        {
            // Only unread letters light the mail icon.
            UIController.singleton.uimenu.iconLetter.receiveNewLetter();
        }

        // 把联赛解锁信排到列表最后
        if(unlock_type == unlockType.Match)
        {
            // After any Match letter is added, every league match letter is moved to the end of
            // the list. Collecting them from the back reverses their relative order: [L1, C, L2]
            // becomes [C, L2, L1].
            List<unlockLetter> fansletterList = new List<unlockLetter>();
            for(int i=unlockLetterList.Count-1;i>=0;i--)
            {
                unlockLetter letter = unlockLetterList[i];
                if(letter.unlock_type == unlockType.Match && CompetitionManage.getMatchType(letter.unlock_value) == CompetitionManage.typeLeague)
                {
                    fansletterList.Add(letter);
                    unlockLetterList.RemoveAt(i);
                }
            }

            if(fansletterList.Count > 0)
            {
                foreach(unlockLetter letter in fansletterList)
                {
                    unlockLetterList.Add(letter);
                }
            }
        }
    }

    // 获取指定类型的解锁信列表
    public static List<unlockLetter> getUnlockLetterList(unlockType unlock_type, int status = 0)
    {
        // With the default status 0 this returns only unread letters of the type.
        List<unlockLetter> list = new List<unlockLetter>();

        foreach(unlockLetter item in unlockLetterList)
        {
            if(item.unlock_type == unlock_type && item.status == status)
            {
                list.Add(item);
            }
        }

        return list;
    }

    // 将该类型解锁信标记为已读
    public static void clearUnlockLetterList(unlockType unlock_type)
    {
        // Letters are marked read, not removed, so isAddLetterEver still sees them.
        for(int i=unlockLetterList.Count-1;i>=0;i--)
        {
            if(unlockLetterList[i].unlock_type == unlock_type)
            {
                unlockLetterList[i].status = 1;
            }
        }
    }

    // 依次弹出消息事件
    public static void readUnlockLetter()
    {
        // Handles at most one type per call: the first enum value with unread letters wins, then
        // the loop stops.
        foreach (unlockType n in System.Enum.GetValues(typeof(unlockType)))
        {
            List<unlockLetter> letterList = getUnlockLetterList(n);
            if (letterList.Count > 0)
            {
                showUnlockLetter(n, letterList);

                break;
            }
        }
    }

    // 个别邮件多样读取
    public static void showUnlockLetter(unlockType type, List<unlockLetter> list)
    {
        switch (type)
        {
            // 解锁功能
            case unlockType.Webcast:
                // Only the first letter's event is shown, yet clearUnlockLetterList at the end
                // marks every Webcast letter read.
                showEvent(19, list[0].unlock_value);
                break;
            case unlockType.Player:
                foreach (unlockLetter item in list)
                {
                    // Every unlocked player id is recorded and red-pointed before event 31 opens
                    // the role card when it closes.
                    unlockPlayerList.Add(item.unlock_value);

                    // 第一次解锁该球员红点，但查看转会名单后红点消失
                    RedPointManage.addNewRedPoint(redPointType.UnlockPlayer, item.unlock_value);
                }

                TipsManage.showEvent(31, 0, delegate () {
                    UIController.singleton.showNode(UI_NODE.UI_RoleCard);
                });
                showNotice(36);
                break;
            case unlockType.Staff:
                foreach (unlockLetter item in list)
                {
                    // Every unlocked staff id is recorded and red-pointed before event 32 opens
                    // the staff card when it closes.
                    unlockStaffList.Add(item.unlock_value);
                    // 解锁一个红点
                    RedPointManage.addNewRedPoint(redPointType.NewRecruitStaff, item.unlock_value);
                }

                TipsManage.showEvent(32, 0, delegate () {
                    UIController.singleton.showNode(UI_NODE.UI_StaffCard);
                });
                showNotice(42);
                break;
            case unlockType.Match:
                // Reset before queueing, so the apply screen opens only for a league seen in this
                // batch.
                readLeagueMatchId = 0;

                bool isHaveUnlockCup = false;
                foreach (unlockLetter item in list)
                {
                    // Ids are appended to the shared queue that checkTipsUnlockMatchList drains
                    // one event at a time.
                    tipsUnlockMatchList.Add(item.unlock_value);
                    if(CompetitionManage.getMatchType(item.unlock_value) == 2)
                    {
                        isHaveUnlockCup = true;
                    }
                }

                // The per-match chain starts only after event 36 closes.
                TipsManage.showEvent(36, 0, TipsManage.checkTipsUnlockMatchList);

                if(isHaveUnlockCup)
                {
                    // 通知比赛解锁
                    TipsManage.showNotice(11);
                }

                break;
            case unlockType.Sponor:
                foreach (unlockLetter item in list)
                {
                    // Each sponsor also runs checkUnlockTips with unlock_id 27 and the sponsor id
                    // as level, which can queue further letters or red points gated on
                    // "27-<sponsorId>".
                    tipsUnlockSponorList.Add(item.unlock_value);

                    // 解锁消息 赞助商相关解锁事件
                    TipsManage.checkUnlockTips(27, item.unlock_value);
                    
                    // 赞助商有未解锁分组ID 添加红点
                    RedPointManage.addNewRedPoint(redPointType.UnlockSponsor, item.unlock_value);
                }

                TipsManage.showEvent(37, 0, TipsManage.checkTipsUnlockSponorList);

                // 通知赞助解锁
                TipsManage.showNotice(28);
                break;
            case unlockType.BusinessActivities:
                
                foreach (unlockLetter item in list)
                {
                    tipsUnlockBUsinessActivitiesList.Add(item.unlock_value);
                }
                // No intro event: the chain of event 41 starts right away.
                TipsManage.checkTipsUnlockBUsinessActivitiesList();

                // 通知解锁新功能 商务活动
                TipsManage.showNotice(28);
                break;
            case unlockType.DirectorateEmail:
                TipsManage.showEvent(45, 0, TipsManage.triggerReadDirectorateEmail);
                break;
        }

        // Marks every letter of this type read, including any added while handling the switch
        // above.
        TipsManage.clearUnlockLetterList(type);
    }

    // 循环弹出
    public static void checkTipsUnlockMatchList()
    {
        if (tipsUnlockMatchList.Count > 0)
        {
            // Shows the head match with itself as callback, then removes it. If several league
            // matches are queued, the last one shown, e.g. 7 from [3, 7], is the one the apply
            // screen opens for once the queue empties.
            int matchId = tipsUnlockMatchList[0];

            TipsManage.showEvent(38, matchId, TipsManage.checkTipsUnlockMatchList);

            // 联赛在邀请弹完后弹出报名界面
            if(CompetitionManage.getMatchConfig(matchId)["match_type"].AsInt == 1)
            {
                readLeagueMatchId = matchId;
            }

            tipsUnlockMatchList.RemoveAt(0);
        }
        else
        {
            // readLeagueMatchId is not reset here, only when the next batch of match letters is
            // read.
            if (readLeagueMatchId > 0)
            {
                GameObject uiMatchApplyObject = UIController.singleton.showNode(UI_NODE.UI_LeagueMatchApply);
                uiMatchApplyObject.GetComponent<UI_LeagueMatchApply>().initWithData(readLeagueMatchId);
            }
        }
    }

    // 循环弹出
    public static void checkTipsUnlockSponorList()
    {
        if (tipsUnlockSponorList.Count > 0)
        {
            // Same pop-and-chain pattern: event 39 per sponsor, nothing extra when the queue
            // empties.
            int sponsorId = tipsUnlockSponorList[0];

            TipsManage.showEvent(39, sponsorId, TipsManage.checkTipsUnlockSponorList);

            tipsUnlockSponorList.RemoveAt(0);
        }
    }

    // 循环弹出商务活动解锁事件
    public static void checkTipsUnlockBUsinessActivitiesList() {
        if (tipsUnlockBUsinessActivitiesList.Count > 0) {
            int sponsorId = tipsUnlockBUsinessActivitiesList[0];

            // Event 41 per queued id, with this method as the callback, until the queue is empty.
            TipsManage.showEvent(41, sponsorId, TipsManage.checkTipsUnlockBUsinessActivitiesList);

            tipsUnlockBUsinessActivitiesList.RemoveAt(0);
        }
    }

    public static int getUnlockLetterCount()
    {
        // Counts unread letters (status 0).
        int acount = 0;

        foreach(unlockLetter item in unlockLetterList)
        {
            if(item.status == 0)
            {
                acount++;
            }
        }

        return acount;
    }
    /// <summary>
    /// Callback for event 45, run once the directorate email event closes.
    /// </summary>
    private static void triggerReadDirectorateEmail()
    {
        // 触发教练目标系统引导
        GuideManage.triggerEvent(GuideEvent.UnlockAimsSystem);
    }
}
