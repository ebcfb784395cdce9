/*
 * Team row showing name, logo and an optional score. Id 0 is drawn as the player's club, with
 * selfSprite and the club's own logo data, and showTeamInfo opens the stored team.
 */
using UnityEngine;
using UnityEngine.UI;

public class list_match_team : UI_Base {
	public team_logo teamLogo;
	public Image bgImage;
	public Sprite selfSprite;
	public Text nameText;
	public Text scoreText;
	int teamId;
	public void initWithData(int teamId){
		this.teamId = teamId;
		nameText.text = CompetitionManage.getTeamName (teamId);
		if (teamId == 0) {
			bgImage.sprite = selfSprite;
			teamLogo.initWithData (clubController.teamLogoData);
		}else {
			teamLogo.initWithTeamId (teamId);
		}
		// 2017.10.25 同时显示球队分数
		if (scoreText) {
            scoreText.text = RoleManage.getNpcTeamScore(teamId).ToString();
		}
	}

	public void showTeamInfo(){
		GameObject ui = uiController.showNode (UI_NODE.UI_TeamInfo);
		ui.GetComponent<UI_TeamInfo> ().initWithData (this.teamId);
	}
}
