/*
 * Lets the user choose one player from the pre-sale activity list and claims that choice when the
 * submit button is pressed. initData fills the playerList slots in order from ActivityManage,
 * wires each slot's click to onChangePlayer and selects the second entry by default.
 * onChangePlayer keeps selectPlayerId, the highlight position and the description in step. onClose
 * sends the chosen id to ActivityManage, refreshes the top bar, checks the morning event and
 * destroys the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 预售选择
/// </summary>
public class UI_YuShou : UI_Base
{
    public list_player[] playerList;
    public Button submitButton;
    public Text descText;
    public Animator selectAnimator;
    int selectPlayerId = 0;//当前选择的球员id
    public override void Start()
    {
        base.Start();
        showGrayFloor(0f);
        // Submit is bound to onClose, so closing the panel is also what claims the reward.
        EventTriggerListener.Get(submitButton.gameObject).onClick = onClose;
        initData();
    }
    /// <summary>
    /// 初始化数据
    /// </summary>
    void initData()
    {
        List<int> playerIdList = ActivityManage.getYuGouPlayerList();
        // Slot i shows the i-th id, so playerList needs at least as many slots as there are ids.
        for (int i = 0; i < playerIdList.Count; i++)
        {
            int playerid = playerIdList[i];
            RoleAttribute roleAttr =  ClubController.singleton.getRoleAttributeByRoleId(playerid,RoleType.player);
            playerList[i].initWithRoleAttribte(roleAttr);
            playerList[i].transform.Find("man_ui").GetComponent<RoleUIAnimation>().initRoleInfo(roleAttr);
            EventTriggerListener.Get(playerList[i].gameObject).onClick = onChangePlayer;
            //默认选择第二个
            if(i==1)
            {
                // With fewer than two ids no default is chosen, and selectPlayerId stays 0 until a
                // slot is clicked.
                selectPlayerId = playerid;
                onChangePlayer(playerList[i].gameObject, null);
            }   
        }   
    }
    /// <summary>
    /// 关闭
    /// </summary>
    void onClose(GameObject go, UnityEngine.EventSystems.PointerEventData eventData)
    {
        ActivityManage.receiveActivityReward(activityType.yugou, selectPlayerId);
        UIController.singleton.uitop.updateAttributeShow();
        clubController.checkMorningEvent();
        DestroyUI();
    }
    /// <summary>
    /// 切换球员
    /// </summary>
    void onChangePlayer(GameObject go, UnityEngine.EventSystems.PointerEventData eventData)
    {
        // The id is read from the clicked slot's attribute, which initData set.
        selectPlayerId = go.GetComponent<list_player>().attribute.roleid;
        selectAnimator.transform.localPosition = new Vector3(go.transform.localPosition.x, selectAnimator.transform.localPosition.y, 0);
        // Normalized time 0 restarts the animation from the beginning on every click, even on the
        // same slot.
        selectAnimator.Play("YuShouSelece",0,0);
        descText.GetComponent<Animator>().Play("YuShouSeleceText",0,0);
        descText.text = ActivityManage.getYuGouPlayerDesc(selectPlayerId);
    }
}
