/*
 * Holds a serializable pairing of a red-point type with an id.
 */
using UnityEngine;
using LitJson;
using System;

[Serializable]
public class redPoint {
	public redPointType type;
	public int newId;
}
