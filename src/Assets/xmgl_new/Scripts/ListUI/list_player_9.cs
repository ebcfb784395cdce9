/*
 * Shows a player's experience gain after a match. initWithData adds the experience to the
 * attribute at once and keeps the old experience and level threshold. It then starts a 5-second
 * unscaled DOTween whose only job is to call setExpValue on each update. Each call moves 1/120 of
 * the gain into the bar, e.g. a gain of 240 adds 2 per update. Whenever the bar fills, the level
 * rises and the next threshold is loaded from the "player_exp" config.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;


public class list_player_9 : UI_Base
{
	public RoleAttribute attribute;
	public player_head player_head;
	public Text nicknameText;
	public Image posImage;
	public Text levelText;
	public Image talentImage;
	public Text addExpText;
	public Image expBarImage;

	private float perAddExp;
	private float currentExp;
	private float addAllExp;
	private float currentUpLevelExp = 1;
	private int currentLevel = 1;

	public override void Start ()
	{
		base.Start ();
	}
	public void initWithData (RoleAttribute _attribute,float add_exp)
	{
		attribute = _attribute;
		player_head.initBattleWithData(attribute);
		nicknameText.text = attribute.nickname;
		ResManage.setBattlePosImage (attribute.battlePosId,posImage);
		talentImage.sprite = ResManage.getLevelSprite(attribute.talentLevel);
		
		currentLevel = attribute.level;
		TrainResult trainResult = attribute.addExp (Mathf.RoundToInt( add_exp),addExpReason.Match);
		currentExp = trainResult.oldExp;
		currentUpLevelExp = trainResult.oldUpExp;
		addAllExp = trainResult.addExp;
		perAddExp = addAllExp / (120f);
		expBarImage.fillAmount = (float)(trainResult.oldExp / trainResult.oldUpExp);
		levelText.text = CommonManage.getLevelString(currentLevel);
		addExpText.text = "+" + addAllExp;
		int current = 0;
		// The tween runs from 0 to 0, so it does nothing but drive the OnUpdate callback.
		DOTween.To (() => current, x => current = x, current, 5).OnUpdate (setExpValue).SetUpdate(true);
	}

	void setExpValue()
	{
		if (addAllExp <= 0)
			return;
		addAllExp -= perAddExp;
		currentExp += perAddExp;
		if (currentExp >= currentUpLevelExp) {
			currentLevel++;
			levelText.text = CommonManage.getLevelString(currentLevel);
			currentUpLevelExp = ConfigManage.Data["player_exp"][currentLevel - 1]["player_exp"].AsInt;
			// Experience past the threshold is dropped when the bar restarts at zero.
			currentExp = 0;
		}
		expBarImage.fillAmount = currentExp / currentUpLevelExp;
	}
}
