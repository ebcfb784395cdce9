/*
 * Shows a letter icon with the number of unread unlocked letters; each click reads one through
 * TipsManage, updates the count, and fades the icon out once none remain.
 */
using UnityEngine;
using UnityEngine.UI;

public class icon_letter : MonoBehaviour
{
	public Text letterCountText;
	
	public Animator letterAnimator;
	
	private bool canClick;
	
	public void receiveNewLetter()
	{
		if(!gameObject.activeSelf)
		{
			canClick = true;
			gameObject.SetActive(true);
			letterAnimator.Play("Icon_news1In",0,0);
			
			AudioCenter.playSound("sms1");
		}
		
		// The count is refreshed even when the icon was already visible, so repeated arrivals
		// update the number.
		letterCountText.text = TipsManage.getUnlockLetterCount().ToString();
		
		UIController.singleton.uimenu.updateLetterIconPos();
	}
	
	public void clickLetter()
	{
		if(!canClick)
		{
			return;
		}
		
		TipsManage.readUnlockLetter();
		
		int allMailCount = TipsManage.getUnlockLetterCount();
		
		letterCountText.text = allMailCount.ToString();
		if(allMailCount == 0)
		{
			canClick = false;
			letterAnimator.Play("Icon_news1Out",0,0);
			StartCoroutine(CommonManage.DelayToInvokeDo(() => 
			{
				gameObject.SetActive(false);
			},0.5f));
		}
		
		UIController.singleton.uimenu.updateLetterIconPos(0.5f);
	}
}
