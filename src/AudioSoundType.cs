/// <summary>
/// 音效（成员名就是 Resources/Audio 下的音效名，数值是 AudioCenter 里的音效id）
/// </summary>
public enum AudioSoundType
{
	button1,
	button2,
	button3,
	button4,
	button5,
	tap,
	tap1,
	tap2,
	tap3,
	tips1,
	tips2,
	tips4,
	tips5,
	sms1,
	perfect,
	perfect1,
	upgrade1,
	upgrade2,
	unlock1,
	sell1,
	cheer,
	gift1,
	show1,
	box1,
	box2,
	box3,
	car1,
	car2,
	car3,
	game_win,
	game_lose,
	HeroBan,
	HeroSelect
}
