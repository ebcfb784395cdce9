/*
 * A row for a staff candidate. Besides name, ability, type and talent, it shows the salary and
 * takes its background sprite and frame color from staffType. A click opens UI_Staff with buying
 * allowed and no result callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class list_staff_2 : UI_Base
{
	public RoleAttribute attribute;

	public Text nicknameText;
	public Text staffTypeText;
	public Image talentImage;
	public Text ablityDescText;

	public Text saralyText;

	public Image bgImage;
	public Image frameImage;

	public void initWithData (RoleAttribute _attribute)
	{

		attribute = _attribute;
		
		UIController.replaceHeadImage(attribute, transform, transform.Find("player_head"));
		
		nicknameText.text = attribute.staffName;
		ablityDescText.text = attribute.ablityDesc;
		StaffTypeConfig staffTypeConfig = CommonManage.getStaffTypeConfig (attribute.staffType);
		staffTypeText.text = CommonManage.getLanguageByID(staffTypeConfig.typeNameId);
		talentImage.sprite = ResManage.getLevel5Sprite(attribute.talentLevel);

		saralyText.text = attribute.salary + CommonManage.quantifierWeek;

		bgImage.sprite= ResManage.getStaffBgSprite(attribute.staffType);
		// Frame color comes from ResManage.staffColorDic, so every staffType shown needs an entry
		// there.
		frameImage.color = ResManage.staffColorDic[attribute.staffType];

	}
	
	public void onClick()
	{
		GameObject go = uiController.showNode(UI_NODE.UI_Staff);
		go.GetComponent<UI_Staff> ().initData (attribute);
		go.GetComponent<UI_Staff> ().setCanBeBuy(true);
	}
}
