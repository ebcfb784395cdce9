/*
 * One save slot on the start screen. initWithData asks ArchiveController whether the slot exists,
 * lets readArchive fill this component's public fields, and shows either the saved summary or the
 * new-game view. While a repair backup exists, a click on new or load first opens a dialog
 * comparing current and backup saves; cancelling lets the next click through. Deleting and
 * restoring both rerun initWithData to redraw the slot.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class list_archive : MonoBehaviour
{
	/// <summary>
	/// These public fields are filled by ArchiveController.readArchive; an empty saveTime means no
	/// usable save was read.
	/// </summary>
	public int gameDifficulty;
	public string teamName = string.Empty;
	public int Day = 1;
	public int teamSeason = 1;
	public string saveTime = string.Empty;
	
	public Text teamNameText;
	public Text saveTime1Text;
	public Text saveTime2Text;
	public Text matchText;
	public Text dayText;
	
	public GameObject expertTitle;
	public GameObject expertBG;
	
	private UI_Start ui_Start;

	private int archive_id;

	public GameObject oldObj;
	public GameObject newObj;
	
	public GameObject recoveryButton;

	/// <summary>
	/// Set when the repair dialog is cancelled so later new or load clicks skip it; cleared on each
	/// initWithData.
	/// </summary>
	private bool isCancelRepairArchive;
	
	private repairArchiveData repairData = new repairArchiveData();

	public GameObject hasRepairArchiveTipsGO;

	public void initWithData(int num ,UI_Start _ui)
	{
		isCancelRepairArchive = false;
		ui_Start = _ui;
		archive_id = num;
		
		if(ArchiveController.hasCreateArchive(archive_id)) //已经创建过存档了
		{
			oldObj.SetActive(true);
			newObj.SetActive(false);

			repairData = ArchiveController.hasRepairArchive(archive_id);
			if(repairData.isHasRepairArchive)
			{
				recoveryButton.SetActive(true);
			}
			else
			{
				recoveryButton.SetActive(false);
			}

			ArchiveController.readArchive(this ,archive_id);
			
			// A slot marked as created but with no save time read is shown as new.
			if(saveTime != string.Empty)
			{
				teamNameText.text = teamName;
				matchText.text = getSeasonName(teamSeason);
				dayText.text = CommonManage.getLanguageByIDAndReplace("UI_words_164" ,Day.ToString());

				// Difficulty 1 shows the expert title and background.
				if(gameDifficulty == 1)
				{
					expertTitle.SetActive(true);
					expertBG.SetActive(true);
				}
				else
				{
					expertTitle.SetActive(false);
					expertBG.SetActive(false);
				}

				// Only the first two space-separated parts are shown; with fewer than two parts
				// both texts keep their previous values.
				string[] strs = saveTime.Split(' ');
				if(strs.Length > 1)
				{
					saveTime1Text.text = strs[0];
					saveTime2Text.text = strs[1];
				}
			}
			else
			{
				oldObj.SetActive(false);
				newObj.SetActive(true);
			}
		}
		else
		{
			oldObj.SetActive(false);
			newObj.SetActive(true);
		}

		// Slot 3 shows the all-open test button when ClubController.testAllSystemOpen is set.
		if(num == 3)
		{
			if(ClubController.testAllSystemOpen)
				transform.Find("ButtonAllOpen").gameObject.SetActive(true);
		}		
	}

	public void onClickRecoveryArchive()
	{
		hasRepairArchiveTipsGO.SetActive(true);

		// Handlers are assigned rather than added, so reopening the dialog replaces the previous
		// callbacks instead of stacking them.
		EventTriggerListener.Get(hasRepairArchiveTipsGO.transform.Find("Image_submit").gameObject).onClick = submitRecoveryArchive;
		EventTriggerListener.Get(hasRepairArchiveTipsGO.transform.Find("Image_cancel").gameObject).onClick = cancelRecoveryArchive;

		Text text_currentTeamName = hasRepairArchiveTipsGO.transform.Find("Text_currentTeamName").GetComponent<Text>();
		Text text_currentDataInfo = hasRepairArchiveTipsGO.transform.Find("Text_currentDataInfo").GetComponent<Text>();
		Text text_noCurrent = hasRepairArchiveTipsGO.transform.Find("Text_noCurrent").GetComponent<Text>();
		Text text_backupTeamName = hasRepairArchiveTipsGO.transform.Find("Text_backupTeamName").GetComponent<Text>();
		Text text_backupDataInfo = hasRepairArchiveTipsGO.transform.Find("Text_backupDataInfo").GetComponent<Text>();

		// Without a current save time the dialog shows the no-current text instead of team name
		// and season.
		if(repairData.currentData.saveTime != string.Empty)
		{
			text_noCurrent.gameObject.SetActive(false);

			text_currentTeamName.gameObject.SetActive(true);
			text_currentDataInfo.gameObject.SetActive(true);

			text_currentTeamName.text = repairData.currentData.teamName;
			text_currentDataInfo.text = "S" + repairData.currentData.teamSeason + "    " + CommonManage.getLanguageByIDAndReplace("UI_words_164" ,repairData.currentData.Day.ToString());
		}
		else
		{
			text_noCurrent.gameObject.SetActive(true);

			text_currentTeamName.gameObject.SetActive(false);
			text_currentDataInfo.gameObject.SetActive(false);
		}

		text_backupTeamName.text = repairData.backupData.teamName;
		text_backupDataInfo.text = "S" + repairData.backupData.teamSeason + "    " + CommonManage.getLanguageByIDAndReplace("UI_words_164" ,repairData.backupData.Day.ToString());

	}

	public void submitRecoveryArchive(GameObject go ,UnityEngine.EventSystems.PointerEventData eventData )
	{
		
		// After repair the slot is reread so the recovered save and the recovery button state are
		// shown.
		ArchiveController.repairArchive(archive_id);

		initWithData(archive_id ,ui_Start);

		hasRepairArchiveTipsGO.SetActive(false);
	}

	public void cancelRecoveryArchive(GameObject go ,UnityEngine.EventSystems.PointerEventData eventData )
	{
		isCancelRepairArchive = true;
		hasRepairArchiveTipsGO.SetActive(false);
	}
	
	public void createNewArchive()
	{
		
		// The repair dialog takes the first click while a backup exists and the dialog has not
		// been cancelled.
		if(repairData.isHasRepairArchive && !isCancelRepairArchive)
		{
			onClickRecoveryArchive();
		}
		else
		{
			AudioCenter.playSound("button1");
			ui_Start.showInputTeamName(archive_id);
		}

	}

	public void selectOldArchive()
	{
		
		if(repairData.isHasRepairArchive && !isCancelRepairArchive)
		{
			onClickRecoveryArchive();
		}
		else
		{
			AudioCenter.playSound("button1");
			ui_Start.selectOldArchive(archive_id);
		}

	}

	public void tryDeleteArchive()
	{
		// Opens confirm tips 42; submitDeleteArchive deletes only on confirm and then redraws the
		// slot from what the controller now reports.
		TipsManage.showConfirmTips(42,submitDeleteArchive);
	}
	
	public void submitDeleteArchive(bool confirm)
	{
		if(confirm)
		{
			ArchiveController.deleteArchive(archive_id);
			initWithData(archive_id ,ui_Start);
		}
	}

	private string getSeasonName(int id)
	{
		// Linear search of the season table; an unknown id yields an empty name.
		for(int i =0 ;i < ConfigManage.Data["season"].Count ;i++)
		{
			var node = ConfigManage.Data["season"][i];
			int season_id = node["season_id"].AsInt;
			
			if(id == season_id)
			{
				return CommonManage.getLanguageByID(node["L_season"]);
			}
		}
		
		return string.Empty;
	}
}
