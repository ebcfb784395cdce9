/*
 * Plays the intro story animation in steps. stop pauses the animator and turns clicks back on
 * after half a second. A click resumes the animation, or, once stop has marked the end, starts the
 * game. Start fills in the team's logo and name, and puts the name in place of "d%" in the
 * description.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class story : MonoBehaviour {
    private bool isStoryEnd;
    public Animator storyAnimator;
    public UI_Start ui_start;
    public Text teamNameText;
    public Text teamDescText;
	public team_logo teamLogo;
	private bool canClick=true;
	void Start () {
		EventTriggerListener.Get(gameObject).onClick = click;

		ArchiveTempData tempData=ArchiveController.getTmpTeamData();
		teamLogo.initWithData(tempData.logoData);
		teamNameText.text = tempData.teamName;
		teamDescText.text = teamDescText.text.Replace("d%", tempData.teamName);
		// For any language setting other than 1, spaces are replaced with non-breaking spaces so
		// the text does not wrap at them.
		if (ArchiveController.globalData.language!=1 && teamDescText.text.Contains(" ")) {
			teamDescText.text = teamDescText.text.Replace(" ",CommonManage.no_breaking_space);
		}
	}

    public void stop(int isEnd) {
        storyAnimator.speed = 0;
        if (isEnd == 1) {
            isStoryEnd = true;
        }
		// Clicks that come within 0.5 s of a pause are ignored, so one tap cannot skip two steps.
		StartCoroutine(CommonManage.DelayToInvokeDo(()=> {
			canClick = true;
		},0.5f));
	}

    public void click(GameObject go, PointerEventData eventData) {
		if (!canClick) {
			return;
		}
		canClick = false;
        storyAnimator.speed = 1;
        if (isStoryEnd) {
            ui_start.startGame(0,false,0);
        }
    }
}
