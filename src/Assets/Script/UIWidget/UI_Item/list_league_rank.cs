/*
 * League table row. initWithData writes rank, name, logo, wins, losses and score, showing rank 0
 * as "--", and highlights the player's own team. A click opens that team's info.
 */
using UnityEngine;
using UnityEngine.UI;

public class list_league_rank : UI_Base {
	leagueMatchResult result;

	public Text rankText;
	public Text nameText;
	public Text winCountText;
	public Text loseCountText;
	public Text scoreText;
	public team_logo teamLogo;
	public string selfSpriteDir = "UI/Panel23_1";

	public void initWithData(leagueMatchResult _result){
		result = _result;
		if (result.rank == 0) {
			rankText.text = "--";
		}else {
			rankText.text = result.rank.ToString ();
		}
		nameText.text = result.teamName;
		teamLogo.initWithTeamId (result.teamId);
		winCountText.text = result.winCount.ToString ();
		loseCountText.text = result.loseCount.ToString ();
		scoreText.text = result.score.ToString ();
		if (result.teamId == CompetitionManage.selfTeamId) {
			// The own team's row swaps in the background loaded from Resources at selfSpriteDir
			// and turns all its texts yellow.
			GetComponent<Image>().sprite = Resources.Load<Sprite>(selfSpriteDir);
			rankText.color = new Color32 (246, 255, 0, 255);
			nameText.color = new Color32 (246, 255, 0, 255);
			winCountText.color = new Color32 (246, 255, 0, 255);
			loseCountText.color = new Color32 (246, 255, 0, 255);
			scoreText.color = new Color32 (246, 255, 0, 255);
		}
	}

	public void onClick(){
		GameObject ui = uiController.showNode (UI_NODE.UI_TeamInfo);
		ui.GetComponent<UI_TeamInfo> ().initWithData (result.teamId);
	}
}
