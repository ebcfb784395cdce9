/*
 * Row for a role offered for signing that shows salary and signing price with the currency suffix
 * and, on click, opens the role panel in buy mode. The panel's callback reaches refresh, which
 * asks the list owner to rebuild with argument 1, where the owned-role row passes 0.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class list_player_4 : UI_Base
{
    public RoleAttribute attribute;
    public Text nicknameText;
    public Image posImage;
    public Text levelText;
    public Image talentImage;
    public Text salaryText;
    public Text worthText;
    public Transform player_head;

    private Action<int> refreshList;

    public void initWithData(RoleAttribute _attribute, Action<int> _refreshList)
    {
        refreshList = _refreshList;
        attribute = _attribute;
        UIController.replaceHeadImage(attribute, transform, player_head);
        nicknameText.text = attribute.nickname;
        levelText.text = CommonManage.getLevelString(attribute.level);

        ResManage.setBattlePosImage(attribute.battlePosId, posImage);

        talentImage.sprite = ResManage.getLevelSprite(attribute.talentLevel);

        // The number is joined to the quantifier suffix, so a salary of 500 shows as 500 followed
        // by that suffix.
        salaryText.text = attribute.salary + CommonManage.quantifier;
        worthText.text = attribute.signingPrice + CommonManage.quantifier;
    }

    public void onClick()
    {
        GameObject go = uiController.showNode(UI_NODE.UI_Role);
        go.GetComponent<UI_Role>().initData(attribute);
        go.GetComponent<UI_Role>().setCanBeBuy(true);
        go.GetComponent<UI_Role>().setCallBack(refresh);
    }

    public void refresh(bool t)
    {
        if (t)
        {
            refreshList(1);
        }
    }
}
