/*
 * Freezes this object's Animator by setting its playback speed to zero.
 */
using UnityEngine;

public class HouseBG : MonoBehaviour 
{
	public void IntoNightStopAniamtion()
	{
		GetComponent<Animator>().speed = 0;
	}
}
