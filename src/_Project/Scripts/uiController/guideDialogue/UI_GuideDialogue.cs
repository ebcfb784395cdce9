/*
 * Runs one guide as a click-through dialogue over a gray backdrop. initData loads the guide's
 * entries and calls checkNextDialogue, which advances guide_order and either shows an entry
 * through showDialogue, hands a type "3" entry to GuideManage.checkFinger, or ends the guide and
 * closes the UI. showDialogue reuses the speaker panel while the speaker type stays the same and
 * rebuilds it when the type changes, sharing dialogueText and dialogueChangeAnimator with later
 * steps. Taps, the skip button, the role-card close action and the two guide-38 buttons all
 * re-enter checkNextDialogue.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UI_GuideDialogue : UI_Base
{
	/// <summary>
	/// guide_order is the 1-based position of the entry last handled; 0 means none yet, so entry n
	/// is guideList[n - 1].
	/// </summary>
	private int guide_id = 0;

	private int guide_order = 0;

	public GameObject GuideDialogue;

	public GameObject NpcDialogue;

	public GameObject FingerObject;

	private GameObject currentDialogueObject = null;

	private Text dialogueText;

	private Animator dialogueChangeAnimator;

	/// <summary>
	/// Speaker type (the number before "-" in guide_type) of the current panel; -1 until the first
	/// dialogue is shown.
	/// </summary>
	private int currentDialogueNpcType = -1;

	private List<JSONNode> guideList;

	/// <summary>
	/// Taps only advance while this is true; each accepted tap clears it and an unscaled 0.5 s
	/// timer sets it again.
	/// </summary>
	private bool canClickNext = false;

	private float canClickNextTime = 0.5f;

	/// <summary>
	/// Makes the guide-5 role card appear once, so the re-entry from its close action goes on to
	/// normal advancing.
	/// </summary>
	private bool guide5Card = false;

	/// <summary>
	/// Set for guide 38, where only its two buttons may advance and taps on the backdrop are
	/// ignored.
	/// </summary>
	private bool onlyButtonClose = false;

	/// <summary>
	/// Once set, later type-1 entries are passed over without being shown.
	/// </summary>
	private bool isClickSkip = false;

	public override void Start()
	{
		base.Start();
		showGrayFloor();
		EventTriggerListener.Get(base.gameObject).onClick = onClick;
		StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(delegate
		{
			canClickNext = true;
		}, canClickNextTime));
	}

	public void initData(int guide_id)
	{
		this.guide_id = guide_id;
		guide_order = 0;
		guideList = GuideManage.getGuideList(guide_id);
		checkNextDialogue();
		// This runs after the first entry is handled and uses the panel that step created.
		this.checkShowSkipButton();
	}

	public void onClick(GameObject go, PointerEventData eventData)
	{
		if (!onlyButtonClose && canClickNext)
		{
			AudioCenter.playSound("tap1");
			canClickNext = false;
			checkNextDialogue();
			StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(delegate
			{
				canClickNext = true;
			}, canClickNextTime));
		}
	}

	public void checkNextDialogue()
	{
		// At guide 5, step 2, the guide unlocks a player and shows its role card while this UI
		// stays hidden. It returns without advancing, and the card's close action calls back here
		// to move on. The animator is re-enabled 0.3 s later.
		if (guide_id == 5 && guide_order == 2 && !guide5Card)
		{
			guide5Card = true;
			int id = RoleManage.getFirstGuidePlayerId();
			TipsManage.unlockPlayerList.Add(id);
			GetComponent<Animator>().enabled = false;
			GetComponent<CanvasGroup>().alpha = 0f;
			UIController.singleton.showNode(UI_NODE.UI_RoleCard).GetComponent<UI_RoleCard>().setCloseAction(delegate
			{
				checkNextDialogue();
				StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(delegate
				{
					GetComponent<Animator>().enabled = true;
				}, 0.3f));
			});
			return;
		}
		// Once guide_order passes guideList.Count, no entry is read, flag stays false and the
		// guide ends.
		guide_order++;
		bool flag = false;
		bool flag2 = false;
		if (guide_order <= guideList.Count)
		{
			JSONNode jSONNode = guideList[guide_order - 1];
			switch (jSONNode["guide_type"].ToString())
			{
			// An entry whose type is exactly "3" shows no dialogue and leaves flag false. The
			// finger check runs, then the guide ends and this UI is destroyed.
			case "3":
				GuideManage.checkFinger(guide_id, guide_order);
				break;
			default:
			{
				flag = true;
				// While skipping, an entry whose type starts with 1 sets flag2. It is not shown,
				// and the method recurses to the next entry. Example: types "1-0", "1-0", "2-3"
				// with skip clicked at step 1 skip step 2 and show step 3.
				if (isClickSkip)
				{
					string[] array = jSONNode["guide_type"].ToString().Split(new char[1] { '-' });
					int num = int.Parse(array[0]);
					if (num == 1)
					{
						flag2 = true;
					}
				}
				if (!flag2)
				{
					showDialogue(jSONNode);
				}
				break;
			}
			}
		}
		if (!flag)
		{
			triggerEndDialogue();
			DestroyUI();
		}
		else if (flag2)
		{
			checkNextDialogue();
		}
	}

	public void triggerEndDialogue()
	{
		// The guide counts as finished only when the steps ran past the last entry (order = Count
		// + 1), not when a type "3" entry ended it.
		if (guide_order == guideList.Count + 1)
		{
			print("fini:" + guide_id);
			GuideManage.finishGuide(guide_id);
		}
		switch (guide_id)
		{
		case 1:
		{
			// For guide 1, every club player is queued for unlock before the role card opens.
			foreach (RoleAttribute player in clubController.playerList)
			{
				TipsManage.unlockPlayerList.Add(player.roleid);
			}
			uiController.showNode(UI_NODE.UI_RoleCard);
			break;
		}
		case 2:
			break;
		}
	}

	public void showDialogue(JSONNode node)
	{
		string content = CommonManage.getLanguageByID(node["L_guide_dialogue"], string.Empty);
		if (guide_id == 1 && guide_order == 1)
		{
			// In the first line of guide 1, "d%" is replaced by the club's team name.
			content = content.Replace("d%", clubController.teamName);
		}
		// guide_type has the form "speaker-index". For speaker 2, a "!" in the index means the
		// speaker is the team's own staff member of that type.
		string[] array = node["guide_type"].ToString().Split(new char[1] { '-' });
		int num = int.Parse(array[0]);
		bool flag = false;
		int index = 0;
		if (num == 2)
		{
			if (array[1].Contains("!"))
			{
				flag = true;
				index = int.Parse(array[1].Replace("!", string.Empty));
			}
			else
			{
				index = int.Parse(array[1]);
			}
		}
		else
		{
			index = int.Parse(array[1]);
		}
		if (currentDialogueNpcType == -1)
		{
			currentDialogueNpcType = num;
		}
		bool flag2 = false;
		if (num != currentDialogueNpcType)
		{
			flag2 = true;
		}
		// A panel is built when none exists or the speaker type changed. Otherwise the existing
		// panel keeps its portrait and only its text changes.
		bool flag3 = currentDialogueObject == null || flag2;
		if (flag3)
		{
			string content2 = string.Empty;
			if (!(currentDialogueObject == null))
			{
				UnityEngine.Object.Destroy(currentDialogueObject);
			}
			showInAnimation(0);
			if (num == 1)
			{
				currentDialogueObject = UnityEngine.Object.Instantiate(GuideDialogue);
				currentDialogueObject.transform.SetParent(base.transform, false);
				dialogueText = currentDialogueObject.transform.Find("Text/Text1").GetComponent<Text>();
				dialogueChangeAnimator = currentDialogueObject.transform.Find("Text").GetComponent<Animator>();
				// The name lookup takes index + 1. Index 1 shows the NPC_Guide1 portrait; other
				// indexes show NPC_Guide2 when isUseXiaoCang is set and NPC_Guide0 otherwise.
				currentDialogueObject.transform.Find("ImageName/Text").GetComponent<Text>().text = RoleManage.getNpc2Name(index + 1);
				if (index == 1)
				{
					currentDialogueObject.transform.Find("mask/NPC_Guide0").gameObject.SetActive(false);
					currentDialogueObject.transform.Find("mask/NPC_Guide1").gameObject.SetActive(true);
					currentDialogueObject.transform.Find("mask/NPC_Guide2").gameObject.SetActive(false);
					currentDialogueObject.GetComponent<EventDialogueGuide>().showOtherImage();
				}
				else if (ConfigManage.isUseXiaoCang)
				{
					currentDialogueObject.transform.Find("mask/NPC_Guide0").gameObject.SetActive(false);
					currentDialogueObject.transform.Find("mask/NPC_Guide1").gameObject.SetActive(false);
					currentDialogueObject.transform.Find("mask/NPC_Guide2").gameObject.SetActive(true);
					currentDialogueObject.GetComponent<EventDialogueGuide>().showXiaoCangImage();
				}
				else
				{
					currentDialogueObject.transform.Find("mask/NPC_Guide0").gameObject.SetActive(true);
					currentDialogueObject.transform.Find("mask/NPC_Guide1").gameObject.SetActive(false);
					currentDialogueObject.transform.Find("mask/NPC_Guide2").gameObject.SetActive(false);
					currentDialogueObject.GetComponent<EventDialogueGuide>().showOtherImage();
				}
			}
			else
			{
				RoleAnimation roleAnimation = clubController.getIdMaxStaffByStaffType((RoleStaffType)index);
				RoleAttribute attribute = null;
				// Without "!", the avatar and name come from NPC config row index - 1, so "2-3"
				// reads row 2. With "!" but no such staff in the team, the name stays empty and no
				// portrait is made.
				if (!flag)
				{
					attribute = new RoleAttribute();
					RoleAvatar avatar = new RoleAvatar(ConfigManage.Data["NPC"][index - 1]["NPC_avatar"]);
					content2 = ConfigManage.Data["NPC"][index - 1]["NPC_name"];
					attribute.roleAvatar = avatar;
				}
				else if (roleAnimation != null)
				{
					attribute = roleAnimation.roleInfo.attribute;
					content2 = attribute.staffName;
				}
				else
				{
					Debug.Log("新手引导找不到队里的NPC Type = " + (RoleStaffType)index);
				}
				currentDialogueObject = UnityEngine.Object.Instantiate(NpcDialogue);
				currentDialogueObject.transform.SetParent(base.transform, false);
				dialogueText = currentDialogueObject.transform.Find("Text/Text1").GetComponent<Text>();
				dialogueChangeAnimator = currentDialogueObject.transform.Find("Text").GetComponent<Animator>();
				currentDialogueObject.transform.Find("ImageName/Text").GetComponent<Text>().text = content2;
				if (attribute != null)
				{
					GameObject gameObject = createRole(attribute);
					gameObject.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
					gameObject.transform.localPosition = new Vector3(0f, -154f, 0f);
					// SetParent with false keeps the local scale and position, so the portrait
					// sits 154 units below the NpcImage origin.
					gameObject.transform.SetParent(currentDialogueObject.transform.Find("NpcImage"), false);
				}
			}
			currentDialogueNpcType = num;
		}
		// When the speaker continues after the first step, the text animation restarts and the new
		// line appears 0.3 s later. A new speaker gets its text at once.
		if (guide_order > 1 && !flag2)
		{
			dialogueChangeAnimator.Play("DialogueText", 0, 0f);
			StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(delegate
			{
				dialogueText.text = content;
			}, 0.3f));
		}
		else
		{
			dialogueText.text = content;
		}
		if (guide_id == 38)
		{
			onlyButtonClose = true;
			currentDialogueObject.GetComponent<EventDialogueGuide>().showTwoButton(showGuideBanPickManual, showGuideBanPickAuto);
		}
	}

	private GameObject createRole(RoleAttribute attribute)
	{
		// The portrait prefab is chosen by gender, as "Prefabs/<gender>_ui".
		GameObject gameObject = UnityEngine.Object.Instantiate((GameObject)Resources.Load("Prefabs/" + attribute.gender + "_ui"));
		gameObject.GetComponent<RoleUIAnimation>().initRoleInfo(attribute);
		return gameObject;
	}

	private void showGuideBanPickAuto()
	{
		checkNextDialogue();
		GuideManage.showGuideById(39);
	}

	private void showGuideBanPickManual()
	{
		checkNextDialogue();
		GuideManage.showGuideById(40);
	}

	private void checkShowSkipButton()
	{
		// Guide 38 never gets a skip button, and no guide gets one unless
		// GuideManage.canSkipDialogue is set.
		if (guide_id == 38 || !GuideManage.canSkipDialogue)
		{
			return;
		}
		currentDialogueObject.transform.Find("SkipButton").gameObject.SetActive(true);
		EventTriggerListener.Get(currentDialogueObject.transform.Find("SkipButton").gameObject).onClick = clickSkipGuide;
	}

	private void clickSkipGuide(GameObject go, PointerEventData eventData)
	{
		isClickSkip = true;
		checkNextDialogue();
	}
}
