/*
 * Builds the daily office screen. For each staff member in clubController.roleList, it places a
 * desk prefab for the staff type and room level at the staff's office slot. It seats an animated
 * figure when the staff member is free, on sponsor work or on tactical research, and adds a
 * work-button widget at the matching button slot. unShowOtherButton keeps only the clicked
 * widget's options open, and each show method opens another UI node and then destroys this one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_Day : UI_Base
{
	public Button closeButton;

	public Button businessActivitiesButton;

	public Button specialTrainingButton;

	public Button sponsorButton;

	public Button tacticalResearchButton;

	public Button lifeGuidanceButton;

	public Button teamContactButton;

	public team_logo teamLogo;

	public List<Text> countList;
	private Dictionary<RoleStaffType,staff_type_count> staff_list;
    public Transform[] buttonTransformList;

    public Image[] officeBGList;

	public Transform[] staffTransformList;

	public GameObject staffWorkButtonWidget;

	/// <summary>
	/// Collects every work-button widget created in Start so that unShowOtherButton can reach all
	/// of them.
	/// </summary>
	public List<dayWorkButton> workButtonList;
    public UI_Day()
    {

    }

	public override void Start()
	{
		base.Start();

        showGrayFloor();

        // The close button is wired through EventTriggerListener to the inherited onClose.
        EventTriggerListener.Get(closeButton.gameObject).onClick = onClose;

		teamLogo.initWithTeamId(0);

        foreach(RoleAnimation role in clubController.roleList)
        {
            RoleAttribute attribute = role.roleInfo.attribute;

            if(attribute.type == RoleType.staff)
            {
                // The room that belongs to the staff type gives the level used to pick the desk
                // art.
                int roomLevel = RoomManage.getRoomLevel(RoomManage.getRoomIdByStaffType(attribute.staffType));

                GameObject deskUI = ResManage.getStaffDeskUI(attribute.staffType, roomLevel);

                var deskPrefab = Instantiate(deskUI);
                // officePosId indexes both staffTransformList and buttonTransformList, so both
                // arrays need an entry for every office position in use.
                deskPrefab.transform.SetParent(staffTransformList[attribute.officePosId].transform, false);

                deskPrefab.transform.localScale = Vector3.one;

                // Staff on any other work get an empty desk with no figure.
                if(role.currentWork == workType.Free || role.currentWork == workType.Sponsor || role.currentWork == workType.TacticalResearch)
                {
                    
                    Transform staffTransform = staffTransformList[attribute.officePosId];
                    // The man figure is the default; only RoleGender.woman switches to the woman
                    // prefab.
                    string gender = "Prefabs/man_ui";
                    if (attribute.gender == RoleGender.woman)
                    {
                        gender = "Prefabs/woman_ui";
                    }
                    GameObject roleUI = Instantiate((GameObject)Resources.Load(gender));
                    // The figure sits on the desk's "point" child at its origin, at half scale.
                    roleUI.transform.SetParent(deskPrefab.transform.Find("point"), false);
                    roleUI.transform.localPosition = Vector3.zero;
                    roleUI.transform.localScale = Vector3.one*0.5f;

                    roleUI.GetComponent<RoleUIAnimation>().initRoleInfo(attribute);
                    if (role.currentWork == workType.Free)
                    {
                        roleUI.GetComponent<RoleUIAnimation>().changeAnimation(ActionType.sit_work, true, 0);
                    }

                    else if (role.currentWork == workType.Sponsor)
                    {
                        roleUI.GetComponent<RoleUIAnimation>().changeAnimation(ActionType.sit_phone, true, 0);
                    }

                    else if (role.currentWork == workType.TacticalResearch)
                    {
                        roleUI.GetComponent<RoleUIAnimation>().changeAnimation(ActionType.sit_research, true, 0);
                    }
                }


				Transform buttonTransform = buttonTransformList[attribute.officePosId];

				GameObject buttonConter=Instantiate (staffWorkButtonWidget);

				// The local position is copied before SetParent with worldPositionStays false, so
				// the widget keeps the slot's local position under the slot's parent.
				buttonConter.transform.localPosition = buttonTransform.localPosition;

				buttonConter.transform.SetParent (buttonTransform.parent,false);

				dayWorkButton workButton=buttonConter.GetComponent<dayWorkButton> ();

				workButton.initWithData (role,this);

				workButtonList.Add (workButton);
            }


           
        }

        int roomLevel2 = RoomManage.getRoomLevel(2);
        // officeBGList is indexed by room 2's level, e.g. level 2 enables element 2, so the array
        // needs an entry for every level that room can reach.
        officeBGList[roomLevel2].gameObject.SetActive(true);

	}

	/// <summary>
	/// Every widget other than the clicked one, compared by reference, hides its buttons.
	/// </summary>
	public void unShowOtherButton(dayWorkButton clickButton){
		foreach (dayWorkButton button in workButtonList) {
			if (button != clickButton) {
				button.unShowButton ();
			}
		}
	}

    public void showBusinessActivities()
    {

        // The next node is shown before this screen is destroyed.
        uiController.showNode(UI_NODE.UI_BusinessActivities);

        DestroyUI();
    }

    public void showSponsor()
    {
        uiController.showNode(UI_NODE.UI_Sponsor);

        DestroyUI();
    }

    public void showSpecialTraining()
    {
        uiController.showNode(UI_NODE.UI_SpecialTraining);

        DestroyUI();
    }

    public void showTacticalResearch()
    {
        uiController.showNode(UI_NODE.UI_TacticalResearch);

        DestroyUI();
    }

    public void showLifeGuidance()
    {
        uiController.showNode(UI_NODE.UI_LifeGuidance);

        DestroyUI();
    }

	public void showTeamContact() {
		uiController.showNode(UI_NODE.UI_TeamContact);

		DestroyUI();
	}

    public void showUpgradeTalent()
    {
        uiController.showNode(UI_NODE.UI_UpgradeTalent);

        DestroyUI();
    }

}

/// <summary>
/// Pair of counters for free and total staff of one type.
/// </summary>
internal class staff_type_count{
	public int freeCount;
	public int allCount;
    public staff_type_count()
    {

    }
}
