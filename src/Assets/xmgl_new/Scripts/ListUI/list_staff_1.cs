/*
 * A row for a staff member that fills name, ability, type name and talent sprite from the
 * RoleAnimation's attribute. A click opens the UI_Staff panel with selling allowed. When that
 * panel's callback reports true, the refresh action handed in by the owning list is called with 2.
 */
using UnityEngine;
using UnityEngine.UI;

public class list_staff_1 : UI_Base
{
	public RoleAnimation role;
	public Text nicknameText;
	public Text staffTypeText;
	public Image talentImage;

	public Text ablityDescText;

	System.Action<int> refreshList;
	public void initWithData (RoleAnimation _role,System.Action<int> _refreshList)
	{
		refreshList = _refreshList;
		role = _role;

		RoleAttribute attribute = role.roleInfo.attribute;

		// The head image under the child "player_head" is replaced with one built for this
		// attribute.
		UIController.replaceHeadImage(attribute, transform, transform.Find("player_head"));

		nicknameText.text = attribute.staffName;
		ablityDescText.text = attribute.ablityDesc;
		StaffTypeConfig staffTypeConfig = CommonManage.getStaffTypeConfig (attribute.staffType);
		staffTypeText.text = CommonManage.getLanguageByID(staffTypeConfig.typeNameId);
		talentImage.sprite = ResManage.getLevel5Sprite(attribute.talentLevel);

	}

	public void onClick()
	{
		GameObject go = uiController.showNode(UI_NODE.UI_Staff);
		go.GetComponent<UI_Staff> ().initData (role);
		go.GetComponent<UI_Staff> ().setCanBeSell (true);
		go.GetComponent<UI_Staff> ().setCallBack(refresh);
	}
	public void refresh(bool t)
	{
		if (t) {
			refreshList(2);
		}
	}
}
