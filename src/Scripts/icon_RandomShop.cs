/*
 * Pops an icon in for the random shop and handles its click: the shop opens directly, or, while a
 * shop chat is pending, the click goes through guide step 50 or tips event 52 instead.
 */
using UnityEngine;

public class icon_RandomShop : MonoBehaviour
{
	public Animator uiAnimator;
	
	private bool canClick;
	
	public void receiveEvent()
	{
		if(!gameObject.activeSelf)
		{
			canClick = true;
			gameObject.SetActive(true);
			uiAnimator.Play("Icon_news2In",0,0);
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

		// isRandomShopShowChat is cleared on both branches, so the guide or tips path runs once
		// and later clicks open the shop directly.
		if(ItemManage.isRandomShopShowChat)
		{
			if(GuideManage.isNotDoneGuide(50))
			{
				ItemManage.isRandomShopShowChat = false;
				
				System.Action doEvent = () => 
				{
					UIController.singleton.showNode(UI_NODE.UI_ShopRandom);
				};

				GuideManage.triggerEvent(GuideEvent.RandomShop,doEvent);
			}
			else
			{
				ItemManage.isRandomShopShowChat = false;
				TipsManage.showEvent(52);
			}
				
		}
		else
		{
			UIController.singleton.showNode(UI_NODE.UI_ShopRandom);
		}
		
		UIController.singleton.uimenu.updateLetterIconPos(0.5f);
		
	}
}
