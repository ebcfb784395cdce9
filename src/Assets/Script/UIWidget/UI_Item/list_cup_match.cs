/*
 * List row for one cup match. initWithData fills the name, rank image, round count and entry fee
 * from a config node, hides the win flags unless the player is champion, and adds a red point. A
 * click opens the management screen's sign-up detail, and submitSignUp pays the fee and signs up.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using UnityEngine.EventSystems;


public class list_cup_match : UI_Base {
	public Text nameText;
	public Image levelImage;
	public Text teamCountText;
	public Text rewardMoneyText;
	public Text signupMoneyText;
	public Image[] winFlag;
	JSONNode node;
	UI_CompetitionManagement ui_CompetitionManagement;
	public void initWithData(JSONNode _node,UI_CompetitionManagement _ui){
		node = _node;
		ui_CompetitionManagement = _ui;
		nameText.text = CompetitionManage.getMatchName( node["match_id"].AsInt);
		string[] teamList = node["team_list"].ToString().Split('_');
		// Adds one for team 0, which is not in team_list: 7 listed teams give 8, and log2 of 8
		// shows 3 rounds.
		int teamLength = teamList.Length + 1;
		teamCountText.text =  ((int)(System.Math.Log10 (teamLength) / System.Math.Log10(2))).ToString() ;
		signupMoneyText.text = (string)node ["Registration"] + CommonManage.quantifier;
		levelImage.sprite = ResManage.getLevel5Sprite (node ["match_rank"].AsInt);
		if (!CompetitionManage.isChampionOfMatch (node ["match_id"].AsInt)) {
			foreach(Image image in winFlag){
				image.gameObject.SetActive (false);
			}
		}

		RedPointManage.checkGORedPoint (transform, redPointType.UnlockCupMatch, new Vector3 (331,30,0), node ["match_id"].AsInt, 1);
	}

	void Start(){
		// The guide finger points at this row only for match 5 while guide 10 is not done.
		if (GuideManage.isNotDoneGuide (10) && node["match_id"].AsInt == 5) {
			showGuideFinger (gameObject,0.5f,true);
		}
	}

	public void onClick(){
		ui_CompetitionManagement.showMatchSignUpDetail (node ["match_id"].AsInt);
	}

	public void submitSignUp(bool t){
		int cost = node ["Registration"].AsInt;
		// When money is short, a tip shows and nothing else changes; otherwise the fee is taken
		// before signing up and the management UI is destroyed.
		if (clubController.Money < cost) {
			// 金钱不足
			TipsManage.showDisappearTips(2,string.Empty,string.Empty,true,1.5f);
		}else {
			clubController.addMoney(-cost);
			CompetitionManage.signupCupMatch( node["match_id"].AsInt,0);
			AimsManage.tryDoneAims (11, 1);
			ui_CompetitionManagement.DestroyUI ();
			TipsManage.showEvent (25, node["match_id"].AsInt, null, 0);
		}
	}
}
