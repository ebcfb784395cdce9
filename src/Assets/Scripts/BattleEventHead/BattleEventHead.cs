/*
 * Fills a battle-event head frame for one BattlePlayer. Both show methods first tint the frame by
 * team, then show either the small portrait of the hero that team uses at the player's battle
 * position, or the full player head built from the player's attributes.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleEventHead : MonoBehaviour {

	public player_head playerHead;//人物头像展示  设置成预设体就直接显示而不用从头开始

	Image heroImage;
	BattlePlayer player;//需要保存自己的player类
	// Use this for initialization
	void Start () {
		
	}

	public void showHeroHead(BattlePlayer player)
	{
		this.player = player;
		changeBGColor ();

		// Falls back to hero id 1 when the match has no hero for this team and position.
		int heroId = 1;
		RoleHero hero = ClubController.singleton.matchInfo.getTeamUseHero (player.team_type, player.attribute.battlePosId);
		if (hero != null) {
			heroId = hero.heroId;
		} 

		heroImage = playerHead.transform.Find ("heroHead").GetComponent<Image>();
		heroImage.sprite = HeroInfo.getSmallHeroHead (heroId);
	}

	public void showPlayerHead(BattlePlayer player)
	{
		this.player = player;
		changeBGColor ();
		playerHead.initBattleWithData (player.attribute);
	
	}

	void changeBGColor()
	{
		if (player.team_type == teamType.red) {
			transform.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("UI/Fream_game3");
		} else {
			transform.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("UI/Fream_game2");
		}
	}

}
