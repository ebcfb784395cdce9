/*
 * Lineup simulator: each battle position gets a HeroPlayer, and each lineup config entry gets an
 * effect node. Choosing a position calls showPlayerHeroList, which lists the unlocked heroes of
 * one player at that position. Choosing a hero calls selectOneHero, which stores it on that
 * position's HeroPlayer and recalculates. The attribute totals of all filled positions then feed
 * the effect nodes and the radar. currentBattlePos, currentPlayerList and currentPlayerNum are
 * shared state. showPlayerHeroList must run before selectOneHero or clickPlayerLeftOrRight, since
 * those read that state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using System.Linq;
using System;
using LitJson;

public class LineupSimulator : MonoBehaviour {

    /// <summary>
    /// 5个阵营选择列表
    /// </summary>
    public GameObject fivePosGO;
    /// <summary>
    /// 选择英雄阵营
    /// </summary>
    public GameObject selectHeroGo;

    public GameObject heroPlayerPrefab;
    public Transform heroPlayerListNode;

    public GameObject heroInfoVerticalPrefab;
    public Transform heroInfoVerticalListNode;

    public GameObject heroLineUpEffectPrefab;
    public Transform heroLineUpEffectListNode;

    public HeroRadar heroRadar;
    public Button playerLeftButton;
    public Button playerRightButton;
    public list_player playerInfo;

    public Button submitHeroButton;

    public GameObject lineUpEffectTips;

    public Text battlePosSelectText;

    /// <summary>
    /// 当前玩家posList中排的序列index
    /// </summary>
    int currentPlayerNum;
    /// <summary>
    /// Last hero chosen, kept so it can be deselected when another hero is picked.
    /// </summary>
    HeroInfo currentSelectHeroInfo;

    /// <summary>
    /// 当前阵容位置
    /// </summary>
    string currentBattlePos;

    List<HeroInfo> currentHeroList = new List<HeroInfo>();
    /// <summary>
    /// 当前玩家posList
    /// </summary>
    List<RoleAttribute> currentPlayerList = new List<RoleAttribute>();
    RoleAttribute currentRoleAttribute;

    /// <summary>
    /// Keyed by the names in CommonManage.battlePosList. Dictionary.Add throws on a duplicate name.
    /// </summary>
    Dictionary<string, HeroPlayer> battlePosDict = new Dictionary<string, HeroPlayer>();

    List<HeroLineUpEffectNode> heroLineUpEffectList = new List<HeroLineUpEffectNode>();
 
    void Start() {
		foreach (string name in CommonManage.battlePosList) {
			var gameObject = Instantiate(heroPlayerPrefab);
			var node = gameObject.GetComponent<HeroPlayer>();
			node.initData(name, this);
			gameObject.transform.SetParent(heroPlayerListNode, false);
			battlePosDict.Add(name, node);
		}


		foreach (int id in HeroManage.lineUpConfig.Keys) {
			var gameObject = Instantiate(heroLineUpEffectPrefab);
			var node = gameObject.GetComponent<HeroLineUpEffectNode>();
			node.initData(id, null);
			gameObject.transform.SetParent(heroLineUpEffectListNode, false);
			heroLineUpEffectList.Add(node);
		}

	}


    /// <summary>
    /// 展示对应的玩家选择英雄列表
    /// </summary>
    public void showPlayerHeroList(RoleAttribute attribute, HeroPlayer heroPlayer) {

        // A given heroPlayer decides the position. Otherwise the position comes from the
        // attribute's role id.
        if(heroPlayer != null) {
			currentBattlePos = heroPlayer.battlePos;
        }else if(attribute != null) { 
            currentBattlePos = RoleManage.getPlayerBattlePos(attribute.roleid);
        }

		battlePosSelectText.text = CommonManage.getBattlePosText(currentBattlePos) + " " + CommonManage.getLanguageByID("UI_words_271");

		currentPlayerList = RoleManage.getPlayerListByBattlePos(currentBattlePos);

        // 为空，表示展示默认数据
        if (attribute == null) {
            // Needs at least one player at the position, since index 0 is read.
            currentRoleAttribute = currentPlayerList[0];
        }
        else {
            // 查序列
            for (int i = 0; i < currentPlayerList.Count; i++) {
                // Matches by reference. If no entry matches, currentPlayerNum and
                // currentRoleAttribute keep their earlier values.
                if (currentPlayerList[i] == attribute) {
                    currentPlayerNum = i;
                    currentRoleAttribute = currentPlayerList[i];
                }
            }
        }

        // With zero or one player there is nothing to cycle through, so both arrows are hidden.
        if (currentPlayerList.Count <= 1) {
            playerLeftButton.gameObject.SetActive(false);
            playerRightButton.gameObject.SetActive(false);
        }
        else {
            playerLeftButton.gameObject.SetActive(true);
            playerRightButton.gameObject.SetActive(true);
        }
        // Old HeroInfo references and list children are dropped before the list is rebuilt for the
        // shown player.
        currentHeroList.Clear();
        fivePosGO.gameObject.SetActive(false);
        selectHeroGo.gameObject.SetActive(true);
        CommonManage.removeAllChild(heroInfoVerticalListNode.gameObject);

        playerInfo.initWithRoleAttribte(currentRoleAttribute);

		List<RoleHero> list = currentRoleAttribute.getUnlockHeroList();
        foreach (RoleHero hero in list) {
            var gameObject = Instantiate(heroInfoVerticalPrefab);
            var heroInfo = gameObject.GetComponent<HeroInfo>();
            heroInfo.setDefaultColorGray();
            heroInfo.setStrengthenColor(new Color32(30, 255, 0, 255), new Color32(28, 99, 0, 128));
            heroInfo.setWeakenColor(new Color32(255, 75, 75, 255), new Color32(120, 0, 0, 128));
            heroInfo.initData(hero);
			heroInfo.setSimulator(this);
            gameObject.transform.SetParent(heroInfoVerticalListNode, false);
            currentHeroList.Add(heroInfo);

            // Replays a click on the hero already assigned to this position, so reopening the
            // position shows its current pick.
            if (heroPlayer != null && heroPlayer.isSelectPlayer && hero.heroId == heroPlayer.heroInfo.roleHero.heroId) {
                heroInfo.onClick();
            }
        }
    }

    /// <summary>
    /// 展示5个阵营的list
    /// </summary>
    public void showFivePosList() {
        fivePosGO.gameObject.SetActive(true);
        selectHeroGo.gameObject.SetActive(false);
    }

    public void selectOneHero(HeroInfo hero) {

        // A null hero clears this position's pick. Either branch throws if currentBattlePos is not
        // a key of battlePosDict.
        if(hero == null) {
			battlePosDict[currentBattlePos].unSelectHero();
		} else {
			// Unity's bool test on an Object is false for a destroyed one. The previous hero is
			// deselected only when it differs and is still selected.
			if (currentSelectHeroInfo && currentSelectHeroInfo.isSelected && currentSelectHeroInfo != hero) {
				currentSelectHeroInfo.unSelect();
			}
			currentSelectHeroInfo = hero;
			battlePosDict[currentBattlePos].selectHero(currentRoleAttribute, currentSelectHeroInfo.roleHero);
		}
		// 计算属性
		calculateAttributePoints();
    }



    public void onClickSubmitHero() {
        showFivePosList();
    }

	/// <summary>
	/// 计算属性值和阵容英雄id
	/// </summary>
    void calculateAttributePoints() {
        // Attribute key k adds into values[k-1], so keys must be 1 to 5. Example: picks {1:2, 3:1}
        // and {1:1} give values[0] = 3 and values[2] = 1, which the radar draws as 60 and 20.
        var values = new float[5];
		var heroList = new List<int>();

		foreach (var battlePosNode in battlePosDict.Values) {
			// Positions without a chosen hero add nothing.
			if (!battlePosNode.isSelectPlayer) {
                continue;
            }
			foreach (var i in battlePosNode.heroInfo.attributeDict) {
				values[i.Key-1] = values[i.Key-1] + i.Value;
			}
			heroList.Add(battlePosNode.heroInfo.heroStatus.heroId);
		}

        updateLineUpEffect(values, heroList);
        heroRadar.updateData(values);

    }

    /// <summary>
    /// Steps by lOrR and wraps once at either end. Example: with 3 players, 0 - 1 becomes 2, and 2
    /// + 1 becomes 0.
    /// </summary>
    public void clickPlayerLeftOrRight(int lOrR) {
        currentPlayerNum += lOrR;
        // 判断溢出
        if (currentPlayerNum < 0) {
            currentPlayerNum = currentPlayerList.Count - 1;
        }
        if (currentPlayerNum >= currentPlayerList.Count) {
            currentPlayerNum = 0;
        }
        currentRoleAttribute = currentPlayerList[currentPlayerNum];

        // The list is rebuilt for the new player, then the position's pick is cleared and the
        // totals recalculated.
        showPlayerHeroList(currentRoleAttribute, null);
        selectOneHero(null);
    }

    public void updateLineUpEffect(float[] values, List<int> heroList) {
        // Each node receives both the attribute totals and the chosen hero ids.
        foreach(var node in heroLineUpEffectList) {
            node.updateStatus(values);
            node.updateStatus(heroList);
        }
    }

    public void showLineUpEffectTips(GameObject go, PointerEventData eventData) {

        lineUpEffectTips.gameObject.SetActive(true);
        // The tip appears 60 above the hovered effect node.
        lineUpEffectTips.transform.localPosition = go.transform.localPosition + new Vector3(0, 60, 0);
        JSONNode jsonData = go.GetComponent<HeroLineUpEffectNode>().node;
        // The proficiency block is shown only when proficiency_effcet is 1. s1 to s3 are shown as
        // percentages, so 0.15 reads 15%.
        if(jsonData["proficiency_effcet"].AsInt == 1) {
            lineUpEffectTips.transform.Find("ProficiencyNode").gameObject.SetActive(true);
            lineUpEffectTips.transform.Find("ProficiencyNode/Text1").GetComponent<Text>().text = jsonData["s1"].AsFloat * 100 + "%";
            lineUpEffectTips.transform.Find("ProficiencyNode/Text2").GetComponent<Text>().text = jsonData["s2"].AsFloat * 100 + "%";
            lineUpEffectTips.transform.Find("ProficiencyNode/Text3").GetComponent<Text>().text = jsonData["s3"].AsFloat * 100 + "%";
        }
        else {
            lineUpEffectTips.transform.Find("ProficiencyNode").gameObject.SetActive(false);
        }


		lineUpEffectTips.transform.Find("Desc").GetComponent<Text>().text = HeroManage.getLineUpEffectDesc(jsonData);
    }

    public void unShowLineUpEffectTips(GameObject go, PointerEventData eventData) {

        lineUpEffectTips.gameObject.SetActive(false);
    }

}
