/*
 * A selectable staff entry inside a UI_Staff panel. select and unSelect swap the background sprite
 * and the name's outline color. A click loads this entry's attribute into the panel unless the
 * panel already shows it. initWithData also attaches a NewRecruitStaff red point, keyed by role
 * id, at local offset (105, 31, 0).
 */
using UnityEngine;
using UnityEngine.UI;

public class list_staff_3 : UI_Base
{

	public Text nicknameText;
	public Image talentImage;
	public Transform player_head;

	public Image bgImage;
	public Sprite selectSprite;
	public Sprite unSelectSprite;

	public Text occupationText;
	private UI_Staff ui_Staff;
	public RoleAttribute attribute;

	/// <summary>
	/// Outline colors: orange for the selected entry and blue for the others.
	/// </summary>
	Color32 selectColor = new Color32(200,127,0,255);
	Color32 unSelectColor = new Color32(7,145,210,255);

	System.Action<int> refreshList;
	public void initWithData (RoleAttribute _attribute,UI_Staff _ui_Staff)
	{
		attribute = _attribute;
		ui_Staff = _ui_Staff;

		player_head.GetComponent<player_head> ().initWithData (attribute);

		nicknameText.text = attribute.staffName;
		talentImage.sprite = ResManage.getLevel5Sprite(attribute.talentLevel);

		StaffTypeConfig staffTypeConfig = CommonManage.getStaffTypeConfig (attribute.staffType);
		occupationText.text = CommonManage.getLanguageByID (staffTypeConfig.typeNameId);

		RedPointManage.checkGORedPoint(transform,redPointType.NewRecruitStaff,new Vector3(105,31,0),attribute.roleid);
	}

	public void select()
	{
		bgImage.sprite = selectSprite;
		nicknameText.GetComponent<CircleOutline>().effectColor = selectColor;
	}
	public void unSelect()
	{
		bgImage.sprite = unSelectSprite;
		nicknameText.GetComponent<CircleOutline>().effectColor = unSelectColor;
	}

	public void onClick()
	{
		// The check avoids reloading the panel when this entry is already the one displayed.
		if(attribute != ui_Staff.attribute)
		{
			ui_Staff.initData(attribute);
		}
	}

	public void refresh(bool t)
	{
		if (t) {
			refreshList(0);
		}
	}
}
