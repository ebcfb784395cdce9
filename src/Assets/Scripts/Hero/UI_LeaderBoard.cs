/*
 * Paged leaderboard showing four rows per page. Each row is a clone of a hidden template, placed
 * 124 below the one before. Turning the page destroys the old rows and builds the new ones, and
 * the arrow buttons are disabled at either end.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using DashFight;

public class UI_LeaderBoard : UI_Base {

	public Button closeButton;

	public Button lButton;
	public Button rButton;

	public GameObject leaderBoardPrefab;

	List<GameObject> listGo = new List<GameObject>();
	List<leaderBoardInfo> list = new List<leaderBoardInfo>();
	int pageMaxCount = 4;
	int currentPage = 1;
	int maxPage = 1;

	public override void Start() {
		base.Start();
		showGrayFloor(0);
		list = LeaderBoardManage.getOrderList();

		leaderBoardPrefab.SetActive(false);
		// Example: 10 entries give ceil(2.5) = 3 pages. With no entries maxPage is 0, so
		// showList(1) returns without building rows.
		maxPage = Mathf.CeilToInt((float) list.Count / (float)pageMaxCount);
		showList(1);
	}

	void showList(int page) {
		// Pages out of range are ignored, so showNextPage at either end does nothing.
		if(page < 1 || page > maxPage) {
			return;
		}
		currentPage = page;

		if(listGo.Count > 0) {
			foreach(GameObject go in listGo) {
				Destroy(go);
			}
			listGo.Clear();
		}
		// Example: page 2 covers indices 4 to 7, with ranks 5 to 8. The last page stops at the end
		// of the list.
		int startIndex = (page-1) * pageMaxCount;

		int forCount = 0;
		for (int i = startIndex; i < startIndex + pageMaxCount; i++) {
			if(i>= list.Count) {
				break;
			}
			leaderBoardInfo info = list[i];
			int rank = i + 1;
			GameObject go = Instantiate(leaderBoardPrefab);
			go.SetActive(true);
			go.transform.SetParent(leaderBoardPrefab.transform.parent,false);
			go.transform.localPosition = leaderBoardPrefab.transform.localPosition + new Vector3(0,forCount * -124,0);
			go.GetComponent<leaderBoard>().initData(info, rank);
			listGo.Add(go);
			forCount++;
		}

		lButton.interactable = true;
		rButton.interactable = true;

		if(page == 1) {
			lButton.interactable = false;

		}
		// With a single page, both buttons end up disabled.
		if(page == maxPage) {
			rButton.interactable = false;
		}
	}

	public void showNextPage(int add) {
		showList(currentPage + add);
	}



}
