/*
 * Report counterpart of the letter icon: new reports show the phone icon with ReportManage's
 * count, each click reads a report, and the icon fades out and deactivates after 0.5 s when the
 * count reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class icon_report : MonoBehaviour
{
	public Text reportCountText;
	
	public Animator reportAnimator;
	
	private bool canClick;
	
	public void receiveNewReport()
	{
		if(!gameObject.activeSelf)
		{
			canClick = true;
			gameObject.SetActive(true);
			reportAnimator.Play("PhoneIconIn",0,0);
			
			AudioCenter.playSound("sms1");
		}
		
		reportCountText.text = ReportManage.getReportCount().ToString();
		
		UIController.singleton.uimenu.updateLetterIconPos();
	}
	
	public void click()
	{
		if(!canClick)
		{
			return;
		}
		
		ReportManage.readReport();
		
		int allMailCount = ReportManage.getReportCount();
		
		reportCountText.text = allMailCount.ToString();
		if(allMailCount == 0)
		{
			// Clicks are blocked as soon as the count hits zero, before the fade-out finishes.
			canClick = false;
			reportAnimator.Play("PhoneIconOut",0,0);
			StartCoroutine(CommonManage.DelayToInvokeDo(() => 
			{
				gameObject.SetActive(false);
			},0.5f));
		}
		
		UIController.singleton.uimenu.updateLetterIconPos(0.5f);
	}
}
