/*
 * Shows a report on a phone screen, with the current time, a random battery level and an opening
 * animation. After that it shows the hero content for id 0, or otherwise a scrolling article built
 * from a report node. The article's texts are filled with team, day and player placeholders and
 * stacked top to bottom by each text's preferred height. Delays use unscaled time and the DOTween
 * fades use SetUpdate(true), so the sequence plays regardless of timeScale. Clicks close the
 * report only after four seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using LitJson;
using System;
using DG.Tweening;

public class UI_Report : UI_Base {

	public Text titleText;
	public Text abstractText;
	public Text content1Text;
	public Image reportImage;
	public Text content2Text;
	public Text content3Text;
	public Image reportTailImage;

	public Text timeText;
	public Text electricityText;
	public Image electricityPercentImage;

	public Animator phoneAnimator;
	public Animator phoneLoadingAnimator;
	public GameObject scrollViewContent;

	public GameObject heroContent;

	/// <summary>
	/// Becomes true four unscaled seconds after Start; onClick ignores taps until then.
	/// </summary>
	bool canClick;

	public override void Start () {
		base.Start ();
		showGrayFloor (0);

		StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(()=>{
			canClick = true;
		}, 4));
	}

	// 初始化玩家数据
	public void initWithData(int id){
		// The clock is the five uitop time fields joined without separators.
		timeText.text = uiController.uitop.TimeList[0].text +uiController.uitop.TimeList[1].text +uiController.uitop.TimeList[2].text +uiController.uitop.TimeList[3].text+uiController.uitop.TimeList[4].text;
		// The int form of Random.Range excludes 100, so the battery shows 1% to 99%.
		int value = UnityEngine.Random.Range(1, 100);
		electricityText.text = value + "%";
		electricityPercentImage.fillAmount = value / 100f;

		// id 0 shows the hero content and returns before any report node is read.
		if (id == 0) {
			phoneAnimator.Play ("PhoneIn", 0, 0);
			phoneLoadingAnimator.gameObject.SetActive (false);
			// The loading animation starts a third of a second in and is replaced by the content
			// at two seconds.
			StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(()=>{
				
				phoneLoadingAnimator.gameObject.SetActive (true);
				phoneLoadingAnimator.Play ("PhoneLoading", 0, 0);
			}, 0.33333333f));

			StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(()=>{
				phoneLoadingAnimator.gameObject.SetActive (false);
				heroContent.gameObject.SetActive (true);
				heroContent.GetComponent<CanvasGroup>().alpha = 0;
				heroContent.GetComponent<CanvasGroup>().DOFade (1, 0.5f).SetUpdate (true);
			}, 2));
			return;
		}

		JSONNode node = ReportManage.getReportNode (id);
		titleText.text = CommonManage.getLanguageByID ((string)node ["L_report_title"]);
		abstractText.text = CommonManage.getLanguageByID ((string)node ["L_report_des1"]);
		content1Text.text = CommonManage.getLanguageByID ((string)node ["L_report_des2"]).ToString ().Replace ("%s", clubController.teamName);
		content2Text.text = CommonManage.getLanguageByID ((string)node ["L_report_des3"]).ToString ().Replace ("%s", clubController.teamName);
		content3Text.text = CommonManage.getLanguageByID ((string)node ["L_report_des4"]).ToString ().Replace ("%s", clubController.teamName);
		content1Text.text = content1Text.text.Replace ("%t", clubController.winChampionshipDay.ToString());
		content2Text.text = content2Text.text.Replace ("%t", clubController.winChampionshipDay.ToString());
		content3Text.text = content3Text.text.Replace ("%t", clubController.winChampionshipDay.ToString());

		// playerList must hold at least five entries: %p1 comes from index 0 or 1, and %p2 from
		// index 2 to 4.
		RoleAttribute attribute1 = clubController.playerList [UnityEngine.Random.Range(0, 2)];
		RoleAttribute attribute2 = clubController.playerList [UnityEngine.Random.Range(2, 5)];
		content1Text.text = content1Text.text.Replace ("%p1", attribute1.nickname);
		content2Text.text = content2Text.text.Replace ("%p1", attribute1.nickname);
		content3Text.text = content3Text.text.Replace ("%p1", attribute1.nickname);
		content1Text.text = content1Text.text.Replace ("%p2", attribute2.nickname);
		content2Text.text = content2Text.text.Replace ("%p2", attribute2.nickname);
		content3Text.text = content3Text.text.Replace ("%p2", attribute2.nickname);
		// Moves the PS onto its own indented line.
		content3Text.text = content3Text.text.Replace ("PS：", "\n       PS：");



		reportImage.sprite = Resources.Load<Sprite>("UI/"+(string)node ["report_pic"]);

		// Width is fixed at 468 before preferredHeight is read, because the wrapped height depends
		// on it.
		content1Text.GetComponent<RectTransform> ().sizeDelta = new Vector2 (468, content1Text.preferredHeight);

		// Each block sits 25 below the bottom of the text above it. content2 instead sits a fixed
		// 245 below the image's position.
		reportImage.transform.localPosition = new Vector3 (0, content1Text.transform.localPosition.y -content1Text.preferredHeight - 25, 0);

		content2Text.transform.localPosition = new Vector3 (0, reportImage.transform.localPosition.y-245, 0);

		content2Text.GetComponent<RectTransform> ().sizeDelta = new Vector2 (468, content2Text.preferredHeight);

		content3Text.transform.localPosition = new Vector3 (0, content2Text.transform.localPosition.y -content2Text.preferredHeight - 25, 0);
		content3Text.GetComponent<RectTransform> ().sizeDelta = new Vector2 (468, content3Text.preferredHeight);

		reportTailImage.transform.localPosition = new Vector3 (0, content3Text.transform.localPosition.y -content3Text.preferredHeight - 25, 0);

		// Content height comes from the tail's depth: a tail at y -1200 gives 1593.5, and the
		// content is 300 taller, at 1893.5.
		float sizeY = -reportTailImage.transform.localPosition.y + 393.5f;

		scrollViewContent.GetComponent<RectTransform> ().sizeDelta = new Vector2 (491, sizeY + 300);
		scrollViewContent.transform.localPosition = new Vector3 (0, -1000, 0);


		phoneAnimator.Play ("PhoneIn", 0, 0);
		phoneLoadingAnimator.gameObject.SetActive (false);
		StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(()=>{
			phoneLoadingAnimator.gameObject.SetActive (true);
			phoneLoadingAnimator.Play ("PhoneLoading", 0, 0);
		}, 0.33333333f));

		StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(()=>{
			// Activates the scroll view's parent, then fades the content from 0 to 1 over 0.5
			// seconds.
			scrollViewContent.transform.parent.gameObject.SetActive (true);
			scrollViewContent.GetComponent<CanvasGroup> ().alpha = 0;
			scrollViewContent.GetComponent<CanvasGroup> ().DOFade (1, 0.5f).SetUpdate (true);
		}, 2));
	}

	public void onClick(){
		if (!canClick) {
			return;
		}
		DestroyUI ();
	}
}
