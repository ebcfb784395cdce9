/*
 * Declares a holder that pairs a public workType with a private float time.
 */
using UnityEngine;

public class workProgress
{
	public workType work;
	
	float workTime;
}
