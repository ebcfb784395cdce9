/*
 * Plain serializable record of a team's id, extraFans and growUpDay values.
 */
using System;
using UnityEngine;

[System.Serializable]
public class teamInformation {
    public int id;
    public int extraFans;
    public int growUpDay;
    public teamInformation() { }
}
