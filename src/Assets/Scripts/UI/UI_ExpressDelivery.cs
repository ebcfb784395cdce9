/*
 * Runs the delivery screen where stored boxes and gift items are opened for cards. Start shows the
 * two counts, pauses the bg1 animator and begins two idle loops that replay each box's animation
 * every 2.5 s while that box has stock and no card group exists. A click on a slot is debounced,
 * plays the bg rotation and a sound, then calls dropBox, which spawns an opening animation on the
 * 3D canvas and calls openItem. openItem spends one item and builds a card group from the matching
 * card list. startCardAnimation and endOpen are the later steps that play the cards and restore
 * the background.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class UI_ExpressDelivery : UI_Base
{
	public Button closeButton;
	public Text item1Text;
	public Text item2Text;

	public GameObject bg;
	public GameObject bg1;
	public Image countImage1;
	public Image countImage2;
	public GameObject cardGroupPrefab;

	private GameObject item1Animation;
	/// <summary>
	/// Assigned only in openItem. Once it is set, neither idle loop plays its box animation again,
	/// and startCardAnimation needs it to be set.
	/// </summary>
	private card_group current_card_group;

	public Animator box1Animator;
	public Animator box2Animator;

	public override void Start ()
	{
		base.Start ();
		showGrayFloor (0);
		EventTriggerListener.Get (closeButton.gameObject).onClick = onClose;
		refreshCount ();
		// The bg1 animator stays frozen until dropBox sets its speed to 1, and endOpen freezes it
		// again.
		bg1.GetComponent<Animator> ().speed = 0;

		// The two idle checks start half a second apart so the boxes animate out of step.
		StartCoroutine (CommonManage.DelayToInvokeDoUnscaleTime (() => {
			checkBox1Animation();
		}, 0.5f));

		StartCoroutine (CommonManage.DelayToInvokeDoUnscaleTime (() => {
			checkBox2Animation();
		}, 1f));
	}

	public void checkBox1Animation(){
		if (ItemManage.getItemCount (1, itemType.res) > 0 && current_card_group == null) {
			box1Animator.Play ("box1");
		}

		// This reschedules itself every 2.5 s whatever the outcome, so the check keeps running
		// while the component runs coroutines.
		StartCoroutine (CommonManage.DelayToInvokeDoUnscaleTime (() => {
			checkBox1Animation();
		}, 2.5f));
	}

	public void checkBox2Animation(){
		if (ItemManage.getItemCount (2, itemType.res) > 0 && current_card_group == null) {
			box2Animator.Play ("box2");
		}

		StartCoroutine (CommonManage.DelayToInvokeDoUnscaleTime (() => {
			checkBox2Animation();
		}, 2.5f));
	}

	public void clickShop(){
		GameObject obj = uiController.showNode (UI_NODE.UI_Shop);
		obj.GetComponent<UI_Shop> ().setUI_ExpressDelivery (this);
	}

	/// <summary>
	/// Each accepted click locks input for 0.5 s, and this includes clicks that are then rejected
	/// for an empty count.
	/// </summary>
	private bool canClick = true;
	public void clickMenu(int itemId){
		if (!canClick) {
			return;
		}
		canClick = false;
		StartCoroutine (CommonManage.DelayToInvokeDoUnscaleTime (() => {
			canClick = true;
		}, 0.5f));

		if (itemId == 1 && ItemManage.getItemCount (itemId, itemType.res) == 0) {
			TipsManage.shakeTips (countImage1.transform);
			return;
		} else if (itemId == 2 && ItemManage.getGiftItemCount () == 0) {
			TipsManage.shakeTips (countImage2.transform);
			return;
		} else {
			// The steps run in order: Rotate1 starts now, the sound plays at 0.17 s and dropBox
			// runs at 0.3 s.
			bg.GetComponent<Animator> ().Play ("Rotate1");
			if (itemId == 1) {
				StartCoroutine (CommonManage.DelayToInvokeDoUnscaleTime (() => {
					AudioCenter.playSound("box1");
				}, 0.17f));
			} else if (itemId == 2) {
				StartCoroutine (CommonManage.DelayToInvokeDoUnscaleTime (() => {
					AudioCenter.playSound("box3");
				}, 0.17f));
			}
			StartCoroutine (CommonManage.DelayToInvokeDoUnscaleTime (() => {
				dropBox (itemId);
			}, 0.3f));
		}
	}

	public void dropBox(int itemId){
		bg1.GetComponent<Animator> ().speed = 1;
		//itemId 1库store  2为爱心
		if (itemId == 1) {
			GameObject obj = (GameObject)Resources.Load ("Animation/BoxOpenPrefab");
			item1Animation = GameObject.Instantiate (obj);
			item1Animation.transform.SetParent (uiController.canvas3D);
			item1Animation.transform.localScale = Vector3.one * 3;
			item1Animation.transform.localPosition = new Vector3 (0, 0, 1300);
			item1Animation.transform.Find ("BoxOpen").GetComponent<AnimationController> ().setUI_ExpressDelivery (this);
			openItem (itemId);
		} else if (itemId == 2) {
			GameObject obj = (GameObject)Resources.Load ("Animation/GiftOpenPrefab");
			item1Animation = GameObject.Instantiate (obj);
			item1Animation.transform.SetParent (uiController.canvas3D);
			item1Animation.transform.localScale = Vector3.one * 3;
			item1Animation.transform.localPosition = new Vector3 (0, 0, 1300);
			item1Animation.transform.Find ("GiftOpen").GetComponent<AnimationController> ().setUI_ExpressDelivery (this);
			// Opens the lowest gift id, so openItem spends and draws cards for that id rather than
			// for 2.
			openItem (ItemManage.getMinGiftItemId());
		}
	}

	public void openItem(int itemId){
		// The count drops and the labels update before the card list is fetched.
		ItemManage.reduceItem (itemId, itemType.res, 1);
		refreshCount ();

		List<int> dataList = new List<int> ();
		if (itemId == 1) {
			dataList = ItemManage.getExpressCardList ();
		} else {
			dataList = ItemManage.getGiftCardList (itemId);
		}

		GameObject obj = GameObject.Instantiate (cardGroupPrefab);
		obj.transform.SetParent (uiController.canvas3D);
		obj.transform.localScale = Vector3.one;
		// The card group is placed where bg sits on the canvas.
		obj.transform.localPosition = bg.transform.localPosition;
		current_card_group = obj.GetComponent<card_group> ();
		current_card_group.initWithData (dataList);
		current_card_group.setUI_ExpressDelivery (this);
	}

	/// <summary>
	/// Only valid after openItem has created a card group.
	/// </summary>
	public void startCardAnimation(){
		current_card_group.startAnimation ();
	}

	public void endOpen(){
		bg.SetActive (true);
		bg1.GetComponent<Animator> ().speed = 0;
		bg.GetComponent<Animator> ().Play ("Rotate2");
	}

	public void refreshCount(){
		item1Text.text = ItemManage.getItemCount (1, itemType.res).ToString ();
		item2Text.text = ItemManage.getGiftItemCount ().ToString ();
	}
}
