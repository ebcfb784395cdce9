/*
 * Pop-up list of a player's unlocked heroes, opened beside a player on the left or right side.
 * show clears the list, then adds one HeroInfo per hero, each wrapped in a new RectTransform
 * object and scaled to 0.75. A banned hero shows its ban state, otherwise a picked hero shows its
 * pick state. The background height then grows with the hero count. The panel is placed on the
 * requested side with the arrow at the given height, scrolled to the top, and faded in. Its tweens
 * use SetUpdate(true), so they run even while Time.timeScale is 0.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using XEngine.BehaviorTree;
using UnityEngine.EventSystems;

public class HeroPool : MonoBehaviour {

	public HeroInfo heroInfoPrefab;
	public Transform heroListContent;
	public Image leftArrow;
	public Image rightArrow;
	public Transform heroTransform;
	public Transform contentTransform;
	public RectTransform BG;

	/// <summary>
	/// Fixed part of the background height; bgHeightOne is added once per row of heroes.
	/// </summary>
	float bgHeight = 44;
	float bgHeightOne = 125;

	void Start() {
	}

	public void show(RoleAttribute attribute, LeftOrRight lr, float y) {
		gameObject.SetActive(true);

		CommonManage.removeAllChild(heroListContent.gameObject);
		int i = 0;
		foreach (RoleHero roleHero in attribute.getUnlockHeroList()) {
			GameObject hero_view = new GameObject();
			hero_view.AddComponent<RectTransform>();
			hero_view.transform.SetParent(heroListContent, false);
			HeroInfo info = Instantiate(heroInfoPrefab);
			info.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
			info.initData(roleHero, true);
			info.transform.SetParent(hero_view.transform, false);
			// Ban is checked first, so a hero that is both banned and picked shows only the ban
			// state.
			if (HeroManage.isBeBan(roleHero.heroId)) {
				info.showBanStatus();
			}
			else if (HeroManage.isBePick(roleHero.heroId)) {
				info.showPickStatus();
			}
			info.proficiencyImage.transform.localPosition += new Vector3(-120,-40, 0);
			info.proficiencyImage.transform.localScale *= 2f;

			i++;
		}

		// One row per two heroes, rounded up. Example: 5 heroes give 3 rows, so the height is 44 +
		// 3 * 125 = 419.
		int mod = Mathf.CeilToInt(i/2f);
		BG.sizeDelta = new Vector2(BG.sizeDelta.x, bgHeight + (mod * bgHeightOne));

		// Content and hero are set on the requested side, then the hero tweens a further 20
		// outward over 0.2 s, and only the arrow on that side is shown.
		if (lr == LeftOrRight.left) {
			contentTransform.localPosition = new Vector3(-60, contentTransform.localPosition.y,0);
			heroTransform.localPosition = new Vector3(-20, heroTransform.localPosition.y, 0);
			heroTransform.DOBlendableLocalMoveBy(new Vector3(-20, 0, 0), 0.2f).SetUpdate(true);
			leftArrow.gameObject.SetActive(true);
			rightArrow.gameObject.SetActive(false);
		}
		else {
			contentTransform.localPosition = new Vector3(60, contentTransform.localPosition.y, 0);
			heroTransform.localPosition = new Vector3(20, heroTransform.localPosition.y, 0);
			heroTransform.DOBlendableLocalMoveBy(new Vector3(20, 0, 0), 0.2f).SetUpdate(true);
			leftArrow.gameObject.SetActive(false);
			rightArrow.gameObject.SetActive(true);
		}
		// y positions both arrows, including the hidden one.
		leftArrow.transform.localPosition = new Vector3(leftArrow.transform.localPosition.x, y, 0);
		rightArrow.transform.localPosition = new Vector3(rightArrow.transform.localPosition.x, y, 0);
		// A normalized vertical position of 1 is the top of the ScrollRect, and a duration of 0
		// jumps there at once.
		heroListContent.transform.parent.GetComponent<ScrollRect>().DOVerticalNormalizedPos(1, 0).SetUpdate(true);
		GetComponent<CanvasGroup>().alpha = 0;
		GetComponent<CanvasGroup>().DOFade(1, 0.5f).SetUpdate(true);
	}

	/// <summary>
	/// Its parameters fit a pointer callback; it only hides the panel.
	/// </summary>
	public void unShow(GameObject go, PointerEventData eventData) {
		gameObject.SetActive(false);
	}

}
