/*
 * Shows one team logo in a match-simulation bracket. initData loads the logo from the team config
 * and hides the WIN and LOSE markers. showMatchResult reveals one of the markers, and a click
 * opens that team's info in ui_MatchSimulation, passing false as the second argument.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class simulation_team_group_info : MonoBehaviour {

	public int teamId;
	public UI_MatchSimulation ui_MatchSimulation;
	private bool isSelected;
	private Image bg;
	private Transform winTf,loseTf;

	public void initData(int teamId){
		this.teamId = teamId;
		string pic = "UI/S8_TeamLogo/" + (string) CompetitionManage.teamConfig [teamId]["team_pic"];
		transform.Find("LOGO").GetComponent<Image> ().sprite = Resources.Load<Sprite> (pic);
		winTf = transform.Find ("WIN");
		loseTf = transform.Find ("LOSE");
		if (winTf) {
			winTf.gameObject.SetActive (false);
		}
		if (loseTf) {
			loseTf.gameObject.SetActive (false);
		}

	}

	void Start ()
	{
		bg = GetComponent<Image> ();
		EventTriggerListener.Get (gameObject).onClick = onClick;
	}
	/// <summary>
	/// initData must run first, since it looks up the markers.
	/// </summary>
	public void showMatchResult(bool isWin){
		if (isWin) {
			winTf.gameObject.SetActive (true);
		} else {
			loseTf.gameObject.SetActive (true);
		}
	}
	void onClick(GameObject go, UnityEngine.EventSystems.PointerEventData eventData)
	{
		AudioCenter.playSound ("button1");
		ui_MatchSimulation.showTeamInfo (teamId, false);
	}

}
