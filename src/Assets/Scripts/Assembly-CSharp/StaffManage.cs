/*
 * Declares a staff type record made of a name id and a work time.
 */
using UnityEngine;

public class StaffTypeConfig
{
	public string typeNameId;
	
	public float workTime;
}
