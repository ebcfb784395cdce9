/*
 * Builds the weekly hero update report. Start sets the title and looks up the new hero for the
 * club's hero version. initData then fills in the new hero's intro, quote and name, and stacks two
 * groups of hero cards in one column: strengthened heroes (status 1), then weakened heroes (status
 * -1). The weaken title and next-week tips are placed 10 below the last card before them, and the
 * panel is resized to fit. Start must run first, since initData reads newHeroStatus.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using Tangzx.ABSystem;

public class HeroUpdateReport : MonoBehaviour {

	public Text titleText;

	public HeroInfo newHeroInfo;//本周新英雄
	public Text newHeroDesc;//本周新英雄简介
	public Text newHeroOneWord;//本周新英雄英雄一言
	public Text newHeroName;//本周新英雄英雄名字

	public HeroInfo heroInfoPrefab;
	public GameObject newHeroGO;
	public GameObject updateHeroListGO;
	public Transform weakenTitle;
	public Transform nextWeekTips;

	heroStatus newHeroStatus;
	JSONNode newHeroNode;

	void Start() {
		titleText.text = HeroManage.getHeroVersion() + CommonManage.getLanguageByID("UI_words_273");

		newHeroStatus = HeroManage.getNewHero(ClubController.singleton.heroVersion);


		initData();
	}

	public void initData() {
		// With a new hero, the list moves down 502 from its current place to make room for that
		// section. Without one, it is set to y 520.
		if (newHeroStatus != null) {
			newHeroNode = HeroManage.getHeroNode( newHeroStatus.heroId);
			newHeroGO.gameObject.SetActive(true);
			newHeroInfo.initData(newHeroStatus);
			newHeroDesc.text = CommonManage.getLanguageByID((string)newHeroNode["L_hero_introduce"]);
			newHeroOneWord.text = CommonManage.getLanguageByID((string)newHeroNode["L_hero_dialogue"]);
			newHeroName.text = "—— " + CommonManage.getLanguageByID((string)newHeroNode["L_hero_name"]);
			updateHeroListGO.transform.localPosition -= new Vector3(0,502,0);
		} else {
			updateHeroListGO.transform.localPosition = new Vector3(0, 520, 0);
		}



		// i keeps counting across both loops, so weakened cards continue below the strengthened
		// ones. y tracks the bottom edge of the last card placed.
		int i = 0;
		float y = 0;
		foreach(heroStatus status in HeroManage.allHeroList) {
			if(status.status == 1) {
				HeroInfo newInfo = Instantiate(heroInfoPrefab);
				newInfo.gameObject.SetActive(true);
				newInfo.initData(status);
				newInfo.transform.SetParent(updateHeroListGO.transform, false);
				// Example with the prefab at y 0: cards sit at 0 and -105, and y becomes -105 - 97
				// = -202.
				newInfo.transform.localPosition -= new Vector3(0, i*105, 0);
				y = newInfo.transform.localPosition.y - 97f;
				i++;
			}
		}


		// If no hero has status 1, y is still 0 and the title goes to -10.
		weakenTitle.transform.localPosition = new Vector3(0,y - 10, 0);

		foreach (heroStatus status in HeroManage.allHeroList) {
			if (status.status == -1) {
				HeroInfo newInfo = Instantiate(heroInfoPrefab);
				newInfo.gameObject.SetActive(true);
				newInfo.initData(status);
				newInfo.transform.SetParent(updateHeroListGO.transform, false);
				// The extra 40 leaves space for the weaken title between the two groups.
				newInfo.transform.localPosition -= new Vector3(0, 40 + i * 105, 0);
				y = newInfo.transform.localPosition.y - 97f;
				i++;
			}
		}

		nextWeekTips.transform.localPosition = new Vector3(0,y - 10, 0);


		// Height grows with how far the tips and list sit below the origin, plus 650. The panel
		// then moves to y -1000.
		GetComponent<RectTransform>().sizeDelta = new Vector2(497, -nextWeekTips.transform.localPosition.y - updateHeroListGO.transform.localPosition.y + 650);
		transform.localPosition = new Vector3(0,-1000,0);
		
	}
}
