/*
 * Shows a list of dialogue lines one per click, then destroys itself. initData must run first: it
 * stores the lines and the finish callback, routes clicks on the whole object to onClick and shows
 * the first line. Each later click advances through showNextDialogue until the last line is on
 * screen, and the next click ends the dialogue. showTwoButton gives another exit, where either
 * button destroys the panel and runs its stored action.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class EventDialogueGuide : MonoBehaviour
{
	public Text dialogueText;

	public Animator dialogueChangeAnimator;

	public Button button1;

	public Button button2;

	public Sprite[] Image1List;

	public Sprite[] Image2List;

	public Sprite[] Image3List;

	public Image Image1;

	public Image Image2;

	public Image Image3;

	private List<string> dialogueList;

	private int dialogueCount;

	/// <summary>
	/// Count of lines shown so far, starting at 1, so the visible line is dialogueList[currentCount
	/// - 1].
	/// </summary>
	private int currentCount;

	private Action showFinishCallBack;

	private Action button1Action;

	private Action button2Action;

	public void initData(List<string> dialogueList, Action showFinishCallBack, int npc_id = 1)
	{
		this.dialogueList = dialogueList;
		dialogueCount = dialogueList.Count;
		this.showFinishCallBack = showFinishCallBack;
		EventTriggerListener.Get(base.gameObject).onClick = onClick;
		showNextDialogue();
		base.transform.Find("ImageName/Text").GetComponent<Text>().text = RoleManage.getNpc2Name(npc_id);
		// Id 2 shows only the NPC_Guide1 portrait, id 1 is decided by the config flag, and any
		// other id leaves the portraits as they are.
		if (npc_id == 2)
		{
			base.transform.Find("mask/NPC_Guide1").gameObject.SetActive(true);
			base.transform.Find("mask/NPC_Guide0").gameObject.SetActive(false);
			base.transform.Find("mask/NPC_Guide2").gameObject.SetActive(false);
		}
		else if (npc_id == 1)
		{
			if (ConfigManage.isUseXiaoCang)
			{
				showXiaoCangImage();
			}
			else
			{
				showOtherImage();
			}
		}
	}

	public void onClick(GameObject go, PointerEventData eventData)
	{
		// Equality means the last line is already showing: with 3 lines, the fourth click closes.
		// Destroy takes effect at the end of the frame, so the callback still runs.
		if (currentCount == dialogueCount)
		{
			UnityEngine.Object.Destroy(base.gameObject);
			if (showFinishCallBack != null)
			{
				showFinishCallBack();
			}
		}
		else
		{
			showNextDialogue();
		}
	}

	public void showXiaoCangImage()
	{
	}

	public void showOtherImage()
	{
	}

	private void showNextDialogue()
	{
		currentCount++;
		// From the second line on, the change animation restarts and the text swaps 0.3 s later in
		// unscaled time, so the swap lands during the animation even while paused.
		if (currentCount > 1)
		{
			dialogueChangeAnimator.Play("DialogueText", 0, 0f);
			StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(delegate
			{
				dialogueText.text = dialogueList[currentCount - 1];
			}, 0.3f));
		}
		else
		{
			dialogueText.text = dialogueList[currentCount - 1];
		}
	}

	public void showTwoButton(Action a1, Action a2)
	{
		button1.gameObject.SetActive(true);
		button2.gameObject.SetActive(true);
		button1Action = a1;
		button2Action = a2;
	}

	public void clickButton1()
	{
		UnityEngine.Object.Destroy(base.gameObject);
		button1Action();
	}

	public void clickButton2()
	{
		UnityEngine.Object.Destroy(base.gameObject);
		button2Action();
	}
}
