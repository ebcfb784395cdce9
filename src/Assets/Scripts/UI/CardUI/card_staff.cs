/*
 * Shows a staff member's card with name, type, ability, weekly salary and talent-level art, and
 * opens the staff panel with buying enabled when clicked. setCanClick turns clicks off, and a true
 * result reported through refresh invokes the list callback with 3.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class card_staff : UI_Base
{
    public RoleAttribute attribute;
    public Text nicknameText;
    public Text staffTypeText;
    public Text ablityDescText;
    public Text saralyText;
    public Image bgImage;

    private Action<int> refreshList;

    private bool canClick = true;

    public void initWithData(RoleAttribute _attribute,Action<int> _refreshList = null, bool isShowAnimation = false)
    {
        if (!isShowAnimation)
        {
            Destroy(GetComponent<Animator>());
        }
        refreshList = _refreshList;
        attribute = _attribute;
        // The head image is placed by UIController.replaceCardHeadImage under the player_head
        // child.
        UIController.replaceCardHeadImage(attribute, transform, transform.Find("player_head"));
        nicknameText.text = attribute.staffName;
        ablityDescText.text = attribute.ablityDesc;
        StaffTypeConfig staffTypeConfig = CommonManage.getStaffTypeConfig(attribute.staffType);
        staffTypeText.text = CommonManage.getLanguageByID(staffTypeConfig.typeNameId, string.Empty);
        saralyText.text = attribute.salary.ToString() + CommonManage.quantifierWeek;
        // Both the background and the name outline follow talentLevel.
        bgImage.sprite = ResManage.staffBGSpriteDic[attribute.talentLevel];

        //设置名字颜色
        nicknameText.GetComponent<CircleOutline>().effectColor = ResManage.getLevelOuterColor(attribute.talentLevel);
    }

    public void onClick()
    {
        if (!canClick) return;
        GameObject staffObj = uiController.showNode(UI_NODE.UI_Staff);
        staffObj.GetComponent<UI_Staff>().initData(attribute);
        staffObj.GetComponent<UI_Staff>().setCanBeBuy(true);
        staffObj.GetComponent<UI_Staff>().setCallBack(refresh);
    }

    public void refresh(bool t)
    {
        // A false result leaves the list alone, and a true one needs refreshList from
        // initWithData.
        if (t)
        {
            refreshList(3);
        }
    }

    public void setCanClick(bool can)
    {
        canClick = can;
    }
}
