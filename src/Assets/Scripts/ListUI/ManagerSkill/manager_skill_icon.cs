/*
 * Shows one manager-skill icon in one of three states. Activated shows the light image. Unlocked,
 * because the prerequisite is 0 or already activated, shows the dark image. Locked hides both
 * images. updateStatus reads the state from ManagerSkillManage; with isChange true it plays the
 * transition animation from its start, otherwise it jumps to the end pose. Route icons play each
 * transition once per instance, while card icons (isCardIcon) only swap images.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class manager_skill_icon : MonoBehaviour {

	public Image imageLight;
	public Image imageDardk;
	public Animator iconAnimator;

	public Image selectedImage;


	public bool isCardIcon;

	public int id;
	private Json_manager_gift json;


	// 一个icon做一次
	public bool isPlayJihuo = false;
	/// <summary>
	/// Both flags are set only by updateStatus, and only on route icons, never on card icons.
	/// </summary>
	public bool isPlayJiesuo = false;

	public void initData(int id)
	{
		this.id = id;
		json = ManagerSkillManage.getManagerSkill (id);
		// Sprites load from Resources by id, e.g. id 14 loads "UI/managerSkill/Skill14_1" and
		// "UI/managerSkill/Skill14_2".
		imageLight.sprite = Resources.Load<Sprite> ("UI/managerSkill/Skill" + id + "_1");
		imageDardk.sprite = Resources.Load<Sprite> ("UI/managerSkill/Skill" + id + "_2");
		if (!isCardIcon) {
			switch (json.gift_type) {
			case 1:{
				selectedImage.sprite = Resources.Load<Sprite> ("UI/Panel59_32_1");;
			}break;
			case 2:{
				selectedImage.sprite = Resources.Load<Sprite> ("UI/Panel59_12_1");;
			}break;
			case 3:{
				selectedImage.sprite = Resources.Load<Sprite> ("UI/Panel59_22_1");;
			}break;
			}
		}
		imageLight.SetNativeSize ();
		imageDardk.SetNativeSize ();

		imageDardk.gameObject.SetActive (false);

	}

	public void updateStatus(bool isChange = false)
	{
		if (ManagerSkillManage.isActivateSkill (json.gift_id)) {

			if(!isCardIcon && !isPlayJihuo)
			{
				imageLight.gameObject.SetActive (true);
				imageDardk.gameObject.SetActive (false);
				if(isChange)
				{
					iconAnimator.Play("Manager_skill_3",0,0);
				}else
				{
					iconAnimator.Play("Manager_skill_3",0,1);
				}
				isPlayJihuo = true;
			}else
			{
				imageLight.gameObject.SetActive (true);
				imageDardk.gameObject.SetActive (false);
			}

			// A sibling named "line" plus the gift id, if present, is shown as the activated
			// skill's connector.
			Transform tmpTransform = transform.parent.Find("line" + json.gift_id);
			if(tmpTransform )
			{
				tmpTransform.gameObject.SetActive(true);
			}
		} else if (json.pre_gift_id == 0 || (ManagerSkillManage.isActivateSkill (json.pre_gift_id))) {

			// Once the flag is set, later calls in the unlocked state leave both images as they
			// are.
			if(!isPlayJiesuo)
			{
				if(!isCardIcon)
				{
					imageLight.gameObject.SetActive (false);
					imageDardk.gameObject.SetActive (true);
					if(isChange)
					{
						iconAnimator.Play("Manager_skill_2",0,0);
					}else
					{
						iconAnimator.Play("Manager_skill_2",0,1);
					}
					isPlayJiesuo = true;
				}else
				{
					imageLight.gameObject.SetActive (false);
					imageDardk.gameObject.SetActive (true);
				}

			}

		} else {
			imageLight.gameObject.SetActive (false);
			imageDardk.gameObject.SetActive (false);
		}
		// Root skills play the unlock animation once per gift id for the session, tracked in
		// ClubController.singleton.onceManagerSkillTipList; this runs after the state branches, so
		// it replaces whatever animation they started.
		if (json.pre_gift_id == 0) {
			if(!ClubController.singleton.onceManagerSkillTipList.Contains(json.gift_id) && iconAnimator)
			{
				iconAnimator.Play("Manager_skill_2",0,0);
				ClubController.singleton.onceManagerSkillTipList.Add(json.gift_id);
			}

		}
	}

	public void onClick()
	{

	}

	public void showSelectedStatus(bool isSelected,bool isShowAnimation = true)
	{
		if (isSelected) {
			string animationName = "Manager_skill_select";
			// Skills that are not activated use the generic selection animation; activated ones
			// use one per gift_type 1 to 3.
			if(ManagerSkillManage.isActivateSkill(id))
			{
				switch (json.gift_type) {
				case 1:{
					animationName = "Manager_skill_select1";
				}break;
				case 2:{
					animationName = "Manager_skill_select2";
				}break;
				case 3:{
					animationName = "Manager_skill_select3";
				}break;
				}
			}
			selectedImage.gameObject.SetActive(true);
			iconAnimator.Play(animationName,0,0);

		} else {
			selectedImage.gameObject.SetActive(false);
		}
	}
}
