/*
 * Shows a skill-point gain: one method writes "+1", the other "+3", and each restarts its own
 * animator state from the first frame of layer 0.
 */
using UnityEngine;

public class manager_skill_addPoint : MonoBehaviour {

	public Animator animator;
	public UnityEngine.UI.Text addPointText;

	//杯赛
	public void showCupAnimation()
	{
		addPointText.text = "+1";
		animator.Play ("Manager_skillPoint1", 0, 0);
	}

	//联赛
	public void showLeagueAnimation()
	{
		addPointText.text = "+3";
		animator.Play ("Manager_skillPoint2", 0, 0);
	}

}
