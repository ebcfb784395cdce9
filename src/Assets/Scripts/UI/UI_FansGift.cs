/*
 * Shows the fan gifts earned in the previous day's match as a timed chain of steps. initData sums
 * kills and money for both sides and records the result. checkNextGift then walks a step counter
 * through the gift conditions and recurses at once past any condition that fails. Each gift that
 * passes is chosen by weight from the team's ordinary or precious pool. It is granted immediately
 * and animated, and after a delay it calls checkNextGift again. The chain ends by showing the
 * finish button. Skipping removes the per-gift avatar animation and shortens both delays.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using UnityEngine.UI;
using System;

//粉丝礼物界面
public class UI_FansGift : UI_Base
{
	public Transform giftAnimationTransform;
	public GameObject giftAnimationPrefab;
	public GameObject itemObject;
	public Text getGiftText;
	public Text giftReasonText;
	public Image boxImage;
	public Sprite[] boxSpriteList;
	public random_item random_item_object;
	public Animator boxAnimator;
	public Animator idleAnimator1;
	public Animator idleAnimator2;
	public Text dialogueText;
	public GameObject newGiftRootPrefab;
	public GameObject finishButton;
	public GameObject skipButton;

	private GameObject current_animation_obj;
	private RoleUIAnimation teamPlayerRole;
	private RoleUIAnimation fansRole;
	private string gift_reason_str = string.Empty;
	/// <summary>
	/// Starts false and is never set true here, so clickOpenBox returns at once.
	/// </summary>
	private bool canClick = false;
	/// <summary>
	/// This is the number of gifts shown so far. It sets each new icon's horizontal slot at 62
	/// units per gift.
	/// </summary>
	private int itemCount = 0;
	/// <summary>
	/// This is the current gift condition. The valid values are 0 to 7, and anything above 7 ends
	/// the chain.
	/// </summary>
	private int checkGiftNum = 0;
	/// <summary>
	/// This indexes kdaList0 while step 5 repeats once for each of five players.
	/// </summary>
	private int checkPlayerKDANum = 0;
	private List<GameObject> itemObjectList = new List<GameObject> ();
	private matchInformation match;
	private bool isWin = false;

	private float money1 = 0;
	private float money2 = 0;
	private float kill1 = 0;
	private float kill2 = 0;

	private randomItem currentItem;
	/// <summary>
	/// A value of 1 picks the ordinary pool and the first box sprite, and 2 picks the precious pool
	/// and the second sprite.
	/// </summary>
	private int gift_quality = 1;
	private bool testFlow = false;
	//是否获得了装备
	private bool isGetEquipment = false;
	//隔天赛事里，挑选MVP选手
	private RoleAttribute appointAttribute = null;
	//是否跳过
	private bool isSkip = false;

	public override void Start ()
	{
		base.Start ();
		showGrayFloor (0f);
		EventTriggerListener.Get (transform.Find ("Text_title").gameObject).onClick = onClose;
		// Starting at -1 makes the first increment land on 0, the test step that always gives a
		// gift.
		if (ClubController.testNoFormalBattle) {
			checkGiftNum = -1;
		}
		initData ();
	}

	private void initData(){
		// The previous day's match is used, and the flags and totals below stay at their defaults
		// when none is found.
		match = CompetitionManage.getMatchInfoByDay(clubController.Day - 1, 0);
		if (match != null) {
			//判断比赛结果
			if (CompetitionManage.getMatchResult (match, 0) == 1) {
				isWin = true;
			}
			//计算数据
			foreach (KDAData kda in match.kdaList0) {
				kill1 += kda.killCount;
				money1 += kda.money;
			}
			foreach (KDAData kda in match.kdaList1) {
				kill2 += kda.killCount;
				money2 += kda.money;
			}
		}

		checkNextGift ();

		StartCoroutine (CommonManage.DelayToInvokeDoUnscaleTime (() => {
			skipButton.gameObject.SetActive(true);
		}, 1f));
	}

	private void checkNextGift(){
		// While the step is 5 the counter holds, so case 5 runs once per player. After the fifth
		// player it is set to 6, and the next increment jumps to 7, so no step 6 is ever checked.
		if (checkGiftNum != 5) {
			checkGiftNum++;
		}
		if (checkGiftNum > 7) {
			showFinishAnimation ();
		} else {
			bool showGetGift = false;
			//礼物文字
			gift_quality = 1;

			if (checkGiftNum < 1) {
				gift_reason_str = "Test";
			} else {
				// Reason text for step n comes from fans_gift entry n-1.
				gift_reason_str = CommonManage.getLanguageByID ((string)ConfigManage.Data ["fans_gift"] [checkGiftNum - 1] ["L_fans_gift"]);
			}

			switch (checkGiftNum) {
			case 0:
				//测试
				showGetGift = true;
				break;
			case 1:
				//赛事达成首个战绩
				showGetGift = true;
				break;
			case 2:
				//经济领先对手
				if (testFlow || money1 > money2) {
					showGetGift = true;
				}
				break;
			case 3:
				//击杀数领先对手
				if (testFlow || kill1 > kill2) {
					showGetGift = true;
				}
				break;
			case 4:
				//赢得比赛
				if (testFlow || isWin) {
					showGetGift = true;
					gift_quality = 2;
				}
				break;
			case 5:
				//玩家KDA相关
				KDAData kda = match.kdaList0[checkPlayerKDANum];
				// Precious tier example: a player with 8 continuous kills gets quality 2 and the
				// text from fans_gift entry 5. A player with 5 gets quality 1 and entry 4. That
				// player is also kept for the avatar.
				if (testFlow || kda.continuousKill >= 8 || kda.multipleKill >= 4) {
					showGetGift = true;
					gift_quality = 2;
					gift_reason_str = clubController.getRoleAttributeByRoleId (kda.roleid, RoleType.player).nickname + " " + CommonManage.getLanguageByID((string)ConfigManage.Data ["fans_gift"] [5] ["L_fans_gift"]);
					appointAttribute = clubController.getRoleAttributeByRoleId (kda.roleid, RoleType.player);
				} else if (testFlow || kda.continuousKill >= 4 || kda.multipleKill >= 3) {
					showGetGift = true;
					gift_quality = 1;
					gift_reason_str = clubController.getRoleAttributeByRoleId (kda.roleid, RoleType.player).nickname + " " + CommonManage.getLanguageByID((string)ConfigManage.Data ["fans_gift"] [checkGiftNum - 1] ["L_fans_gift"]);
					appointAttribute = clubController.getRoleAttributeByRoleId (kda.roleid, RoleType.player);
				}
				checkPlayerKDANum++;
				if (checkPlayerKDANum == 5) {
					checkGiftNum = 6;
				}
				break;
			case 7:
				//赢得比赛概率获得
				if (testFlow || isWin) {
					// The value of skill 52 serves as the hit chance for this win bonus.
					float value = SkillManage.getSkillValue(52, null);
					if (testFlow || CommonManage.isRandomHit (value)) {
						showGetGift = true;
						gift_quality = 2;
					}
				}
				break;
			}

			if (showGetGift) {
				itemCount++;
				// The next check is scheduled by showGiveGiftAnimation after its delay, so the
				// gifts run one after another.
				showGiveGiftAnimation ();
			} else {
				//不能给礼物则继续检测下一个
				checkNextGift ();
			}
		}
	}

	public void onClickSkip(){
		isSkip = true;
		skipButton.gameObject.SetActive (false);
	}

	private void showFinishAnimation(){
		finishButton.SetActive (true);
	}

	private void showGiveGiftAnimation(){
		giftReasonText.text = gift_reason_str;

		//基础产出数据
		currentItem = getRandomItem();
		//添加后直接计算
		//串子比赛，第一天给充能，第四天给免死金牌
		if (match.id == 5 && clubController.Day <= 7) {
			if (checkGiftNum == 1) {
				currentItem.id = 7;
				currentItem.type = 1;
				currentItem.finalCount = 1;
			} else if (checkGiftNum == 4) {
				currentItem.id = 8;
				currentItem.type = 1;
				currentItem.finalCount = 1;
			}
		} else if (match.id == 6 && clubController.Day <= 7) {
			if (checkGiftNum == 1) {
				currentItem.id = 8;
				currentItem.type = 1;
				currentItem.finalCount = 1;
			} else if (checkGiftNum == 4) {
				currentItem.id = 7;
				currentItem.type = 1;
				currentItem.finalCount = 1;
			}
		}

		random_item_object.initWithData (currentItem);
		// The item is granted before any animation plays, so skipping does not lose rewards.
		realAddItem (currentItem);

		float timeOne = 2.5f;
		float timeTwo = 4.6f;
		if (!isSkip) {
			//盒子打开动画
			if (current_animation_obj != null) {
				// Only one gift animation exists at a time, and the previous one is destroyed
				// before the next is created.
				GameObject.Destroy (current_animation_obj);
			}
			current_animation_obj = GameObject.Instantiate (giftAnimationPrefab);
			current_animation_obj.transform.SetParent (giftAnimationTransform, false);
			setFansAvatar ();
		} else {
			// When skipping, the reveal happens at 0.1 s and the next check at 0.3 s, instead of
			// 2.5 s and 4.6 s.
			timeOne = 0.1f;
			timeTwo = 0.3f;
		}

	
		//新盒子打开动画
		GameObject obj = GameObject.Instantiate (newGiftRootPrefab);
		obj.transform.SetParent (newGiftRootPrefab.transform.parent, false);
		// Example: the third gift is offset by 62 × 2 = 124 units from the template.
		obj.transform.localPosition += new Vector3 (62 * (itemCount - 1), 0, 0);
		obj.GetComponent<random_item>().initWithData (currentItem);

		StartCoroutine (CommonManage.DelayToInvokeDoUnscaleTime (() => {
			getGiftText.gameObject.SetActive(false);
			// gift_quality 1 or 2 maps to sprite index 0 or 1.
			obj.transform.Find("Image (1)").GetComponent<Image>().sprite = boxSpriteList[gift_quality - 1];
			obj.GetComponent<Animator>().Play("GetGift3", 0, 0);

			//角色头像动画，礼物爆炸效果
			teamPlayerRole.GetComponent<Animator>().SetBool("next", true);
			fansRole.GetComponent<Animator>().SetBool("next", true);
			current_animation_obj.transform.Find("bg/Fireworks").gameObject.SetActive(true);
		}, timeOne));

		StartCoroutine (CommonManage.DelayToInvokeDoUnscaleTime (() => {
			checkNextGift ();
		}, timeTwo));
	}

	public void clickOpenBox(){
		if (!canClick) {
			return;
		}
		canClick = false;
		boxAnimator.Play ("GetGift2", 0, 0);
		AudioCenter.playSound ("gift1");

		StartCoroutine (CommonManage.DelayToInvokeDoUnscaleTime (() => {
			createGiftItem ();
		}, 1.7f));

		// The next check runs 0.3 s after the item appears at 1.7 s.
		StartCoroutine (CommonManage.DelayToInvokeDoUnscaleTime (() => {
			checkNextGift ();
		}, 2f));

		//角色头像动画，礼物爆炸效果
		teamPlayerRole.GetComponent<Animator>().SetBool("next", true);
		fansRole.GetComponent<Animator>().SetBool("next", true);
		current_animation_obj.transform.Find("bg/Fireworks").gameObject.SetActive(true);
	}

	public void createGiftItem(){
		//创建出来的礼物，1个1条，9个收起来
		if (itemCount == 1) {
			getGiftText.gameObject.SetActive (false);
		} else if (itemCount == 9) {
			itemCount = 1;
			foreach (GameObject obj in itemObjectList) {
				GameObject.Destroy (obj);
			}
		}
		GameObject newItemObject = GameObject.Instantiate (itemObject);
		newItemObject.GetComponent<random_item> ().initWithData (currentItem);
		itemObjectList.Add (newItemObject);
		newItemObject.transform.SetParent (itemObject.transform.parent, false);
		newItemObject.transform.localPosition += new Vector3 (62 * (itemCount - 1), 0, 0);
		newItemObject.GetComponent<Animator> ().Play ("GetGiftItem");
	}

	public string getDialogueString(){ 
		List<string> tempList = new List<string>();
		for (int i = 0; i < ConfigManage.Data ["fans_dialogue"].Count; i++) {
			JSONNode cj = ConfigManage.Data ["fans_dialogue"] [i];
			int match_result = cj ["match_result"].AsInt;
			string fd_str = CommonManage.getLanguageByID((string)cj ["L_fans_dialogue"]);
			if (isWin) {
				// match_result 2 lines suit either outcome, 1 only wins and 0 only losses. One
				// matching line is picked uniformly, since Random.Range with ints excludes the
				// upper bound.
				if (match_result == 1 || match_result == 2) {
					tempList.Add (fd_str);
				}
			} else {
				if (match_result == 0 || match_result == 2) {
					tempList.Add (fd_str);
				}
			}
		}
		int randomNum = UnityEngine.Random.Range (0, tempList.Count);
		return tempList [randomNum];
	}

	//设置粉丝的头像
	public void setFansAvatar(){
		List<string> fansWeightFullList = new List<string> ();
		List<string> fansWeightPartList = new List<string> ();
		List<string> fansAvatarList = new List<string> ();
		List<string> fansColorList = new List<string> ();
		//得到球队头像
		teamPlayerRole = current_animation_obj.transform.Find ("bg/Player").GetComponent<RoleUIAnimation> ();
		RoleAttribute ra = clubController.playerList [UnityEngine.Random.Range (0, clubController.playerList.Count)];
		// A player picked out at step 5 overrides the random pick once and is then cleared.
		if (appointAttribute != null) {
			ra = appointAttribute;
			appointAttribute = null;
		}
		teamPlayerRole.initRoleInfo (ra);

		//随机一个性别
		int gender = 0;
		//默认男性
		string liveSpinePath = "bg/Fans";
		// There is a 50% chance of the female fan node, in which case the male node is hidden.
		if (CommonManage.isRandomHit (0.5f)) {
			current_animation_obj.transform.Find ("bg/Fans").gameObject.SetActive (false);
			gender = 1;
			liveSpinePath = "bg/FansWoman";
		}
		for (int i = 0; i < ConfigManage.Data ["fans_avatar"].Count; i++) {
			JSONNode cj = ConfigManage.Data ["fans_avatar"] [i];
			int fans_gender = cj ["fans_gender"].AsInt;
			string project_id = (string)cj ["project_id"];
			string weight = cj ["colour"].ToString ();
			if (fans_gender == gender) {
				
				//这里不重复取数，因为同一个部位，如果生成重复的话，动画会很奇怪
				fansWeightFullList.Add (project_id);
				if (weight != string.Empty) {
					fansWeightPartList.Add (weight);
				}
			}
		}
		foreach (string avatar in fansWeightFullList) {
			string[] avatarArr = avatar.Split ('_');
			// project_id holds '_'-separated candidates, and one is picked uniformly for each part
			// of the matching gender.
			int randNum = UnityEngine.Random.Range (0, avatarArr.Length);
			fansAvatarList.Add (avatarArr [randNum]);
		}
		foreach (string weight in fansWeightPartList) {
			List<id_weight> idwList = new List<id_weight>();
			List<string> tempStringList = new List<string>();
			// colour holds '_'-separated "value-weight" pairs. For example, "A-3_B-1" yields A
			// with weight 3 and B with weight 1, and the index picked selects the value.
			string[] weightArr = weight.Split ('_');
			int j = 0;
			foreach (string str in weightArr) {
				string[] ssArr = str.Split ('-');
				tempStringList.Add (ssArr [0]);
				idwList.Add (new id_weight (j, int.Parse (ssArr [1])));
				j++;
			}
			int randomId = CommonManage.getRandomId (idwList);
			fansColorList.Add (tempStringList [randomId]);
		}
		// The avatar string lists the part choices, then the colours, then a fixed tail.
		string fullColorStr = string.Join ("_", fansAvatarList.ToArray ()) + "_" + string.Join ("_", fansColorList.ToArray ()) + "_FFFFFF_FFFFFF_FFFFFF_-1_-1";
		RoleAvatar ra_fans = new RoleAvatar (fullColorStr);
		fansRole = current_animation_obj.transform.Find (liveSpinePath).GetComponent<RoleUIAnimation> ();
		fansRole.gameObject.SetActive (true);
		fansRole.attribute = new RoleAttribute ();
		fansRole.attribute.gender = (RoleGender)gender;
		fansRole.attribute.roleAvatar = ra_fans;
		fansRole.changeAvatar (ra_fans);
		//添加随机的对话框文字
		current_animation_obj.transform.Find (liveSpinePath + "/Dialogue/Text").GetComponent<Text> ().text = getDialogueString();
	}

	private randomItem getRandomItem(){
		JSONNode teamconfig = CompetitionManage.getTeamConfig (match.teamId);

		string fans_gift = string.Empty;
		List<id_weight> iwList = new List<id_weight>();
		List<randomItem> tempRIL = new List<randomItem> ();
		// Each '_'-separated token in the chosen pool becomes a randomItem, and its weight joins a
		// list indexed in the same order, so the index picked maps back to that item.
		if (gift_quality == 1) {
			fans_gift = (string)teamconfig ["fans_gift_ordinary"];
		} else if (gift_quality == 2) {
			fans_gift = (string)teamconfig ["fans_gift_precious"];
		}
		string[] fansGiftArr = fans_gift.Split ('_');
		int i = 0;
		foreach (string str in fansGiftArr) {
			randomItem ri = new randomItem (str);
			tempRIL.Add (ri);
			iwList.Add (new id_weight (i, ri.weight));
			i++;
		}
		int randomId = CommonManage.getRandomId (iwList);
		randomItem rd = tempRIL [randomId];
		return rd;
	}

	//不播放关闭动画，直接关闭
	public void DestroyUI(){
		
		// Declared without override, this hides the base method, so these refreshes run only when
		// it is called through a UI_FansGift reference.
		base.DestroyUI ();
		//刷新金币和明星能量显示
		uiController.uitop.updateAttributeShow ();
		//检测早上事件，避免关闭弹窗窗口不刷新
		clubController.checkMorningEvent ();
	}


	private void realAddItem(randomItem item){
		// Type 1 goes to resources and type 2 to equipment, which also sets isGetEquipment. Any
		// other type adds nothing.
		switch (item.type) {
		case 1:
			ItemManage.addItem (item.id, itemType.res, item.finalCount);
			break;
		case 2:
			ItemManage.addItem (item.id, itemType.equipment, item.finalCount);
			isGetEquipment = true;
			break;
		}
	}
}
