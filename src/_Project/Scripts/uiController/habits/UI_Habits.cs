/*
 * Runs the between-days habit step, which closes at once if a match is scheduled for the next day.
 * Otherwise settleHabits picks a weighted random number of players without repeats, and
 * HabitManage decides which of them get a new habit. If that returns no one, the UI closes. If it
 * returns players, showHabitsList lays out a row for each after 0.5 s.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using LitJson;
using UnityEngine;

public class UI_Habits : UI_Base
{
	public Animator inAnimator;

	public GameObject nextButton;

	public GameObject listWidght;

	private List<RoleAttribute> getHabitPlayerList;

	public override void Start()
	{
		base.Start();
		showGrayFloor();
		inAnimator.Play("Get_Habits");
		DestroyUIDelayTime = 0f;
		matchInformation matchInfoByDay = CompetitionManage.getMatchInfoByDay(clubController.Day + 1);
		if (matchInfoByDay != null)
		{
			DestroyUI();
			return;
		}
		getHabitPlayerList = new List<RoleAttribute>();
		settleHabits();
		// Also closes when HabitManage returns an empty list, so nothing is shown.
		if (getHabitPlayerList.Count == 0)
		{
			DestroyUI();
		}
		else
		{
			StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(delegate
			{
				showHabitsList();
			}, 0.5f));
		}
	}

	private void settleHabits()
	{
		int count = clubController.playerList.Count;
		List<id_weight> list = new List<id_weight>();
		for (int i = 0; i < ConfigManage.Data["habit_action"].Count; i++)
		{
			JSONNode jSONNode = ConfigManage.Data["habit_action"][i];
			string[] array = jSONNode["weight_base"].ToString().Split(new char[1] { '_' });
			// weight_base is "base_perPlayer", scaled by how far the roster is above 5. Example:
			// "10_2" with 7 players gives 10 + 2 × 2 = 14.
			int weight = int.Parse(array[0]) + int.Parse(array[1]) * (count - 5);
			list.Add(new id_weight(jSONNode["player_number"].AsInt, weight));
		}
		// The picked player_number is how many players are drawn below.
		int randomId = CommonManage.getRandomId(list);
		List<id_weight> list2 = new List<id_weight>();
		foreach (RoleAttribute player in clubController.playerList)
		{
			// A player with fewer habits weighs more: 3 habits gives weight 7, 10 habits gives 0.
			int weight2 = 10 - player.habitList.Count;
			list2.Add(new id_weight(player.roleid, weight2));
		}
		for (int j = 0; j < randomId; j++)
		{
			int randomId2 = CommonManage.getRandomId(list2);
			RoleAttribute roleAttributeByRoleId = clubController.getRoleAttributeByRoleId(randomId2);
			getHabitPlayerList.Add(roleAttributeByRoleId);
			// Removing the drawn id means no player is drawn twice.
			for (int num = list2.Count - 1; num >= 0; num--)
			{
				if (randomId2 == list2[num].id)
				{
					list2.RemoveAt(num);
				}
			}
		}
		getHabitPlayerList = HabitManage.triggerNewHabitAction(2, getHabitPlayerList);
	}

	private void showHabitsList()
	{
		StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(delegate
		{
			nextButton.SetActive(value: true);
			nextButton.GetComponent<CanvasGroup>().DOFade(1f, 1f).SetUpdate(isIndependentUpdate: true);
		}, 1f));
		// Rows start at y = 187 and step down 110, and each pops up 0.15 s after the one before.
		// The third row sits at y = -33 and animates at 0.3 s.
		Vector3 vector = new Vector3(0f, 187f, 0f);
		int k = 0;
		foreach (RoleAttribute habitPlayer in getHabitPlayerList)
		{
			GameObject one = UnityEngine.Object.Instantiate(listWidght);
			one.transform.SetParent(inAnimator.transform, false);
			one.transform.localPosition = vector;
			list_player_new_habit component = one.GetComponent<list_player_new_habit>();
			component.initWithData(habitPlayer);
			StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(delegate
			{
				one.transform.Find("root").GetComponent<Animator>().Play("PopUp7", 0, 0f);
			}, (float)k * 0.15f));
			k++;
			vector -= new Vector3(0f, 110f, 0f);
		}
	}

	public void DestroyUI()
	{
		base.DestroyUI();
	}
}
