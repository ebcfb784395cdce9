/*
 * Manager-skill screen where each skill type has a title, a route and a remembered selection. The
 * static lastSelectId and lastSelectType outlive the panel, so reopening it restores the last type
 * and each type's selection. Start seeds ids 1, 14 and 27 only while the list is empty.
 * onClickSkillType shows that type's title and route and loads its selected skill into the card.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using LitJson;
public class UI_ManagerSkill : UI_Base
{
	public static List<int> lastSelectId = new List<int> ();
	public static int lastSelectType = 1;

	public GameObject[] skillTypeTitlList;
	public managerSkillRoute[] skillRoutelList;

	public manager_skill_card card;
	public Text leftManagerSkillPoint;
	public override void Start ()
	{
		if (lastSelectId.Count == 0) {
			lastSelectId.Add(1);
			lastSelectId.Add(14);
			lastSelectId.Add(27);
		}
		base.Start ();
		showGrayFloor (0);
		initData ();
		RedPointManage.clearRedPoint(redPointType.NewManagerSkill);
	}

	void initData()
	{
		updatePointInfo ();
		onClickSkillType (lastSelectType);
	}
	public void onClickSkillType(int type)
	{
		lastSelectType = type;
		foreach (GameObject go in skillTypeTitlList) {
			go.gameObject.SetActive(false);
		}
		// type is used as type - 1 into the titles, routes and lastSelectId, so it must fall
		// within all three.
		skillTypeTitlList [type - 1].SetActive (true);

		updateRoute ();

		card.initData (lastSelectId [type - 1]);
	}

	public void updatePointInfo()
	{
		leftManagerSkillPoint.text = ManagerSkillManage.getLeftManagerSkillPoint().ToString ();
	}
	public void updateRoute(bool isChange = false)
	{
		// Every route is hidden first, so only the current type's route stays active, and only its
		// icons are re-evaluated.
		foreach (managerSkillRoute route in skillRoutelList) {
			route.gameObject.SetActive(false);
		}

		skillRoutelList [lastSelectType - 1].gameObject.SetActive (true);
		skillRoutelList [lastSelectType - 1].updateAllIconStatus (isChange);
	}
}
