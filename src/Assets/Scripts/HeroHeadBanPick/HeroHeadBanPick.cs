/*
 * Represents one hero in the ban/pick grid. initData loads the portrait and a position badge, the
 * show methods switch its overlays and selectability, and pointer enter, exit and click go to
 * callbacks set by setEnterExitEvent. isCanSelect is cleared by the ban, pick and gray effects and
 * restored only by showNormalEffect, while isCanNotSelectReason is set only by showGrayEffect.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class HeroHeadBanPick : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler,IPointerClickHandler
{
	public Image headImage;
	public Image posImage;

	public Image pickImage;
	public Image banImage;
	public Image grayImage;

	public Sprite redSelectSprite;

	public heroStatus hero;

	System.Action<GameObject> enterCallBack;
	System.Action<GameObject> exitCallBack;
	System.Action<GameObject> clickCallBack;

	public bool isCanSelect = true;
	public string isCanNotSelectReason = string.Empty;

	public void initData(heroStatus hero)
	{
		this.hero = hero;

		Sprite headSprite = Resources.Load<Sprite> ("UI/champion/head"+hero.heroId);

		headImage.sprite = headSprite;

		// battleStation values are treated as starting at 1, so subtracting 1 indexes
		// battleStationSubscriptSprites; a position parsing to 1 uses sprite 0.
		int posIndex = (int)Enum.Parse (typeof(battleStation), HeroManage.getHeroBattlePos(hero.heroId).ToLower ()) - 1;
	
		posImage.sprite = UIController.singleton.battleStationSubscriptSprites [posIndex];
	}

	public void showBanImage(teamType team)
	{
		banImage.gameObject.SetActive (true);

		if (team == teamType.blue) {
			//蓝方ban位
			transform.Find ("root/ban").GetComponent<Image> ().sprite = Resources.Load<Sprite> ("UI/Game_panel24_52");
		} else {
			//红方ban位
			transform.Find ("root/ban").GetComponent<Image> ().sprite = Resources.Load<Sprite> ("UI/Game_panel24_53");
		}
	}
		
	public void showBanEffect(teamType team)
	{
		isCanSelect = false;

		// isCanSelect is cleared even for an inactive head; the animation and coroutine are
		// skipped because StartCoroutine cannot run on an inactive GameObject.
		if (!gameObject.activeSelf) {
			return;
		}

		transform.Find ("root").GetComponent<Animator> ().Play ("HeroSelect3_1",0,0);

		// Hides the head 0.3 s of unscaled time later, after the ban animation plays.
		StartCoroutine (CommonManage.DelayToInvokeDoUnscaleTime (() => {
			gameObject.SetActive(false);
			}, 0.3f));


	}

	public void showPickEffect(teamType team)
	{
		isCanSelect = false;

		if (team == teamType.blue) {
			pickImage.gameObject.SetActive (true);
		} else {
			// Red swaps in redSelectSprite while blue keeps whatever sprite pickImage already has,
			// so once set to red it stays red.
			pickImage.sprite = redSelectSprite;
			pickImage.gameObject.SetActive (true);
		}

		if (!gameObject.activeSelf) {
			return;
		}
		transform.Find ("root").GetComponent<Animator> ().Play ("HeroSelect3_2",0,0);

		StartCoroutine (CommonManage.DelayToInvokeDoUnscaleTime (() => {
			gameObject.SetActive(false);
		}, 0.5f));

	}

	public void showGrayEffect(string reason)
	{
		isCanSelect = false;
		isCanNotSelectReason = reason;

		grayImage.gameObject.SetActive (true);

	}

	public void showNormalEffect()
	{
		isCanSelect = true;

		banImage.gameObject.SetActive (false);
		pickImage.gameObject.SetActive (false);
		grayImage.gameObject.SetActive (false);

	}

	public void setEnterExitEvent(System.Action<GameObject> enterCallBack,System.Action<GameObject> exitCallBack,System.Action<GameObject> clickCallBack)
	{
		this.enterCallBack = enterCallBack;
		this.exitCallBack = exitCallBack;
		this.clickCallBack = clickCallBack;
	}

	public void OnPointerEnter (PointerEventData eventData)
	{
		if (enterCallBack != null) {
			enterCallBack (this.gameObject);
		}
	}

	public void OnPointerExit (PointerEventData eventData)
	{
		if (exitCallBack != null) {
			exitCallBack (this.gameObject);
		}
	}

	public void OnPointerClick (PointerEventData eventData)
	{
		if (clickCallBack != null) {
			clickCallBack (this.gameObject);
		}
	}
}
