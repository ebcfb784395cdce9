using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 战斗资源: 精灵图取自战斗场景 BattleManage 上配置的图, 特效预设体从 Resources/Prefabs/Battle 加载(缓存)
/// </summary>
public static class BattleRes {

	private static Dictionary<string, GameObject> prefabCache = new Dictionary<string, GameObject>();

	private static GameObject loadPrefab(string prefabName){
		GameObject prefab;
		if (!prefabCache.TryGetValue (prefabName, out prefab) || prefab == null) {
			prefab = Resources.Load<GameObject> ("Prefabs/Battle/" + prefabName);
			prefabCache [prefabName] = prefab;
		}
		return prefab;
	}

	private static string teamSuffix(teamType team){
		if (team == teamType.red) {
			return "_red";
		}
		return "_blue";
	}

	/// <summary>
	/// 血条 预设
	/// </summary>
	public static GameObject BloodBar {
		get { return loadPrefab ("BloodBar"); }
	}

	/// <summary>
	/// 蓝方gank箭头
	/// </summary>
	public static GameObject blueGankArrow {
		get { return loadPrefab ("GankArrow_blue"); }
	}

	/// <summary>
	/// 红方gank箭头
	/// </summary>
	public static GameObject redGankArrow {
		get { return loadPrefab ("GankArrow_red"); }
	}

	/// <summary>
	/// 通用飘字提示 (root/text 显示 TipsWordSprites)
	/// </summary>
	public static GameObject commonTipsImage {
		get { return loadPrefab ("CommonTips"); }
	}

	//远程攻击子弹
	public static GameObject getAttackBullet(teamType team){
		return loadPrefab ("AttackBullet" + teamSuffix (team));
	}

	//近战攻击特效
	public static GameObject getAttackEffect(teamType team){
		return loadPrefab ("AttackEffect" + teamSuffix (team));
	}

	//消耗子弹
	public static GameObject getPokeBullet(teamType team){
		return loadPrefab ("PokeBullet" + teamSuffix (team));
	}

	//防御塔被摧毁特效
	public static GameObject getDamagedTowerEffect(teamType team){
		return loadPrefab ("TowerDestroyEffect" + teamSuffix (team));
	}

	//水晶被摧毁特效
	public static GameObject getDamagedCrystalEffect(teamType team){
		return loadPrefab ("CrystalDestroyEffect" + teamSuffix (team));
	}

	//英雄死亡特效
	public static GameObject getHeroDieEffect(teamType team){
		return loadPrefab ("HeroDieEffect" + teamSuffix (team));
	}

	//大小龙死亡特效
	public static GameObject getMonsterDieEffect(monsterType type){
		return loadPrefab ("MonsterDieEffect_" + type);
	}

	private static Sprite getArraySprite(Sprite[] sprites, int index){
		if (sprites == null || index < 0 || index >= sprites.Length) {
			return null;
		}
		return sprites [index];
	}

	/// <summary>
	/// 身体精灵: 小兵按种类, 英雄按位置(位置图标 0..4)
	/// </summary>
	public static Sprite getBodySprite(playerType pType, teamType team, soldierType sType, battleStation station){
		BattleManage bm = BattleManage.singleton;
		bool isRed = team == teamType.red;
		if (pType == playerType.soldier) {
			switch (sType) {
			case soldierType.melee:
				return isRed ? bm.RedSoldierMeleeSprite : bm.BlueSoldierMeleeSprite;
			case soldierType.remote:
				return isRed ? bm.RedSoldierRemoteSprite : bm.BlueSoldierRemoteSprite;
			case soldierType.super:
				return isRed ? bm.RedSoldierSuperSprite : bm.BlueSoldierSuperSprite;
			}
			return null;
		}
		if (pType == playerType.hero) {
			return getArraySprite (isRed ? bm.RedHeroSprites : bm.BlueHeroSprites, (int)station - 1);
		}
		return null;
	}

	/// <summary>
	/// 英雄底图
	/// </summary>
	public static Sprite getBodySpriteBG(playerType pType, teamType team){
		BattleManage bm = BattleManage.singleton;
		if (pType != playerType.hero) {
			return null;
		}
		return team == teamType.red ? bm.RedHeroSpritesBG : bm.BlueHeroSpritesBG;
	}

	//被摧毁的防御塔
	public static Sprite getDamagedTowerSprite(teamType team){
		BattleManage bm = BattleManage.singleton;
		return team == teamType.red ? bm.RedDamagedTower : bm.BlueDamagedTower;
	}

	//被摧毁的争霸水晶
	public static Sprite getDamagedCrystalSprite(teamType team){
		BattleManage bm = BattleManage.singleton;
		return team == teamType.red ? bm.RedDamagedCrystal : bm.BlueDamagedCrystal;
	}

	//被摧毁的基地水晶
	public static Sprite getDamagedStrongHoldSprite(teamType team){
		BattleManage bm = BattleManage.singleton;
		return team == teamType.red ? bm.RedDamagedStrongHold : bm.BlueDamagedStrongHold;
	}

	//死亡的大型野怪
	public static Sprite getDamagedJungleMonsterSprite(){
		return BattleManage.singleton.DamagedJungleMonsterSprite;
	}
}
