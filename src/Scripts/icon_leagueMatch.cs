/*
 * Mirrors whether a new league match exists: updateNewLeagueMatch fetches its id, shows or fades
 * out the icon, and refreshes the tip for met entry conditions; the stored id is later passed to
 * the apply screen on click.
 */
using UnityEngine;
using UnityEngine.UI;

public class icon_leagueMatch : MonoBehaviour
{        
	public Text countText;
	
	public Animator inAnimator;
	
	public Image compeleteImage;
	public GameObject compeleteTipObject;

	private bool canClick;
	
	private int leagueMatchId;

	public void updateNewLeagueMatch()
	{
		// A positive result is used as the match id; zero or less means no match, which hides a
		// visible icon.
		leagueMatchId = CompetitionManage.isHaveNewLeagueMatch();
		
		if(leagueMatchId > 0) //有新的比赛
		{
			receiveNewLeagueMatch();
			UIController.singleton.uimenu.updateLetterIconPos();
			checkIsFinishAllCondition();
		}
		else if(gameObject.activeSelf)
		{
			canClick = false;
			inAnimator.Play("Icon_LeagueMatchApplyOut",0,0);
			StartCoroutine(CommonManage.DelayToInvokeDo(() => 
			{
				gameObject.SetActive(false);
			},0.5f));
			UIController.singleton.uimenu.updateLetterIconPos(0.5f);
		}
	}
	
	public void receiveNewLeagueMatch()
	{
		if(!gameObject.activeSelf)
		{
			canClick = true;
			gameObject.SetActive(true);
			inAnimator.Play("Icon_LeagueMatchApplyIn",0,0);
		}
	}

	public void click()
	{
		if(!canClick)
		{
			return;
		}

		GameObject g = UIController.singleton.showNode(UI_NODE.UI_LeagueMatchApply);
		
		g.GetComponent<UI_LeagueMatchApply>().initWithData(leagueMatchId);
	}
	
	public void checkIsFinishAllCondition()
	{
		// The tip object is shown only when every entry condition for the stored match is met.
		bool isFinishAllCondition = UI_LeagueMatchApply.isFinishAllCondition(leagueMatchId);
		if(isFinishAllCondition)
		{
			compeleteTipObject.SetActive(true);
		}
		else
		{
			compeleteTipObject.SetActive(false);
		}
		
	}
}
