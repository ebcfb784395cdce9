/// <summary>
/// 存档恢复信息：当前存档和备份存档的概要
/// </summary>
public class repairArchiveData
{
	public bool isHasRepairArchive = false;
	public ArchiveData currentData = new ArchiveData();
	public ArchiveData backupData = new ArchiveData();
}
