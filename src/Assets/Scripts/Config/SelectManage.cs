/*
 * Serializable room record with id, level and upgrade fields.
 */
using UnityEngine;
using System;
using LitJson;

[Serializable]
public class RoomConfig{
	public int id=1;
	public int level;
	public bool upIng;
	public float upTime;
	public float upAllTime = 999;
}
