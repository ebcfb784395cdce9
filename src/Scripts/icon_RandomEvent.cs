/*
 * Pops up an icon for a pending random event and removes it once clicked, asking the menu to
 * re-lay its icons after each change.
 */
using UnityEngine;
using UnityEngine.UI;

public class icon_RandomEvent : MonoBehaviour
{
	public Text randomEventCountText;
	public Animator randomEventAnimator;

	private bool canClick;
	
	public void receiveNewRandomEvent()
	{
		if(!gameObject.activeSelf)
		{
			canClick = true;
			gameObject.SetActive(true);
			randomEventAnimator.Play("Icon_news2In",0,0);
			AudioCenter.playSound("sms1");
		}
		
		UIController.singleton.uimenu.updateLetterIconPos();
	}
	
	public void click()
	{
		if(!canClick)
		{
			return;
		}

		RandomEventManage.showNightRandomEvent();
		
			// canClick drops first so the 0.5 s fade-out cannot be clicked again before the object
			// turns off.
			canClick = false;
			randomEventAnimator.Play("Icon_news2Out",0,0);
			StartCoroutine(CommonManage.DelayToInvokeDo(() => 
			{
				gameObject.SetActive(false);
			},0.5f));
		
		UIController.singleton.uimenu.updateLetterIconPos(0.5f);
	}
}
