using UnityEngine;

/// <summary>
/// Serializable record of a staff role id and the recruit season and day.
/// </summary>
[System.Serializable]
public class marketStaffConfig
{
	public int roleId;
	public int recruitSeason;
	public int recruitDay;
}
