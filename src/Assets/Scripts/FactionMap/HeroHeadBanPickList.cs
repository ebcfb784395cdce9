/*
 * Runs the ban/pick hero grid. Start builds one HeroHeadBanPick per unlocked hero, sorted by
 * battle position, and routes every head's pointer events to this list. Hovering shows a tip or
 * the hero's info, and a manual blue click or autoSelectHeroAndClick moves the selection frame
 * through selectHero. submitHero commits the ban or pick to UI_MatchSelectHero. updateHeroList
 * then repaints every head from the blue and red ban/pick lists, while the counter i tracks the
 * next of the six ban slots.
 */
using System.Collections.Generic;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using System;

public class HeroHeadBanPickList : MonoBehaviour
{
	public GridLayoutGroup headListGrid;
	public HeroHeadBanPick heroHeadBanPickPrefab;
	public Transform selectedImage;

	//滑动到头像展示英雄信息
	public heroStatus currentSelectHero;
	public HeroHeadBanPick currentHeroHeadBanPick;

	public UI_MatchSelectHero ui_MatchSelectHero;

	public Transform enterShowHeroInfoGO;
	public HeroInfo enterShowHeroInfo;

	List<HeroHeadBanPick> headList = new List<HeroHeadBanPick> ();
	List<HeroHeadBan> heroBanList = new List<HeroHeadBan> ();

	/// <summary>
	/// Next ban slot in heroBanList; submitHero increments it after each ban, and updateHeroList
	/// plays the waiting animation on the slot it then points to.
	/// </summary>
	int i = 0;

	/// <summary>
	/// Seconds of unscaled time before an automatic select and submit; Start shortens them to 0.1
	/// and 0.2 when ClubController.testDebugOpen is set.
	/// </summary>
	float delayTime1 = 0.8f;
	float delayTime2 = 1.3f;

	public void Start ()
	{
		List<heroStatus> actualList = HeroManage.getUnLockHeroList ();

		// Orders heroes by the integer value of the battleStation member named by their lowercased
		// position, so heroes of one position sit together; Enum.Parse throws for a name with no
		// matching member.
		actualList.Sort (delegate(heroStatus a1,heroStatus a2) {

			int battleStationCompare1 = (int)Enum.Parse (typeof(battleStation), HeroManage.getHeroBattlePos(a1.heroId).ToLower ());

			int battleStationCompare2 = (int)Enum.Parse (typeof(battleStation), HeroManage.getHeroBattlePos(a2.heroId).ToLower ());

			return battleStationCompare1.CompareTo (battleStationCompare2);

		});

		foreach(heroStatus hero in actualList)
		{
			HeroHeadBanPick head = Instantiate (heroHeadBanPickPrefab);
			headList.Add (head);
			head.gameObject.SetActive (true);
			head.initData (hero);
			head.transform.SetParent (headListGrid.transform, false);

			head.setEnterExitEvent (onEnter, onExit,onClick);
		}

		// The list order, not the slot names, is the order in which successive bans fill the
		// slots.
		heroBanList.Add (transform.Find ("BAN/Blue1").GetComponent<HeroHeadBan> ());
		heroBanList.Add (transform.Find ("BAN/Red3").GetComponent<HeroHeadBan> ());
		heroBanList.Add (transform.Find ("BAN/Blue2").GetComponent<HeroHeadBan> ());
		heroBanList.Add (transform.Find ("BAN/Red2").GetComponent<HeroHeadBan> ());
		heroBanList.Add (transform.Find ("BAN/Red1").GetComponent<HeroHeadBan> ());
		heroBanList.Add (transform.Find ("BAN/Blue3").GetComponent<HeroHeadBan> ());

		heroBanList [i].GetComponent<Animator> ().Play ("HeroSelectBan2",0,0);

		if (ClubController.testDebugOpen) {
			delayTime1 = 0.1f;
			delayTime2 = 0.2f;
		}

		ui_MatchSelectHero.havePickTips.transform.SetAsLastSibling ();

	}


	void onClick(GameObject go)
	{
		// Clicks count only on blue's turn with auto ban/pick off, and only on heads still
		// selectable.
		if (ui_MatchSelectHero.currentTeam == teamType.blue && !ui_MatchSelectHero.isAutoBanPick) {
			if (go.GetComponent<HeroHeadBanPick> ().isCanSelect) {
				selectHero (go.GetComponent<HeroHeadBanPick> ());
			}
		}
	}

	void onEnter(GameObject go)
	{
		AudioCenter.playSound ("tap");

		HeroHeadBanPick currentHeroHead = go.GetComponent<HeroHeadBanPick> ();

		if (!currentHeroHead.isCanSelect) {
			//显示有英雄被禁选或者被选中
			ui_MatchSelectHero.havePickTips.gameObject.SetActive (true);
			ui_MatchSelectHero.havePickTipsAnimator.Play ("HreoSelectTips1", 0, 0);
			ui_MatchSelectHero.havePickTips.transform.localPosition = go.transform.localPosition + new Vector3 (-305, 275, 0);
			// Reason BAN, set by showGrayEffect, shows the ban text; any other reason shows the
			// other text.
			if (currentHeroHead.isCanNotSelectReason == "BAN") {
				ui_MatchSelectHero.havePickTipsText.text = CommonManage.getLanguageByID ("UI_words_466", string.Empty);
			} else {
				ui_MatchSelectHero.havePickTipsText.text = CommonManage.getLanguageByID ("UI_words_467", string.Empty);
			}
				
		} else {
			//显示英雄属性信息
			enterShowHeroInfoGO.gameObject.SetActive (true);
			enterShowHeroInfoGO.transform.SetAsLastSibling ();
			enterShowHeroInfoGO.transform.localPosition = go.transform.localPosition + new Vector3 (-245, 275, 0);
			enterShowHeroInfo.GetComponent<Animator>().Play("HeroInfo",0,0);
			enterShowHeroInfo.initData (currentHeroHead.hero);
		}

	}

	void onExit(GameObject go)
	{
		ui_MatchSelectHero.havePickTips.gameObject.SetActive (false);
		enterShowHeroInfoGO.gameObject.SetActive (false);
	}

	void selectHero(HeroHeadBanPick hero)
	{
		// During Ban the previous head is reset with showNormalEffect, which also marks it
		// selectable again, and the new head gets the current team's ban marker; the frame is cyan
		// for blue and red for red.
		if (ui_MatchSelectHero.currentAction == BanPickAction.Ban) {
			if (currentHeroHeadBanPick != null) {
				currentHeroHeadBanPick.showNormalEffect ();
			}

			if (ui_MatchSelectHero.currentTeam == teamType.blue) {
				selectedImage.GetComponent<Image> ().color = new Color32 (71, 240, 255, 255);
				hero.showBanImage (teamType.blue);
			} else {
				selectedImage.GetComponent<Image> ().color = new Color32 (255, 30, 30, 255);
				hero.showBanImage (teamType.red);
			}

		} else {

			if (ui_MatchSelectHero.currentTeam == teamType.blue) {
				selectedImage.GetComponent<Image> ().color = new Color32 (71, 240, 255, 255);
			} else {
				selectedImage.GetComponent<Image> ().color = new Color32 (255, 30, 30, 255);
			}
		}


		AudioCenter.playSound ("tap");
		currentHeroHeadBanPick = hero;
		selectedImage.gameObject.SetActive (true);
		// SetUpdate(true) runs the 0.1 s slide on unscaled time, so it still moves when
		// Time.timeScale is 0.
		selectedImage.DOLocalMove (hero.transform.localPosition, 0.1f).SetUpdate (true);

		currentSelectHero = currentHeroHeadBanPick.hero;
		ui_MatchSelectHero.calculateAttributePoints (currentSelectHero);
	}

	public void submitHero()
	{
		// The visible selection frame means a hero is selected; it is hidden at the end, so
		// submitting again without a new selection only shows a tip.
		if (!selectedImage.gameObject.activeSelf) {
			TipsManage.showDisappearTips (CommonManage.getLanguageByID ("UI_words_463", string.Empty), 1.5f);
			return;
		}

		if (!currentHeroHeadBanPick.isCanSelect) {
			TipsManage.showDisappearTips (CommonManage.getLanguageByID ("UI_words_464", string.Empty), 1.5f);
			return;
		}

		// A ban fills slot i and then advances i; a pick marks the current player's row, where
		// currentPlayerTurn counts from 1, so turn 1 is element 0.
		if (ui_MatchSelectHero.currentAction == BanPickAction.Ban) {
			AudioCenter.playSound ("HeroBan");
			heroBanList[i].showBanHero (currentSelectHero);
			i++;
			ui_MatchSelectHero.currentBanPickInfo.doBan (currentSelectHero);
		} else {
			AudioCenter.playSound ("HeroSelect");
			ui_MatchSelectHero.currentPlayerObjectList [ui_MatchSelectHero.currentPlayerTurn - 1].transform.Find ("BGSelected").gameObject.SetActive (true);
			ui_MatchSelectHero.currentBanPickInfo.doPick (currentSelectHero);
		}

		ui_MatchSelectHero.triggerUnlockLineUp ();

		ui_MatchSelectHero.doBanPick (currentSelectHero);

		updateHeroList ();

		selectedImage.gameObject.SetActive (false);

	}

	public void updateHeroList()
	{
		// Resets each head, then applies the first matching state: blue ban, red ban, blue pick,
		// red pick, else a gray overlay. Banned and picked heads animate out and are deactivated,
		// so the grid layout closes up around them.
		if (ui_MatchSelectHero.currentAction == BanPickAction.Ban) {
			foreach (HeroHeadBanPick hero in headList) {
				hero.showNormalEffect ();
				if (HeroManage.blueBanPickInfo.banHeroList.Contains (hero.hero)) {
					hero.showBanEffect (teamType.blue);
				} else if (HeroManage.redBanPickInfo.banHeroList.Contains (hero.hero)) {
					hero.showBanEffect (teamType.red);
				} else if (HeroManage.blueBanPickInfo.pickHeroList.Contains (hero.hero)) {
					hero.showPickEffect (teamType.blue);
				} else if (HeroManage.redBanPickInfo.pickHeroList.Contains (hero.hero)) {
					hero.showPickEffect (teamType.red);
				} 
				//BAN阶段 被ban完的位置标灰
				else if (ui_MatchSelectHero.currentBanPickInfo.isBanBattlePosMax (HeroManage.getHeroBattlePos (hero.hero.heroId)) && ui_MatchSelectHero.currentTeam == teamType.blue) {
					hero.showGrayEffect ("BAN");
				}
			}

			heroBanList [i].GetComponent<Animator> ().Play ("HeroSelectBan2", 0, 0f);
		} else { //PICK阶段 标灰
			foreach (HeroHeadBanPick hero in headList) {
				hero.showNormalEffect ();
				if (HeroManage.blueBanPickInfo.banHeroList.Contains (hero.hero)) {
					hero.showBanEffect (teamType.blue);
				} else if (HeroManage.redBanPickInfo.banHeroList.Contains (hero.hero)) {
					hero.showBanEffect (teamType.red);
				} else if (HeroManage.blueBanPickInfo.pickHeroList.Contains (hero.hero)) {
					hero.showPickEffect (teamType.blue);
				} else if (HeroManage.redBanPickInfo.pickHeroList.Contains (hero.hero)) {
					hero.showPickEffect (teamType.red);
				}  
				//PICK阶段 先挑选的位置标灰
				else if (ui_MatchSelectHero.currentBanPickInfo.pickPosList.Contains (HeroManage.getHeroBattlePos (hero.hero.heroId))) {
					hero.showGrayEffect ("PICK");
				}
			}
		}
	}


	public void autoSelectHeroAndClick(heroStatus autoHero)
	{
		foreach (HeroHeadBanPick heroBP in headList) {
			// Each matching head gets selectHero after delayTime1 and submitHero after delayTime2,
			// so the frame is seen before the commit; with no matching head nothing is scheduled.
			if (heroBP.hero.heroId == autoHero.heroId) {
				StartCoroutine (CommonManage.DelayToInvokeDoUnscaleTime (() => {
					selectHero(heroBP);
				}
					, delayTime1));
				StartCoroutine (CommonManage.DelayToInvokeDoUnscaleTime (() => {
					submitHero();
				}
					, delayTime2));
			}
		}
	}

}
