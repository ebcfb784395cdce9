/*
 * Queues battle messages and shows at most one per second, stamping each with the battle time at
 * which it was queued. showSystemSentence only appends to two parallel lists. A repeating
 * one-second timer dequeues the oldest entry, clones the hidden template beside it and fades it
 * in, then trims and scrolls the list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;

public class BattleSystemSentence : MonoBehaviour {

	public GameObject systemSentencePrefab;
	public Transform listTransform;

	bool isChange = false;
	/// <summary>
	/// strList and timeList are parallel: index n of one always pairs with index n of the other,
	/// because they are added to and removed from together.
	/// </summary>
	List<string> strList = new List<string>();
	List<int> timeList = new List<int>();
	float maxHeight = 230;


	void Start() {
		systemSentencePrefab.gameObject.SetActive(false);
		// Starts after one second, then repeats every second, so a burst of messages is spread out
		// at one per tick.
		InvokeRepeating("readSentenceList", 1, 1);
	}


	public void showSystemSentence(string sentence_str) {
		strList.Add(sentence_str);
		timeList.Add(BattleManage.singleton.battleTime);
	}

	void readSentenceList() {

		if(strList.Count > 0) {
			string str = string.Empty;
			int time = 0;
			str = strList[0];
			time = timeList[0];
			strList.RemoveAt(0);
			timeList.RemoveAt(0);
		
			isChange = true;
			GameObject go = Instantiate(systemSentencePrefab);
			go.SetActive(true);
			go.transform.SetParent(systemSentencePrefab.transform.parent, false);
			go.GetComponent<CanvasGroup>().DOFade(1, 1);
			go.transform.Find("time").GetComponent<time_fixed>().updateTime(time);
			Text text = go.GetComponent<Text>();
			text.text = str;

		}

		// Runs on every tick, even when nothing was dequeued.
		updateListPosition();
	}

	void updateListPosition() {
		isChange = false;
		
		// Once the list holds more than 12 children, one is destroyed from index 1, so the child
		// at index 0 is kept.
		if(listTransform.childCount > 12) {
			Destroy(listTransform.GetChild(1).gameObject);
		}

		// Needs listTransform to have at least one child, since the last child is read.
		var lastTransform = listTransform.GetChild(listTransform.childCount - 1);
		// Example: last entry 40 high at local y -200 gives 40 + 200 + 115 = 355, which is over
		// 230, so the list tweens up to y 125 over one second.
		float offsetY = lastTransform.GetComponent<RectTransform>().sizeDelta.y - lastTransform.transform.localPosition.y + 115;

		if (offsetY > maxHeight) {
			listTransform.DOLocalMoveY(offsetY - maxHeight,1);
		}
	}

}
