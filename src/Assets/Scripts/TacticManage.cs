/*
 * Declares a serializable record pairing a tactic id with a percent.
 */
using LitJson;
using System;
using UnityEngine;

[Serializable]
public class tactic_info
{
    public int id;
    public int percent;
}
