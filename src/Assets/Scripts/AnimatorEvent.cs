/*
 * Freezes or resumes the assigned Animator by setting its speed, or deactivates this object.
 */
using UnityEngine;

public class AnimatorEvent : MonoBehaviour
{
	public Animator animator;

	public void pausePlay()
	{
		animator.speed = 0f;
	}

	public void continuePlay()
	{
		animator.speed = 1f;
	}

	public void setActiveFalse()
	{
		base.gameObject.SetActive(false);
	}
}
