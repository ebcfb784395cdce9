/*
 * Holds the state flags for a single hero proficiency node.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class heroProficiencyNode
{
	public bool isBig;

	public bool isUnlock;

	public bool isCurrentUpdate;

	public bool isCurrentTrain;
}
