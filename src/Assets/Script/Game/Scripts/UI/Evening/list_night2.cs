/*
 * Shows the outcome of each player's night job and applies it to the player. Free time trains the
 * role once and animates the exp bar through ExpBarAnimation, including level-ups. A webcast adds
 * club money from a fan-based formula. An activity raises vitality or spirit and tweens the bar to
 * the new value. A crit doubles the webcast and activity rewards.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// Animates adding exp to a level bar, carrying the excess over into the next level each time a
/// threshold is crossed.
/// </summary>
public class ExpBarAnimation {
	private int currentLevel;
	private float currentExp;
	private float currentUpLevelExp;
	private float addExp;
	private float perAddExp;
	private Tweener _tweener;


	private Image barImage;
	private Text levelText;
	private Text rewardText;

	public ExpBarAnimation(Image _barImage, Text _levelText, Text _rewardText, int _currentLevel, float _currentExp, float _currentUpLevelExp,
		float _addExp) {
		barImage = _barImage;
		levelText = _levelText;
		rewardText = _rewardText;
		currentLevel = _currentLevel;
		currentExp = _currentExp;
		currentUpLevelExp = _currentUpLevelExp;
		addExp = _addExp;
		// The gain is spread over 60 steps.
		perAddExp = addExp / 60;
		barImage.fillAmount = currentExp / currentUpLevelExp;
		levelText.text = CommonManage.getLevelString(currentLevel);
		if (rewardText != null) {
			rewardText.text = "+" + addExp;
		}
		int i1 = 0;
		// Tweens a dummy int from 0 to 0 over 3 seconds in unscaled time only to get an OnUpdate
		// callback each frame. Calls after the gain is used up return early.
		_tweener = DOTween.To(() => { return i1; }, x => i1 = x, i1, 3).SetUpdate(true).OnUpdate(setExpValue);
	}

	void setExpValue() {
		if (addExp <= 0) {
			return;
		}

		// On the last step addExp goes slightly negative, and the overshoot is taken back from the
		// step. For example, 10 exp in 60 steps of about 0.1667 still adds exactly 10 in total.
		addExp -= perAddExp;
		if (addExp < 0) {
			perAddExp += addExp;
		}
		currentExp += perAddExp;
		// On level-up the remainder carries over and the next threshold comes from the player_exp
		// table at index level-1. At the level cap exp keeps growing, and the bar stays full
		// because fillAmount is clamped.
		if (currentExp >= currentUpLevelExp && currentLevel < ClubController.playerLevelMax) {
			currentLevel++;
			currentExp = (currentExp - currentUpLevelExp);
			levelText.text = CommonManage.getLevelString(currentLevel);
			currentUpLevelExp = ConfigManage.Data["player_exp"][currentLevel - 1]["player_exp"].AsInt;
		}
		barImage.fillAmount = currentExp / currentUpLevelExp;
	}
}

public class list_night2 : UI_Base {
	public RoleAnimation role;
	private RoleAttribute attribute;
	public Text nicknameText;
	public Text posText;
	public Text levelText;
	public Image talentImage;
	public Transform headImage;
	public Text activityNameText;
	public Image rewardImage;
	public Text rewardText;
	public Image rewardBarImage;
	public Text moneyText;
	public GameObject activityObj;
	public GameObject moneyObj;

	private int currentLevel = 1;
	private float currentExp;
	private float currentUpLevelExp = 1;
	private float addExp;
	private float perAddExp;

	public void initWithData(RoleAnimation _role) {
		role = _role;
		attribute = role.roleInfo.attribute;
		nicknameText.text = attribute.nickname;
		levelText.text = CommonManage.getLevelString(attribute.level);
		posText.text = attribute.battlePosId;
		talentImage.sprite = ResManage.getLevelSprite(attribute.talentLevel);
		UIController.createHeadImage(attribute, headImage);
		endNightWork();
		role.gotoWork(workType.Sleep);
	}

	/// <summary>
	/// Must run before gotoWork(Sleep) in initWithData, because it branches on role.currentWork.
	/// </summary>
	void endNightWork() {
		role.showBurstEffect(false);

		if (role.currentWork == workType.Free) {
			currentLevel = role.roleInfo.attribute.level;
			TrainResult tr = role.roleInfo.trainOnce(0);
			currentExp = tr.oldExp;
			currentUpLevelExp = tr.oldUpExp;
			addExp = tr.addExp;
			// The local is not stored; the running tween's callback keeps the animation going.
			ExpBarAnimation eba = new ExpBarAnimation(rewardBarImage, levelText, rewardText, currentLevel, currentExp, currentUpLevelExp, addExp);
		} else if (role.currentWork == workType.Webcast) {
			night_work_webcast webcast = NightWorkManage.getWebcastByRoleAttribute(attribute);
			activityNameText.text = CommonManage.getLanguageByID(webcast.nameId);
			// For example, baseFund 100 with 5000 fans gives 100 × 1000^0.48 ≈ 2754. With skill 2
			// at 0.1 and a physique bonus of 0.05, that becomes 2754 × 1.15 ≈ 3167, and a crit
			// makes it 6334.
			int fund = Mathf.RoundToInt(webcast.baseFund * Mathf.Pow(clubController.Fans * 0.2f, 0.48f));
			float physAdd = RoleManage.getWebcastAddByPhysique(attribute.physique);
			fund = Mathf.RoundToInt(fund * (1 + SkillManage.getSkillValue(2, null) + physAdd));
			if (attribute.nightWorkCrit) {
				fund *= 2;
			}
			activityObj.SetActive(false);
			moneyObj.SetActive(true);
			moneyText.text = fund + CommonManage.quantifier;
			clubController.addMoney(fund);
		} else {
			night_work_config nightWorkConfig = NightWorkManage.getNightWorkConfigByType(role.currentWork);
			activityNameText.text = CommonManage.getLanguageByID(nightWorkConfig.nameId);
			float barFinishValue = 0;
			if (nightWorkConfig.type == 1) {
				rewardImage.sprite = Resources.Load<Sprite>("UI/Icon3_2");
				rewardBarImage.fillAmount = role.roleInfo.attribute.vitality / 100f;
				int addVitality = nightWorkConfig.vitalityAdd;
				if (attribute.nightWorkCrit) {
					addVitality *= 2;
				}
				role.roleInfo.attribute.addVitality(addVitality);
				barFinishValue = role.roleInfo.attribute.vitality;
				rewardText.text = "+" + addVitality.ToString();
			} else if (nightWorkConfig.type == 2) {
				rewardImage.sprite = Resources.Load<Sprite>("UI/Icon3_3");
				rewardBarImage.fillAmount = role.roleInfo.attribute.spirit / 100f;
				int addSpirit = nightWorkConfig.spiritAdd;
				if (attribute.nightWorkCrit) {
					addSpirit *= 2;
				}
				role.roleInfo.attribute.addSpirit(addSpirit);
				barFinishValue = role.roleInfo.attribute.spirit;
				rewardText.text = "+" + addSpirit.ToString();
			}
			// The bar starts at the value before the gain and moves to the new value over 2
			// seconds; stats are on a 0–100 scale.
			rewardBarImage.DOFillAmount(barFinishValue / 100, 2).SetUpdate(true);
		}
	}

	void setBarValue(float value) {
		rewardBarImage.fillAmount = value / 100;
	}
}
