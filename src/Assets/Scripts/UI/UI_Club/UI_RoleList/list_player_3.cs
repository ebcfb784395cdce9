/*
 * Row for an owned role that shows its work count and strength and, on click, opens the role panel
 * in sell mode. The panel calls back into refresh, which asks the list owner to rebuild with
 * argument 0 when the flag is true.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class list_player_3 : UI_Base
{
    public RoleAnimation role;
    public Text nicknameText;
    public Image posImage;
    public Text levelText;
    public Text currentWorkText;
    public Text strengthText;
    public Image talentImage;

    private Action<int> refreshList;

    public void initWithData(RoleAnimation _role, Action<int> _refreshList)
    {
        refreshList = _refreshList;
        role = _role;
        RoleAttribute attribute = role.roleInfo.attribute;

        UIController.replaceHeadImage(attribute, transform, transform.Find("player_head"));
        nicknameText.text = attribute.nickname;
        levelText.text = CommonManage.getLevelString(attribute.level);
        ResManage.setBattlePosImage(attribute.battlePosId, posImage);
        talentImage.sprite = ResManage.getLevelSprite(attribute.talentLevel);
        currentWorkText.text = role.currentWork.ToString();
        // Strength is shown as current over maximum, so 40 and 100 give "40/100".
        strengthText.text = attribute.strength + "/" + attribute.maxStrength;
    }

    public void onClick()
    {
        GameObject go = uiController.showNode(UI_NODE.UI_Role);
        go.GetComponent<UI_Role>().initData(role);
        go.GetComponent<UI_Role>().setCanBeSell(true);
        // refresh becomes the panel's callback, so refreshList must already be set by initWithData
        // when it fires.
        go.GetComponent<UI_Role>().setCallBack(refresh);
    }

    public void refresh(bool t)
    {
        if (t)
        {
            refreshList(0);
        }
    }
}
