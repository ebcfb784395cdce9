/*
 * Builds one route of manager-skill icons. Each placeholder Transform in iconList is swapped for
 * an instantiated icon widget, and the placeholder's name gives the icon's id. The id stored in
 * UI_ManagerSkill.lastSelectId for the current type is then highlighted without animation. A click
 * plays a sound, stores the icon as its type's last selection, swaps ui_managerSkill's card and
 * moves the highlight. A click on the icon that is already selected stops after the sound.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;

public class managerSkillRoute : MonoBehaviour {

	public int skillType;
	public UI_ManagerSkill ui_managerSkill;
	public List<Transform> iconList;

	public GameObject manager_skill_icon_widget;

	private bool isSelected = false;
	private GameObject previousIcon;

	private List<manager_skill_icon> skillIconList = new List<manager_skill_icon>();
	void Start()
	{
		initIconList ();
	}

	void initIconList()
	{
		foreach (Transform icon in iconList) {

			// Placeholder names must be integers, because int.Parse throws on any other text.
			int id = int.Parse(icon.name);
			manager_skill_icon m = ((GameObject)Instantiate(manager_skill_icon_widget)).GetComponent<manager_skill_icon>();
			m.name = id.ToString();
			// Parenting with worldPositionStays false keeps localPosition relative to this route,
			// so copying the placeholder's localPosition puts the icon exactly where the
			// placeholder sat.
			m.transform.SetParent(this.transform,false);
			m.transform.localPosition = icon.localPosition;
			m.initData(id);
			m.updateStatus();
			skillIconList.Add(m);


			EventTriggerListener.Get(m.gameObject).onClick = onClickIcon;
			Destroy(icon.gameObject);
		}
		// The index comes from the static lastSelectType, not from skillType, so lastSelectId must
		// hold at least lastSelectType entries before any route starts.
		selectOneIcon (UI_ManagerSkill.lastSelectId [UI_ManagerSkill.lastSelectType-1],false);
	}

	void onClickIcon(GameObject go ,UnityEngine.EventSystems.PointerEventData eventData)
	{
		int iconID = int.Parse(go.name);

		Json_manager_gift json = ManagerSkillManage.getManagerSkill (iconID);

		AudioCenter.playSound ("tap1");
		// The index is the clicked skill's own gift_type minus 1, so each type keeps its own
		// remembered selection.
		if (iconID == UI_ManagerSkill.lastSelectId [json.gift_type -1])
			return;

		UI_ManagerSkill.lastSelectId [json.gift_type -1] = iconID;
		ui_managerSkill.card.changeCard (iconID);

		// 点击图标后变成选中框效果
		selectOneIcon (go);

	}

	public void updateAllIconStatus(bool isChange = false)
	{
		foreach (manager_skill_icon icon in skillIconList) {
			icon.updateStatus(isChange);
		}
	}

	public void selectOneIcon(GameObject go ,bool isShowAnimation = true)
	{
		foreach (manager_skill_icon icon in skillIconList) {
			icon.showSelectedStatus(false,isShowAnimation);
		}
		go.GetComponent<manager_skill_icon>().showSelectedStatus(true,isShowAnimation);
	}

	public void selectOneIcon(int id , bool isShowAnimation = true)
	{
		foreach (manager_skill_icon icon in skillIconList) {
			icon.showSelectedStatus(false,isShowAnimation);
			// Every icon is cleared before the match is set, so an id with no icon on this route
			// leaves nothing highlighted.
			if(icon.id == id)
			{
				icon.showSelectedStatus(true,isShowAnimation);
			}
		}
	}
}
