/// <summary>
/// Save-slot summary: team name, day and season that start at 1, and the save time as text.
/// </summary>
public class ArchiveData
{
	public string teamName = string.Empty;
	public int Day = 1;
	public int teamSeason = 1;
	public string saveTime = string.Empty;
}
