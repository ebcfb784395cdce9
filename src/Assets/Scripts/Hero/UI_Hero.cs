/*
 * Hero gallery window with filter buttons and a lineup tab. Start creates one HeroInfo per
 * unlocked hero. It hides the Strengthen and Weaken filters when every hero has status 0, applies
 * the ALL filter, and fills the lineup list. showAllHeroList shows or hides cards by status or
 * role and moves the marker to the pressed filter. showTab enables the named tab. Buttons are
 * found by the name "Button_" plus the filter or tab name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using DashFight;
using LitJson;

public class UI_Hero : UI_Base {


	public Text heroVersionText;
	public Transform heroScrollViewContent;
	public GameObject heroInfoPrefab;
	public Button[] buttonList;
	public Image selectedImage;

	public Button[] tabButtonList;
	public GameObject[] tabList;

	public Transform lineupScrollViewContent;
	public GameObject lineUpPrefab;

	bool isInit = false;
	List<HeroInfo> heroList = new List<HeroInfo>();

	public override void Start() {
		base.Start();
		showGrayFloor(0);
		heroVersionText.text = HeroManage.getHeroVersion() + CommonManage.getLanguageByID("UI_words_266");

		// Set once any hero's status is not 0, meaning strengthened or weakened.
		bool hasNoNormal = false;
		foreach (heroStatus status in HeroManage.getUnLockHeroList()) {
			GameObject go = Instantiate(heroInfoPrefab);
			go.transform.SetParent(heroScrollViewContent,false);
			HeroInfo hero = go.GetComponent<HeroInfo>();
			heroList.Add(hero);
			hero.initData(status);
			if (status.status != 0) {
				hasNoNormal = true;
			}
		}


		if (!hasNoNormal) {
			getButton("Strengthen").gameObject.SetActive(false);
			getButton("Weaken").gameObject.SetActive(false);
		}

		showAllHeroList("ALL");
		initLineUpData();

	}

	private void initLineUpData() {
		int i = 1;
		foreach (JSONNode jsonData in HeroManage.getUnlockLineUpList()) {
			GameObject go = Instantiate(lineUpPrefab);
			go.transform.SetParent(lineupScrollViewContent, false);
			var script = go.GetComponent<HeroLineUp>();
			// i numbers the lineups 1, 2, 3 in list order.
			script.initData(jsonData["lineup_id"].AsInt,i++);
		}
	}



	public void showAllHeroList(string type) {
		// isInit skips the marker tween on the first call from Start.
		if (isInit) {
			selectedImage.transform.DOLocalMove(getButton(type).transform.localPosition, 0.1f).SetUpdate(true);
		}
		HeroInfo newHeroInfo = null;
		foreach(HeroInfo script in heroList) {
			heroStatus status = script.heroStatus;
			bool is_filter = false;
			// Strengthen keeps status 1, Weaken keeps -1, and TOP, JUN, MID, ADC and SUP keep
			// heroes whose hero_role matches. Any other type, ALL included, keeps every card.
			if (type == "Strengthen"  && status.status != 1) {
				is_filter = true;
			}
			if (type == "Weaken" && status.status != -1) {
				is_filter = true;
			}
			if (type == "TOP" && HeroManage.config[status.heroId]["hero_role"].ToString() != "TOP") {
				is_filter = true;
			}
			if (type == "JUN" && HeroManage.config[status.heroId]["hero_role"].ToString() != "JUN") {
				is_filter = true;
			}
			if (type == "MID" && HeroManage.config[status.heroId]["hero_role"].ToString() != "MID") {
				is_filter = true;
			}
			if (type == "ADC" && HeroManage.config[status.heroId]["hero_role"].ToString() != "ADC") {
				is_filter = true;
			}
			if (type == "SUP" && HeroManage.config[status.heroId]["hero_role"].ToString() != "SUP") {
				is_filter = true;
			}
			if (is_filter) {
				script.gameObject.SetActive(false);
			} else {
				script.gameObject.SetActive(true);
			}

			// If several heroes unlocked in the current version, the last one in heroList is the
			// one moved to the front and marked New.
			if (script.heroStatus.unlockVersion == ClubController.singleton.heroVersion) {
				newHeroInfo = script;
			}
		}

		if (newHeroInfo != null) {
			newHeroInfo.transform.SetAsFirstSibling();
			newHeroInfo.transform.Find("New").gameObject.SetActive(true);
		}

		// The new-hero red point is cleared on every filter change, not only the first.
		RedPointManage.clearRedPoint(redPointType.NewUnlockHero);
		isInit = true;
	}

	public void showTab(string name ) {

		foreach(Button button in tabButtonList) {
			// The matching tab button is made non-interactable to mark it active. Tab objects
			// themselves are matched by the bare name.
			if(button.name == "Button_" + name) {
				button.interactable = false;
			}
			else {
				button.interactable = true;
			}
		}

		foreach(GameObject go in tabList) {
			if(go.name == name) {
				go.gameObject.SetActive(true);
			}
			else {
				go.gameObject.SetActive(false);
			}
		}
	}


	/// <summary>
	/// Returns null when no filter button has that name.
	/// </summary>
	private Button getButton(string name) {
		foreach (Button button in buttonList) {
			if (button.name == "Button_" + name) {
				return button;
			}
		}
		return null;
	}

	private Button getTabButton(string name) {
		foreach (Button button in tabButtonList) {
			if (button.name == "Button_" + name) {
				return button;
			}
		}
		return null;
	}

	/// <summary>
	/// Its parameters fit a pointer callback; it destroys the window.
	/// </summary>
	void onClose(GameObject go, PointerEventData eventData) {
		DestroyUI();
	}
}
