/*
 * One selectable result card after a work session. initWithData picks work and grade sprites and
 * text colour, then enables the card after 1 s plus 0.2 s per seq, e.g. seq 2 waits 1.4 s. A click
 * plays the chosen animation, adds a delayed sound for grade 3, and hands the card's percent to
 * the callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class work_result : MonoBehaviour
{
	public Image workImage1;
	public Sprite[] workSprites1;
	public Image workImage2;
	public Sprite[] workSprites2;
	public Image resultLevelImage1;
	public Sprite[] resultLevelSprites1;
	public Image resultLevelImage2;
	public Sprite[] resultLevelSprites2;
	public Text workDescText;
	public Text workDesc1Text;
	
	public Text percentText;
	
	public Animator clickAnimator;

	private bool canClick;
	private int level = 1;
	
	private int seq;
	private int percent;
	
	private System.Action<int> clickCallBack;
	
	// Use this for initialization
	void Start () {
		
	}
	
	public void initWithData(workType work,int seq ,int level ,int percent ,string titleId ,System.Action<int> clickCallBack)
	{
		this.seq = seq;
		this.clickCallBack = clickCallBack;
		this.percent = percent;
		this.level = level;

		// Only these four work types set sprites; others keep the images already on the card.
		switch (work)
		{
			case workType.Sponsor:
				workImage1.sprite = workSprites1[0];
				workImage2.sprite = workSprites2[0];
				break;
			case workType.TacticalResearch:
				workImage1.sprite = workSprites1[1];
				workImage2.sprite = workSprites2[1];
				break;
			case workType.TeamContact:
				workImage1.sprite = workSprites1[2];
				workImage2.sprite = workSprites2[2];
				break;
			case workType.UpgradeTalent:
				workImage1.sprite = workSprites1[3];
				workImage2.sprite = workSprites2[3];
				break;
		}

		// Levels 1 to 3 map to sprite index 2 down to 0 with red, yellow and green text; other
		// levels leave both unchanged.
		switch (level)
		{
			case 1:
				resultLevelImage1.sprite = resultLevelSprites1[2];
				resultLevelImage2.sprite = resultLevelSprites2[2];
				workDescText.color = new Color32(255,53,53,255);
				break;
			case 2:
				resultLevelImage1.sprite = resultLevelSprites1[1];
				resultLevelImage2.sprite = resultLevelSprites2[1];
				workDescText.color = new Color32(254,206,85,255);
				break;
			case 3:
				resultLevelImage1.sprite = resultLevelSprites1[0];
				resultLevelImage2.sprite = resultLevelSprites2[0];
				workDescText.color = new Color32(4,255,0,255);
				break;
		}

		percentText.text = "+" + percent + "%";
		workDescText.text = CommonManage.getLanguageByID(titleId);
		workDesc1Text.text = CommonManage.getLanguageByID(titleId);

		// Unscaled time keeps the reveal running even when the game's time scale is changed or
		// zero.
		StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(() => 
		{
			canClick = true;
			clickAnimator.Play("CompleteChoose1",0 ,0);
		},1f + seq * 0.2f));
	}

	public void click()
	{
		if(!canClick)
		{
			return;
		}
		AudioCenter.playSound("tap1");
		
		// canClick is cleared first so only one click per card reaches the callback.
		canClick = false;
		clickAnimator.Play("CompleteChoose2",0 ,0);
		if(level == 3)
		{
			StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(() => 
			{
				AudioCenter.playSound("perfect1");
			},0.2f));
		}
		clickCallBack(percent);
	}
}
