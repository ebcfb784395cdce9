/*
 * Holds a background object with its start position, width and horizontal movement limit.
 */
using UnityEngine;
public class BgClass
{
	public GameObject bgObj;
	public Vector3 initPos;
	public float bgWidth;
	public float maxMoveX;
}
