/*
 * Drives one player's panel on the battle map: it mirrors the player's kill/death/assist counts,
 * stats, money and level into text fields, and runs a burst meter. The meter fills each frame at a
 * rate taken from the vitality config and jumps on kills and assists. Once it is full, a click
 * starts a timed burst that applies stat buffs and drains the bar until Update clears it. The
 * panel also handles a one-time spirit collapse, a once-per-second revive countdown, streak icons,
 * a hint dialogue and swapping between the player head and the hero head.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using LitJson;

public class BattleData : MonoBehaviour {


	/// <summary>
	/// K/D/A
	/// </summary>
	public Text KDAText;

	public Text MoodText;

	/// <summary>
	/// 破坏
	/// </summary>
	public Text AttackText;

	/// <summary>
	/// 防御
	/// </summary>
	public Text DefenseText;

	public Text MoneyText;

	public player_head playerHead;

	/// <summary>
	/// 昵称
	/// </summary>
	public Text nicknameText;

	/// <summary>
	/// 等级
	/// </summary>
	public Text levelText;

	public Text battlePosText;

	public Image posImage;

	public Image qualityText;

	public Image percentBar;

	public Text valueText;

	public Text percentValueText;

	public Image spiritPercentImage;

	public Animator spiritAnimator;

	public Image BGImage;

	/// <summary>
	/// True from the moment the meter reaches 1 until doClearEnergy runs; while true, Update stops
	/// adding passive regeneration.
	/// </summary>
	public bool energyFullStatus = false;

	/// <summary>
	/// True while a burst is running; Update then counts burstTime down and draws the bar as the
	/// remaining fraction of burstDuration.
	/// </summary>
	public bool energyBuffStatus = false;

	/// <summary>
	/// Meter fill as a fraction, where 1 means full; Update clamps passive gain at 1 so that
	/// updateEnergy's exact comparison with 1 can succeed.
	/// </summary>
	public float energyPercent = 0;

	public Image energyImage;

	public Sprite energyNotFullSprite;

	public Sprite energyFullSprite;

	/// <summary>
	/// 复活提示
	/// </summary>
	public Text reviveText;

	public BattlePlayer player;

	private Transform transform_kill;

	private Transform transform_lv;

	// 已经杀死英雄数
	private int oldKillCount = 0;

	private int oldLevel = 0;

	/// <summary>
	/// Full length of the current burst, set by intoBuffStatus and used as the denominator for the
	/// draining bar.
	/// </summary>
	private float burstDuration = 0;

	private float burstTime = 0;

	// 爆发点，每秒回复的爆发点
	private float perSecondAddBurst = 0;

	// 击杀玩家可以加的爆发点
	private float killAddBurst = 0;

	private float assistsAddBurst = 0;

	// 动画
	private Animator energyAnimator;

	/// <summary>
	/// Latches on the first time spirit reaches zero, so the collapse buffs and effect are applied
	/// only once.
	/// </summary>
	private bool isSpiritCollapse = false;

	private float reviveTime = 0f;

	private bool isShowDialogue = false;

	private Image heroImage;



	// 更新
	public void Update(){
		// Example: at perSecondAddBurst 0.05, the meter goes from 0 to full in 20 seconds.
		if (energyImage && player) {
			if (!energyFullStatus) {
				energyPercent += Time.deltaTime * perSecondAddBurst;
				if (energyPercent >= 1){
					energyPercent = 1;
				}
				updateEnergy();
			}

			if(energyBuffStatus){
				burstTime -= Time.deltaTime;
				// After addBurstTime, burstTime can exceed burstDuration; Image.fillAmount clamps
				// the value, so the bar stays full until the extra time is used up.
				energyImage.fillAmount = burstTime / burstDuration;

				if(burstTime <= 0 ){
					doClearEnergy();
				}
			}
		}
	}





	/// <summary>
	/// 初始化战局中的玩家数据
	/// </summary>
	public void initBattleData(BattlePlayer _player){
		player = _player;

		playerHead.initBattleWithData (player.attribute);

		// The countdown text sits under the head object and is moved to the last sibling so it
		// draws above the head images.
		reviveText = playerHead.transform.Find("TextTime").GetComponent<Text>();
		reviveText.gameObject.SetActive (false);

		reviveText.transform.SetAsLastSibling();

		if (energyImage) {
			energyImage.color = new Color32 (0, 160, 255, 255);

			energyAnimator = GetComponent<Animator> ();
			// Playing the end clip at normalized time 1 snaps the panel straight to that clip's
			// final pose, without animating.
			energyAnimator.Play ("List_GameMapEnd",0,1f);

			// The match returns the starting burst points on a 0–100 scale, so 30 becomes 0.3. The
			// bar is left at 0 here and catches up on the next Update call.
			energyPercent = ClubController.singleton.matchInfo.getInitBurstPoints (player.attribute) / 100f;

			energyImage.fillAmount = 0f;


			EventTriggerListener.Get (this.gameObject).onClick = onClick;

			updateSpirit ();

			setBurstPointsByVitality ();
		}

		refreshData ();
	}

	/// <summary>
	/// 初始化战局的展示数据
	/// </summary>
	public void initBattleStatisticsData(BattlePlayer _player){
		player = _player;
		playerHead.initBattleWithData (player.attribute);
		nicknameText.text = player.attribute.nickname;
		levelText.text = CommonManage.getLevelString (player.attribute.level);

		qualityText.sprite = ResManage.getLevelSprite (player.attribute.talentLevel);

		ResManage.setBattlePosImage (player.attribute.battlePosId, posImage);

		refreshData ();
	}

	// 刷新数据
	public void refreshData(){
		
		KDAText.text = player.kdaData.killCount + "/" + player.kdaData.dieCount + "/" + player.kdaData.assistCount;

		AttackText.text = Mathf.RoundToInt(player.battleAttribute.attackLevel).ToString ();

		DefenseText.text = player.defenseLevel.ToString ();
		// Money is shown in thousands with one decimal, so 12345 appears as "12.3" followed by the
		// quantifier.
		MoneyText.text = (player.kdaData.money / 1000f).ToString ("0.0") + CommonManage.quantifier;

		levelText.text = player.level.ToString ();

		if (player.kdaData.killCount > oldKillCount && transform_kill != null) {
			transform_kill.GetComponent<Animator> ().Play ("GameMapKill1", 0, 0f);
		}
		// The oldLevel > 0 check skips the animation on the first refresh, when the old value is
		// still 0.
		if (player.level > oldLevel && oldLevel > 0 && transform_lv != null) {
			transform_lv.GetComponent<Animator> ().Play ("GameMapATK", 0, 0f);
		}

		oldKillCount = player.kdaData.killCount;
		oldLevel = player.level;
	}

	// 显示百分比数据
	public void showPercentData(string valueString , string percentValue, float percent){
		percentBar.fillAmount = (float)percent;
		valueText.text = valueString;
		percentValueText.text = percentValue;
	}


	/// <summary>
	/// 刷新心态条
	/// </summary>
	public void updateSpirit(){

		// After a collapse the bar is no longer updated at all, so it stays at the value it had.
		if (isSpiritCollapse) {
			return;
		}

		float percent = player.attribute.spirit / 100f;

		if (percent <= 0) {
			if (!isSpiritCollapse) {
				isSpiritCollapse = true;
				spiritAnimator.Play ("Battle_energy", 0, 0f);

				float per = BattleManage.xintaibaozhaPercent;

				// The base collapse bonus is scaled by skill 149; for example, a skill value of
				// 0.2 turns a base of 0.1 into 0.12. The same value is added as a permanent buff
				// to all four stats.
				per = (1f + SkillManage.getSkillValue (149)) * per;

				player.battleBuff.addBuff (BattleBuff.xintaibaozhaId, BuffType.APM, per, BattleBuff.foreverTime);
				player.battleBuff.addBuff (BattleBuff.xintaibaozhaId, BuffType.EXQUISITE, per, BattleBuff.foreverTime);
				player.battleBuff.addBuff (BattleBuff.xintaibaozhaId, BuffType.REACTION, per, BattleBuff.foreverTime);
				player.battleBuff.addBuff (BattleBuff.xintaibaozhaId, BuffType.SENSE, per, BattleBuff.foreverTime);

				player.battleEffect.showBengkuiEffect ();
			}
		}

		spiritPercentImage.DOFillAmount (percent, 0.5f);
	}

	/// <summary>
	/// 刷新爆发条
	/// </summary>
	public void updateEnergy(){
		energyImage.fillAmount = energyPercent;

		if (!energyFullStatus) {
			// Exact equality works only because Update clamps energyPercent to 1; a value above 1
			// from addBurstPoints is not caught here.
			if (energyPercent == 1) {
				energyFullStatus = true;
				doFullEnergy ();
			}
		}
	}

	/// <summary>
	/// 爆发状态
	/// </summary>
	public void doFullEnergy(){
		transform.DOLocalMoveX (-496, 0.1f);

		energyImage.color = new Color32 (255, 70, 70, 255);

		BGImage.sprite = energyFullSprite;

		energyAnimator.Play ("List_GameMap",0,0f);

		AudioCenter.playSound ("button3");

		// The hint dialogue appears only in the match whose id is 5. It sets isShowDialogue, which
		// intoBuffStatus later uses to close it.
		if (ClubController.singleton.matchInfo.id == 5) {
			showDialogue (CommonManage.getLanguage ("点击队员爆发！"));
		}
	}

	/// <summary>
	/// 清空并恢复爆发状态
	/// </summary>
	public void doClearEnergy(){
		energyPercent = 0;
		energyBuffStatus = false;
		energyFullStatus = false;

		energyImage.color = new Color32 (0, 160, 255, 255);
		energyAnimator.Play ("List_GameMapEnd",0,0f);

		player.burstEffect.gameObject.SetActive (false);
	}

	/// <summary>
	/// 激活爆发状态效果
	/// </summary>
	public void intoBuffStatus(){
		float time = BattleManage.burst_duration;
		// The skill and staff bonuses add to the base multiplier; with a base of 10 s and bonuses
		// of 0.1, 0.2 and 0, the burst lasts 13 s.
		burstDuration = time * (1 + SkillManage.getSkillValue (42) + SkillManage.getSkillValue(97, player.attribute) + player.attribute.getStaffSkillBuffValue(staffSkillBuff.HotStreakTime));
		burstTime = burstDuration;
		energyBuffStatus = true;

		transform.DOLocalMoveX (-513, 0.1f);

		BGImage.sprite = energyNotFullSprite;

		// This is called after burstTime is set, so each buff lasts exactly as long as the burst.
		updateBurstBuff ();

		player.burstEffect.gameObject.SetActive (true);

		energyAnimator.Play ("List_GameMapBack",0,0f);

		AimsManage.tryDoneAims (45, 1);

		if (isShowDialogue) {
			isShowDialogue = false;
			transform.Find ("Dialogue").GetComponent<Animator> ().Play ("Battle_Dialogue2", 0, 0f);
		}
	}

	// 更新爆发数据
	private void updateBurstBuff(){

		// Every buff shares burstId, and addBurstTime calls this again with the extended remaining
		// time.
		player.battleBuff.addBuff (BattleBuff.burstId, BuffType.MoveSpeed, BattleManage.burst_move_speed_up, burstTime);
		player.battleBuff.addBuff (BattleBuff.burstId, BuffType.AttackSpeed, BattleManage.burst_attack_speed_up, burstTime);
		player.battleBuff.addBuff (BattleBuff.burstId, BuffType.APM, BattleManage.burst_stats_up, burstTime);
		player.battleBuff.addBuff (BattleBuff.burstId, BuffType.REACTION, BattleManage.burst_stats_up, burstTime);
		player.battleBuff.addBuff (BattleBuff.burstId, BuffType.EXQUISITE, BattleManage.burst_stats_up, burstTime);
		player.battleBuff.addBuff (BattleBuff.burstId, BuffType.SENSE, BattleManage.burst_stats_up, burstTime);
	}

	public void onClick(GameObject go, UnityEngine.EventSystems.PointerEventData eventData){
		// A burst starts only from a full meter, never while one is already running, and never for
		// a dead player.
		if (energyFullStatus && !energyBuffStatus && player.isAlive ()) {
			intoBuffStatus ();
		}
	}

	/// <summary>
	/// 根据活力，计算爆发气场每秒变化的参数
	/// </summary>
	public void setBurstPointsByVitality(){
		float vit = player.attribute.vitality;

		if (vit == 0) {
			perSecondAddBurst = 0;
			killAddBurst = 0;
			assistsAddBurst = 0;
			return;
		}

		// Vitality is bucketed by tens from the top of the config table: 100 gives row 0, 55 gives
		// row 4 (ceil 5.5 = 6), and 1 gives row 9. Zero returns early above, because it would give
		// row 10.
		int _index = 10 - Mathf.CeilToInt (vit / 10f);

		JSONNode node = ConfigManage.Data ["vitality"] [_index];

		// The per-second rate is the reciprocal of burst_points_recovery, divided by 100. Kill and
		// assist rewards are percentages, so 25 becomes 0.25 of the meter.
		perSecondAddBurst = 1f / node["burst_points_recovery"].AsFloat / 100f;
		killAddBurst = node["burst_points_kill"].AsFloat / 100;
		assistsAddBurst = node["burst_points_assists"].AsFloat / 100;
	}

	// 添加爆发点
	public void addBurstPoints(int type){
		if (type == 1) {
			// 击杀英雄
			energyPercent += killAddBurst;
		} else if (type == 2) {
			// 助攻
			energyPercent += assistsAddBurst;
		}
	}

	/// <summary>
	/// 开始复活倒数
	/// </summary>
	public void startReviveTime(float time){
		
		if (heroImage) {
			// The hero head is dimmed only if showHeroHead has already cached it.
			heroImage.color = new Color32 (73,73,73, 255);
		}

		playerHead.setColor(new Color32 (73, 73, 73, 255));

		playerHead.GetComponent<Image> ().color = new Color32 (73, 73, 73, 255);

		reviveText.gameObject.SetActive (true);

		reviveTime = time;
		reviveText.text = Mathf.RoundToInt (reviveTime).ToString ();

		// The first tick comes one second after the start and then one each second; with time 3,
		// the text shows 3, 2, 1, 0.
		InvokeRepeating ("updateReviveTime", 1f, 1f);
	}

	/// <summary>
	/// 更新复活倒数
	/// </summary>
	public void updateReviveTime(){
		reviveTime--;

		// The repeating invoke is cancelled before the colours are restored. The final text update
		// still runs and shows the last value.
		if (reviveTime <= 0) {
			CancelInvoke ("updateReviveTime");

			endReviveTime ();
		}
		reviveText.text = Mathf.RoundToInt (reviveTime).ToString ();
	}

	/// <summary>
	/// 结束复活倒数
	/// </summary>
	public void endReviveTime(){

		if (heroImage) {
			heroImage.color = new Color32 (255, 255, 255, 255);
		}

		playerHead.setColor(new Color32 (255, 255, 255, 255));

		playerHead.GetComponent<Image> ().color = new Color32 (255, 255, 255, 255);

		reviveText.gameObject.SetActive (false);
	}

	/// <summary>
	/// 显示购买装备文字动画
	/// </summary>
	public void showBuyEquipment(){
		transform.Find ("ATK").GetComponent<Animator> ().Play ("GameMapATK", 0, 0f);
		transform.Find ("DEF").GetComponent<Animator> ().Play ("GameMapATK", 0, 0f);
	}


	/// <summary>
	/// 显示连杀
	/// </summary>
	/// <param name="str">连杀类型.</param>
	public void showLianSha(string str = ""){
		// Only "baozou" and "chaoshen" map to sprites (indices 3 and 4 of the shared icon array);
		// any other string, including the default empty one, changes nothing.
		int spr = -1;
		switch (str) {
		case "baozou":
			spr = 3;
			break;
		case "chaoshen":
			spr = 4;
			break;
		}
		if (spr > -1) {
			transform.Find ("Icon2").GetComponent<Image> ().gameObject.SetActive (true);
			transform.Find ("Icon2").GetComponent<Image> ().sprite = BattleManage.singleton.JingCaiIconSprites[spr];
		}
	}

	/// <summary>
	/// 显示多杀
	/// </summary>
	/// <param name="count">杀敌数.</param>
	public void showDuoSha(int count){
		int spr = -1;
		// Kill counts 3, 4 and 5 use icon slots 0 to 2; other counts show nothing.
		switch (count) {
		case 3:
			spr = 0;
			break;
		case 4:
			spr = 1;
			break;
		case 5:
			spr = 2;
			break;
		}
		if (spr > -1) {
			transform.Find ("Icon1").GetComponent<Image> ().gameObject.SetActive (true);
			transform.Find ("Icon1").GetComponent<Image> ().sprite = BattleManage.singleton.JingCaiIconSprites[spr];
		}
	}

	/// <summary>
	/// 显示对话框
	/// </summary>
	/// <param name="str">String.</param>
	public void showDialogue(string str){
		isShowDialogue = true;
		transform.Find ("Dialogue/Text").GetComponent<Text> ().text = str;
		transform.Find ("Dialogue").GetComponent<Animator> ().Play ("Battle_Dialogue1", 0, 0f);
	}

	public bool hasSpiritCollapse(){
		return isSpiritCollapse;
	}

	/// <summary>
	/// Has effect only during an active burst; the added time extends both the countdown and the
	/// buffs' remaining duration.
	/// </summary>
	public void addBurstTime(float time){
		if (energyBuffStatus) {
			burstTime += time;
			updateBurstBuff ();
		}
	}

	// 显示点券英雄头像
	public void showHeroHead(){
		playerHead.transform.Find ("man_ui(Clone)").gameObject.SetActive (false);
		// The hero head Image is looked up and given its sprite only once; later calls just show
		// it again, without reloading the sprite. If the team has no hero for this position, hero
		// id 1 is used.
		if (heroImage == null) {
			int heroId = 1;
			RoleHero hero = ClubController.singleton.matchInfo.getTeamUseHero (player.team_type, player.attribute.battlePosId);
			if (hero != null) {
				heroId = hero.heroId;
			}
			heroImage = playerHead.transform.Find ("heroHead").GetComponent<Image> ();
			heroImage.sprite = HeroInfo.getSmallHeroHead (heroId);
		} else {
			heroImage.gameObject.SetActive (true);
		}
	}

	// 显示普通头像
	public void showPlayerHead(){
		// Reverses showHeroHead; the cached hero image is kept, so a later call can show it again.
		playerHead.transform.Find ("man_ui(Clone)").gameObject.SetActive (true);
		if (heroImage) {
			heroImage.gameObject.SetActive (false);
		}
	}

}
