/*
 * Acts as a team button in the simulation views. initData sets the logo, and hovering swaps the
 * background sprite. The show* methods set a selected or unselected look, and the selected look
 * blocks hover changes.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class simulation_team_select : MonoBehaviour {

	public int teamId;
	public UI_MatchSimulation ui_MatchSimulation;
	public UI_MatchSimulationSingle ui_MatchSimulationSingle;
	public UI_MatchSimulationLPL ui_MatchSimulationLPL;
	private bool isSelected;
	private Image bg;

	public void initData(int teamId){
		this.teamId = teamId;
		string pic = "UI/S8_TeamLogo/" + (string) CompetitionManage.teamConfig [teamId]["team_pic"];
		transform.Find("LOGO").GetComponent<Image> ().sprite = Resources.Load<Sprite> (pic);
	}

	void Start ()
	{
		bg = GetComponent<Image> ();
		EventTriggerListener.Get (gameObject).onEnter = onEnter;
		EventTriggerListener.Get (gameObject).onExit = onExit;
		EventTriggerListener.Get (gameObject).onClick = onClick;
	}

	/// <summary>
	/// Forwards the click to the first view that is set, checked in the order ui_MatchSimulation,
	/// ui_MatchSimulationSingle, ui_MatchSimulationLPL. With none set, only the sound plays.
	/// </summary>
	void onClick(GameObject go, UnityEngine.EventSystems.PointerEventData eventData)
	{
		AudioCenter.playSound ("button1");
		if (ui_MatchSimulation) {
			ui_MatchSimulation.showTeamInfo (teamId, true);
		} else if (ui_MatchSimulationSingle) {
			ui_MatchSimulationSingle.showTeamInfo (teamId, true);
		} else if (ui_MatchSimulationLPL) {
			ui_MatchSimulationLPL.showTeamInfo (teamId, true);
		}
	}
	void onEnter(GameObject go, UnityEngine.EventSystems.PointerEventData eventData)
	{
		// A selected button keeps its selected sprite, so hovering neither plays the sound nor
		// changes the sprite.
		if (isSelected) {
			return;
		}
		AudioCenter.playSound ("tap2");
		bg.sprite = Resources.Load<Sprite> ("UI/S8_panel8"); 
	}
	void onExit(GameObject go, UnityEngine.EventSystems.PointerEventData eventData)
	{
		if (isSelected) {
			return;
		}
		bg.sprite = Resources.Load<Sprite> ("UI/S8_panel9_1"); 
	}

	/// <summary>
	/// bg is taken in Start, so these methods expect Start to have run.
	/// </summary>
	public void showSelectedEffect(){
		isSelected = true;
		bg.sprite = Resources.Load<Sprite> ("UI/s8_panel14"); 
	}
	public void showUnSelectedEffect(){
		isSelected = false;
		bg.sprite = Resources.Load<Sprite> ("UI/S8_panel9_1"); 
	}
	public void showSelectedTeamEffect(string team){
		isSelected = true;
		// Only the exact string "blue" picks the blue sprite; any other value gets the other one.
		if (team == "blue") {
			bg.sprite = Resources.Load<Sprite> ("UI/s8_panel15_1"); 
		} else {
			bg.sprite = Resources.Load<Sprite> ("UI/s8_panel16_1"); 
		}
	}
	public void showUnSelectedTeamEffect(){
		isSelected = false;
		bg.sprite = Resources.Load<Sprite> ("UI/S8_panel9_1"); 
	}
}
