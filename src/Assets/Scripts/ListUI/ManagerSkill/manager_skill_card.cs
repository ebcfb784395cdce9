/*
 * Shows the detail card for one manager skill and drives its activation. initData styles the card
 * from gift_type, where 1, 2 or 3 choose the outline color, animation and sprites. It then fills
 * the texts and embedded icon and poses the animation as activated or not. Activation goes through
 * a confirmation tip, then ManagerSkillManage.activateSkill, and on success refreshes the card,
 * the point count and the route. changeCard animates a clone holding the old content out while the
 * real card, already showing the new skill, animates in.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class manager_skill_card : MonoBehaviour {

	public Text titleText;
	public Text descText;

	public Text consumePointText;
	public Sprite[] bgSpriteList;
	public Image iconFrameImage;
	public Sprite[] iconFrameSpriteList;

	public manager_skill_icon icon;

	public Button activateButton;

	public UI_ManagerSkill ui_managerSkill;

	public Animator cardAnimator;

	public Sprite[] activationSpriteList;
	public Image activationButtonImage;

	public Text activationText;

	private Json_manager_gift json;

	/// <summary>
	/// Activation animation name; initData replaces it per type, and a type outside 1 to 3 keeps
	/// whatever value was set before.
	/// </summary>
	string jihuoAnimatorName = "Manager_skill_1";
	public void initData(int id,bool isShowStatus = true)
	{

		json = ManagerSkillManage.getManagerSkill (id);
		int type = json.gift_type;
		switch (type) {
		case 1:{
			titleText.GetComponent<CircleOutline>().effectColor = new Color32(15,104,208,255);
			activationText.GetComponent<CircleOutline>().effectColor = new Color32(15,104,208,255);
			jihuoAnimatorName = "Manager_skill_1";
		}break;
		case 2:{
			titleText.GetComponent<CircleOutline>().effectColor = new Color32(206,98,21,255);
			activationText.GetComponent<CircleOutline>().effectColor = new Color32(206,98,21,255);
			jihuoAnimatorName = "Manager_skill_1_Cheng";
		}break;
		case 3:{
			titleText.GetComponent<CircleOutline>().effectColor = new Color32(206,21,171,255);
			activationText.GetComponent<CircleOutline>().effectColor = new Color32(206,21,171,255);
			jihuoAnimatorName = "Manager_skill_1_Zi";
		}break;

		}


		titleText.text =CommonManage.getLanguageByID( json.L_manager_gift_name);
		descText.text = CommonManage.getLanguageByID( json.L_manager_gift_effect);
		consumePointText.text = "x" + json.activation_cost;

		// All three sprite arrays are indexed by gift_type - 1, so each needs an entry for every
		// type in use.
		GetComponent<Image> ().sprite = bgSpriteList [type - 1];
		iconFrameImage.sprite = iconFrameSpriteList [type - 1];
		activationButtonImage.sprite = activationSpriteList [type - 1];

		iconFrameImage.SetNativeSize ();
		icon.initData (id);
		icon.updateStatus (false);


		if (ManagerSkillManage.isActivateSkill (id)) {
			activateButton.gameObject.SetActive(false);
			if(isShowStatus)
			{
				// Normalized time 1 jumps straight to the finished activation pose.
				cardAnimator.Play ( jihuoAnimatorName,0,1);
			}
		} else {
			activateButton.gameObject.SetActive(true);
			if(isShowStatus)
			{
				cardAnimator.Play ( jihuoAnimatorName,0,0);
				// Speed 0 freezes the animation on its first frame until submitActivate or
				// changeCard sets the speed back to 1.
				cardAnimator.speed = 0;
			}
		}
	}


	// 点击激活按钮
	public void onClickActivate()
	{
		TipsManage.showConfirmTips(43,submitActivate,json.activation_cost.ToString());
	}

	void submitActivate(bool t)
	{
		bool isSuc = ManagerSkillManage.activateSkill (json.gift_id);
		
		if (isSuc) {
			AudioCenter.playSound("perfect1");
			// 激活后的处理
			initData (json.gift_id,false);
			// initData ran with isShowStatus false and left the animator alone, so these two lines
			// alone start the activation animation from its beginning.
			cardAnimator.speed =1;

			cardAnimator.Play(jihuoAnimatorName,0,0);

			ui_managerSkill.updatePointInfo();
			// Passing true makes the route's icons play their unlock and activation transitions
			// from the start rather than jumping to the end.
			ui_managerSkill.updateRoute(true);
		}
	}

	public void changeCard(int id)
	{
		cardAnimator.speed = 1;

		// The clone keeps the old skill's content and plays the out animation, while the following
		// initData rewrites the original card.
		GameObject tmpGo = ((GameObject)GameObject.Instantiate (cardAnimator.gameObject));
		tmpGo.transform.SetParent(cardAnimator.transform.parent,false);

		initData(id);

		// After 0.02 s of unscaled time both animations start, and the clone is destroyed 0.8 s
		// after that.
		StartCoroutine (CommonManage.DelayToInvokeDoUnscaleTime (()=>{

			cardAnimator.speed = 1;
			cardAnimator.Play ("Manager_skill_cardIn",0,0);
			tmpGo.GetComponent<Animator> ().Play ("Manager_skill_cardOut",0,0);
			StartCoroutine (CommonManage.DelayToInvokeDoUnscaleTime (()=>{
				Destroy(tmpGo);
			},0.8f));
		},0.02f));
	}
}
