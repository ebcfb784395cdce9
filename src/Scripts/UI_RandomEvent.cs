/*
 * Shows a two-step random event dialogue for one role: a question with two choices, then the
 * chosen answer and its reward. initData must run first to load the event node and fill the texts
 * and portraits. showAnswer then swaps to the answer view and applies the reward parsed from the
 * node. A tap anywhere on the panel closes it, but only after showAnswer has enabled closing one
 * unscaled second later.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using LitJson;
using System;


public class UI_RandomEvent : UI_Base {

	public Text nickname1Text;
	public Text nickname2Text;
	public Text questionText;
	public Text choice1Text;
	public Text choice2Text;
	public Text answerText;

	public Animator questionAnimator;
	public Animator answerAnimator;
	public Sprite badAnswerSprite;
	public Image rewardImage;
	public Text rewardCountText;
	public Text rewardNameText;

	/// <summary>
	/// Set by initData and needed by showAnswer, so initData must run first.
	/// </summary>
	JSONNode node;
	RoleAttribute roleAttribute;
	/// <summary>
	/// Becomes true one unscaled second after showAnswer, so the answer cannot be tapped away at
	/// once.
	/// </summary>
	bool canClose;

	public override void Start () {
		base.Start ();
		showGrayFloor (0);

		// 按钮绑定
		EventTriggerListener.Get (gameObject).onClick = onClick;


		questionAnimator.Play ("EventDialogue1_1", 0 , 0);
	}

	// 初始化玩家数据
	public void initData(RoleAnimation role, int random_event_id){
		node = RandomEventManage.getJsonNode (random_event_id);
		roleAttribute = role.roleInfo.attribute;
		nickname1Text.text = roleAttribute.nickname;
		nickname2Text.text = roleAttribute.nickname;
		// %s1 in the question text becomes the role's nickname.
		questionText.text = CommonManage.getLanguageByID ((string)node ["L_random_event"]).ToString ().Replace ("%s1", roleAttribute.nickname);
		choice1Text.text = CommonManage.getLanguageByID ((string)node ["L_option_A"]).ToString ();
		choice2Text.text = CommonManage.getLanguageByID ((string)node ["L_option_B"]).ToString ();

		// 生成立绘
		GameObject chat1 = createRole (roleAttribute);
		chat1.transform.localScale = new Vector3 (1.1f, 1.1f, 1.1f);
		chat1.transform.localPosition = new Vector3 (0, -154, 0);
		chat1.transform.SetParent(questionAnimator.transform.Find("Image/NpcImage"), false);

		GameObject chat2 = createRole (roleAttribute);
		chat2.transform.localScale = new Vector3 (1.1f, 1.1f, 1.1f);
		chat2.transform.localPosition = new Vector3 (0, -154, 0);
		chat2.transform.SetParent(answerAnimator.transform.Find("Image/NpcImage"), false);
	}

	public void onClick(GameObject go, PointerEventData eventData){
		if (canClose) {
			AudioCenter.playSound ("tap");
			uiController.uitop.updateAttributeShow ();
			DestroyUI ();
		}
	}

	public void showAnswer(int id){
		questionAnimator.gameObject.SetActive (false);
		answerAnimator.gameObject.SetActive (true);
		answerAnimator.Play ("EventDialogue1_2", 0 , 0);

		// id 2 selects option B's result text. Any other id uses option A's text but still reads
		// the effect for its own id.
		string str = (string)node ["L_result_A"];
		if (id == 2) {
			str = (string)node ["L_result_B"];
		}
		answerText.text = CommonManage.getLanguageByID (str);

		// The effect key is built from the id; for example, id 1 reads option1_result_effect.
		string rewardString = node ["option"+id+"_result_effect"].ToString ();
		getRandomEventReward (rewardString);
		// A '!' anywhere in the effect marks a loss: the answer banner, label and count outline
		// change, and a different sound plays.
		if (rewardString.Contains ("!")) {
			answerAnimator.transform.Find ("Image1").GetComponent<Image> ().sprite = badAnswerSprite;
			answerAnimator.transform.Find ("Image1/Text").GetComponent<Text> ().text = CommonManage.getLanguageByID ("UI_words_237");
			rewardCountText.GetComponent<CircleOutline> ().effectColor = new Color32(0, 0, 0, 255);

			AudioCenter.playSound ("tips1");
		} else {
			AudioCenter.playSound ("tips2");
		}

		StartCoroutine (CommonManage.DelayToInvokeDoUnscaleTime (() => {
			canClose = true;
		}, 1));
	}

	public void getRandomEventReward(string rewardString){
		// Effects are type, subtype and amount joined by '-', with '!' before the amount for a
		// deduction. For example, "2-3-!5" subtracts 5 from attTrainList[2].
		string[] str2 = rewardString.Split ('-');
		string rewardName = string.Empty;
		int rewardType = int.Parse(str2[0]);
		int subType = int.Parse(str2[1]);
		int value = 0;
		// !代表扣除
		if (str2 [2].Contains ("!")) {
			value = -int.Parse (str2 [2].Replace ("!", string.Empty));
			rewardCountText.text = value.ToString ();
			rewardNameText.color = new Color32(127, 0, 146, 255);
		} else {
			value = int.Parse (str2 [2]);
			rewardCountText.text = "+" + value;
			rewardNameText.color = new Color32(233, 114, 35, 255);
		}

		// Type 1 changes club abilities, type 2 a training attribute, and type 3 vitality, spirit
		// or popularity. Subtypes are 1-based and index the icon arrays as subType - 1.
		if (rewardType == 1) {
			switch (subType) {
			case 1:
				rewardName = CommonManage.getLanguageByID ("UI_words_239");
				clubController.addOrganizationAbility (value);
				break;
			case 2:
				rewardName = CommonManage.getLanguageByID ("UI_words_238");
				clubController.addGuideAbility (value);
				break;
			case 3:
				rewardName = CommonManage.getLanguageByID ("UI_words_240");
				clubController.addManageAbility (value);
				break;
			}
			rewardImage.sprite = uiController.workPointIconSprites [subType - 1];
		} else if (rewardType == 2) {
			roleAttribute.attTrainList [subType - 1] += value;
			rewardName = CommonManage.getBattleAttributeName (subType);
			rewardImage.sprite = uiController.attributeIconSprites [subType - 1];
		} else if (rewardType == 3) {
			switch (subType) {
			case 1:
				rewardName = CommonManage.getLanguageByID ("UI_words_241");
				roleAttribute.addVitality (value);

				rewardImage.sprite = uiController.playerPointIconSprites [0];
				break;
			case 2:
				rewardName = CommonManage.getLanguageByID ("UI_words_242");
				roleAttribute.addSpirit (value);
				rewardImage.sprite = uiController.playerPointIconSprites [1];
				break;
			case 3:
				rewardName = CommonManage.getLanguageByID ("UI_words_84");
				roleAttribute.addPopularity (value);
				// Popularity has no icon, so the image is hidden instead.
				rewardImage.gameObject.SetActive (false);
				break;
			}
		}

		rewardImage.SetNativeSize ();

		rewardNameText.text = rewardName;
	}

	GameObject createRole(RoleAttribute attribute){
		// The portrait prefab is chosen by gender from Resources. Callers parent it with
		// worldPositionStays false, so their local scale and position apply inside NpcImage.
		GameObject prefab = Instantiate (Resources.Load ("Prefabs/" + attribute.gender + "_ui")) as GameObject;
		prefab.GetComponent<RoleUIAnimation> ().initRoleInfo (attribute);
		return prefab;
	}
}
