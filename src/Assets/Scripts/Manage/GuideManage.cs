using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// 新手引导管理
/// guide表：每行是一步，guide_type "1-N"可跳过的对话，"2-N"/"2-!N" NPC对话，"3" 手指指引（由界面显示，点中后进入下一步）
/// guide_event 触发它的事件名，guide_unlock 前置引导，auto_unlock=1 前置完成后不等事件就算开启
/// </summary>
public static class GuideManage
{
	//当前引导id
	public static int guide_id = 0;

	//已完成的引导（存在存档里）
	private static List<int> doneGuideList = new List<int>();
	//已触发的引导
	private static List<int> unlockGuideList = new List<int>();
	//guide_id -> 各步（按guide_order）
	private static Dictionary<int, List<JSONNode>> guideConfig = new Dictionary<int, List<JSONNode>>();
	//事件名 -> guide_id（按id排序）
	private static Dictionary<string, List<int>> eventGuideConfig = new Dictionary<string, List<int>>();
	//guide_id -> 前置引导
	private static Dictionary<int, int> guideUnlockConfig = new Dictionary<int, int>();
	//guide_id -> 前置完成即开启
	private static Dictionary<int, bool> guideAutoUnlockConfig = new Dictionary<int, bool>();

	//每个引导下一步的行号
	private static Dictionary<int, int> guideStepDic = new Dictionary<int, int>();
	//对话结束（或出现手指）时的回调
	private static Dictionary<int, Action> callbackDic = new Dictionary<int, Action>();
	//手指步骤由调用者显示
	private static Dictionary<int, Action> fingerActionDic = new Dictionary<int, Action>();
	//等待显示对话的引导
	private static List<int> waitGuideList = new List<int>();
	//正在等手指点击的引导（最后一个是当前的）
	private static List<int> fingerGuideList = new List<int>();
	//正在显示的对话
	private static UI_GuideDialogue currentDialogue;
	private static int dialogueGuideId = 0;
	//BP引导选自动时的回调
	private static Action banPickCallBack;

	static GuideManage()
	{
		JSONNode table = ConfigManage.Data["guide"];
		for (int i = 0; i < table.Count; i++)
		{
			JSONNode node = table[i];
			int id = node["guide_id"].AsInt;
			if (!guideConfig.ContainsKey(id))
			{
				guideConfig.Add(id, new List<JSONNode>());
				guideUnlockConfig.Add(id, node["guide_unlock"].AsInt);
				guideAutoUnlockConfig.Add(id, node["auto_unlock"].AsInt == 1);
				string eventName = node["guide_event"].ToString();
				if (eventName != string.Empty)
				{
					if (!eventGuideConfig.ContainsKey(eventName))
					{
						eventGuideConfig.Add(eventName, new List<int>());
					}
					eventGuideConfig[eventName].Add(id);
				}
			}
			guideConfig[id].Add(node);
		}
		foreach (List<JSONNode> list in guideConfig.Values)
		{
			list.Sort((a, b) => a["guide_order"].AsInt.CompareTo(b["guide_order"].AsInt));
		}
		foreach (List<int> list in eventGuideConfig.Values)
		{
			list.Sort();
		}
	}

	/// <summary>
	/// 新存档的已完成引导列表
	/// </summary>
	public static List<int> createDoneGuideList()
	{
		return new List<int>();
	}

	/// <summary>
	/// 读档或新建后设置已完成引导列表（和ClubController.doneGuideList是同一个列表）
	/// </summary>
	public static void setDoneGuideList(List<int> list)
	{
		if (list == null)
		{
			list = new List<int>();
		}
		doneGuideList = list;
		guide_id = 0;
		unlockGuideList.Clear();
		guideStepDic.Clear();
		callbackDic.Clear();
		fingerActionDic.Clear();
		waitGuideList.Clear();
		fingerGuideList.Clear();
		currentDialogue = null;
		dialogueGuideId = 0;
		banPickCallBack = null;
	}

	//是否开启新手引导（模拟赛和关闭引导时没有）
	private static bool isOpenGuide()
	{
		return ClubController.testOpenGuide && !ConfigManage.isSimulationMatch;
	}

	public static bool isDoneGuide(int id)
	{
		return !isOpenGuide() || doneGuideList.Contains(id);
	}

	public static bool isDoneGuide(GuideEvent guideEvent)
	{
		return isDoneGuide((int)guideEvent);
	}

	/// <summary>
	/// 引导已开启（已触发，或前置完成就开启的）
	/// </summary>
	public static bool isUnlockGuide(int id)
	{
		if (unlockGuideList.Contains(id))
		{
			return true;
		}
		return guideAutoUnlockConfig.ContainsKey(id) && guideAutoUnlockConfig[id] && isPreGuideDone(id);
	}

	public static bool isUnlockGuide(GuideEvent guideEvent)
	{
		return isUnlockGuide((int)guideEvent);
	}

	/// <summary>
	/// 引导已开启但还没完成
	/// </summary>
	public static bool isNotDoneGuide(int id)
	{
		return isOpenGuide() && !doneGuideList.Contains(id) && isUnlockGuide(id);
	}

	public static bool isNotDoneGuide(GuideEvent guideEvent)
	{
		return isNotDoneGuide((int)guideEvent);
	}

	private static bool isPreGuideDone(int id)
	{
		int preId = guideUnlockConfig.ContainsKey(id) ? guideUnlockConfig[id] : 0;
		return preId == 0 || doneGuideList.Contains(preId);
	}

	/// <summary>
	/// 引导从当前步开始剩下的各步
	/// </summary>
	public static List<JSONNode> getGuideList(int id)
	{
		List<JSONNode> list = new List<JSONNode>();
		if (!guideConfig.ContainsKey(id))
		{
			return list;
		}
		int step = guideStepDic.ContainsKey(id) ? guideStepDic[id] : 0;
		for (int i = step; i < guideConfig[id].Count; i++)
		{
			list.Add(guideConfig[id][i]);
		}
		return list;
	}

	/// <summary>
	/// 当前对话第一句可以跳过时显示跳过按钮
	/// </summary>
	public static bool canSkipDialogue
	{
		get
		{
			List<JSONNode> list = getGuideList(dialogueGuideId);
			return list.Count > 0 && list[0]["guide_type"].ToString().StartsWith("1-");
		}
	}

	private static bool isFingerStep(JSONNode node)
	{
		return node["guide_type"].ToString() == "3";
	}

	private static bool isDialogueShowing()
	{
		return dialogueGuideId != 0 && currentDialogue != null;
	}

	/// <summary>
	/// 触发引导事件：事件对应的引导没完成就依次显示，对话结束（或出现手指）后回调；没有要显示的引导时立刻回调
	/// </summary>
	public static void triggerEvent(GuideEvent guideEvent, Action callback = null, Action fingerAction = null)
	{
		List<int> idList = new List<int>();
		if (isOpenGuide() && eventGuideConfig.ContainsKey(guideEvent.ToString()))
		{
			foreach (int id in eventGuideConfig[guideEvent.ToString()])
			{
				if (doneGuideList.Contains(id) || unlockGuideList.Contains(id) || waitGuideList.Contains(id))
				{
					continue;
				}
				idList.Add(id);
			}
		}
		if (idList.Count == 0)
		{
			if (callback != null)
			{
				callback();
			}
			return;
		}
		foreach (int id in idList)
		{
			waitGuideList.Add(id);
			if (fingerAction != null)
			{
				fingerActionDic[id] = fingerAction;
			}
		}
		if (callback != null)
		{
			callbackDic[idList[idList.Count - 1]] = callback;
		}
		showNextGuide();
	}

	//显示下一个等待的引导，不满足条件的直接回调
	private static void showNextGuide()
	{
		while (waitGuideList.Count > 0 && !isDialogueShowing())
		{
			int id = waitGuideList[0];
			waitGuideList.RemoveAt(0);
			if (doneGuideList.Contains(id) || !isPreGuideDone(id) || ClubController.singleton == null)
			{
				doCallback(id);
				continue;
			}
			if (!unlockGuideList.Contains(id))
			{
				unlockGuideList.Add(id);
			}
			guideStepDic[id] = 0;
			showGuideDialogue(id);
		}
	}

	private static void doCallback(int id)
	{
		if (callbackDic.ContainsKey(id))
		{
			Action callback = callbackDic[id];
			callbackDic.Remove(id);
			callback();
		}
	}

	//打开对话界面，从引导的当前步开始
	private static void showGuideDialogue(int id)
	{
		guide_id = id;
		List<JSONNode> list = getGuideList(id);
		if (list.Count == 0)
		{
			finishGuide(id);
			return;
		}
		if (isFingerStep(list[0]))
		{
			checkFinger(id, 1);
			return;
		}
		dialogueGuideId = id;
		GameObject node = ClubController.singleton.uiController.showNode(UI_NODE.UI_GuideDialogue);
		currentDialogue = node.GetComponent<UI_GuideDialogue>();
		currentDialogue.initData(id);
	}

	/// <summary>
	/// 直接显示某个引导（BP引导等）
	/// </summary>
	public static void showGuideById(int id)
	{
		if (!isOpenGuide() || ClubController.singleton == null)
		{
			return;
		}
		if (id == 40)
		{
			banPickCallBack = null;
		}
		if (!unlockGuideList.Contains(id))
		{
			unlockGuideList.Add(id);
		}
		guideStepDic[id] = 0;
		fingerGuideList.Remove(id);
		if (isDialogueShowing())
		{
			waitGuideList.Remove(id);
			waitGuideList.Insert(0, id);
			return;
		}
		showGuideDialogue(id);
	}

	/// <summary>
	/// 对话走到手指步骤：对话结束，由界面显示手指
	/// </summary>
	public static void checkFinger(int id, int order)
	{
		int step = (guideStepDic.ContainsKey(id) ? guideStepDic[id] : 0) + order - 1;
		guideStepDic[id] = step;
		guide_id = id;
		fingerGuideList.Remove(id);
		fingerGuideList.Add(id);
		if (dialogueGuideId == id)
		{
			dialogueGuideId = 0;
			currentDialogue = null;
		}
		if (fingerActionDic.ContainsKey(id))
		{
			Action fingerAction = fingerActionDic[id];
			fingerActionDic.Remove(id);
			fingerAction();
		}
		else if (UIController.singleton != null && UIController.singleton.uimenu != null)
		{
			UIController.singleton.uimenu.checkGuide();
		}
		doCallback(id);
		showNextGuide();
	}

	/// <summary>
	/// 点中了手指指向的按钮，进入引导下一步；引导结束（或后面是对话）返回true
	/// </summary>
	public static bool gotoNextGuide()
	{
		if (fingerGuideList.Count == 0)
		{
			return true;
		}
		int id = fingerGuideList[fingerGuideList.Count - 1];
		int step = guideStepDic[id] + 1;
		if (step >= guideConfig[id].Count)
		{
			finishGuide(id);
			return true;
		}
		guideStepDic[id] = step;
		guide_id = id;
		if (isFingerStep(guideConfig[id][step]))
		{
			return false;
		}
		fingerGuideList.Remove(id);
		if (isDialogueShowing())
		{
			waitGuideList.Insert(0, id);
		}
		else
		{
			showGuideDialogue(id);
		}
		return true;
	}

	/// <summary>
	/// 完成引导
	/// </summary>
	public static void finishGuide(int id)
	{
		if (!doneGuideList.Contains(id))
		{
			doneGuideList.Add(id);
		}
		if (!unlockGuideList.Contains(id))
		{
			unlockGuideList.Add(id);
		}
		fingerGuideList.Remove(id);
		waitGuideList.Remove(id);
		guideStepDic.Remove(id);
		fingerActionDic.Remove(id);
		if (dialogueGuideId == id)
		{
			dialogueGuideId = 0;
			currentDialogue = null;
		}
		if (id == 39 && banPickCallBack != null)
		{
			Action callback = banPickCallBack;
			banPickCallBack = null;
			callback();
		}
		doCallback(id);
		showNextGuide();
	}

	/// <summary>
	/// BP引导选自动后执行
	/// </summary>
	public static void setBanPickCallBack(Action callback)
	{
		banPickCallBack = callback;
	}
}
