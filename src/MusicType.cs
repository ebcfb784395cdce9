/// <summary>
/// 背景音乐（UIController.playMusic）
/// </summary>
public enum MusicType
{
	Start,
	Home,
	Battle,
	BattleReady,
	Comic
}
