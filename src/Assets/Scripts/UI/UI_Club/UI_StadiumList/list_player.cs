/*
 * Shared row view for a player on match and lineup screens. initWithRoleAttribte or
 * initWitRoleAnimation store the player and call showData, which fills whichever widgets the
 * prefab has assigned. Each tactic icon carries its tactic id in its GameObject name and gets
 * pointer enter and exit handlers. These show one cached tooltip per parent, placed by the icon's
 * height and the concrete subclass. switchShowInfo moves the row between base info, attribute bars
 * and tactics, and subclasses build their own init and animations on showData.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using LitJson;
using System;

public class list_player : UI_Base
{
    /// <summary>
    /// Cloned on the first hover of a normal tactic when the parent has no child named
    /// "tacticsInfo" yet.
    /// </summary>
    public list_TacticalResearch tacticsPrefab;
    public GameObject tacticsTalentPrefab;
    public RoleAnimation role;
    public RoleAttribute attribute;
    public Text nicknameText;
    public player_head playerHead;
    public Image posImage;
    public Text levelText;
    public Image talentImage;
    public Text scoreText;
    public Text vitalityText;
    public Text spiritText;
    public Image vitalityBarImage;
    public Image spiritBarImage;
    public teamType team;
    public GameObject baseInfoGO;
    public GameObject attributeGO;
    public Image[] attributeImages;
    public GameObject tacticsGO;
    public Image[] tacticsImages;
    /// <summary>
    /// Index of the visible panel: 0 is base info, 1 is attributes, 2 is tactics.
    /// </summary>
    public int switchSeq;

    private UI_Game ui_Game;
    private Action<int> refreshList;
    private list_TacticalResearch tacticsInfo;
    private GameObject talentTacticsInfo;

    public void initWithRoleAttribte(RoleAttribute _attribte)
    {
        attribute = _attribte;
        showData();
    }

    public void initWitRoleAnimation(RoleAnimation _role)
    {
        role = _role;
        attribute = role.roleInfo.attribute;
        showData();
    }

    void showData()
    {
        // Every widget except nicknameText is tested with Unity's object truth check and skipped
        // when unassigned, so prefabs that omit a widget still bind.
        if (playerHead)
        {
            playerHead.initWithData(attribute);
        }
        nicknameText.text = attribute.nickname;

        if (levelText)
        {
            levelText.text = CommonManage.getLevelString(attribute.level);
        }

        if (posImage)
        {
            ResManage.setBattlePosImage(attribute.battlePosId, posImage);
        }

        if (talentImage)
        {
            talentImage.sprite = ResManage.getLevelSprite(attribute.talentLevel);
        }



        if (scoreText)
        {
            scoreText.text = ScoreManage.getPlayerScore(attribute).ToString();
        }

        if (vitalityText)
        {
            vitalityText.text = attribute.vitality.ToString();
        }


        if (vitalityBarImage)
        {
            // Vitality and spirit bars treat 100 as full, so vitality 75 fills 0.75.
            vitalityBarImage.fillAmount = attribute.vitality / 100f;
        }

        if (spiritText)
        {
            spiritText.text = attribute.spirit.ToString();
        }

        if (spiritBarImage)
        {
            spiritBarImage.fillAmount = attribute.spirit / 100f;
        }
        if (attributeGO)
        {
            int i = 0;
            // Bars follow the list's order, so attributeImages needs at least as many entries as
            // the list. Fill is value over ClubController.attributeMax, so 45 with a max of 90
            // fills 0.5. A sibling named Text, where present, shows the raw value.
            foreach (int value in attribute.getRealBattleAttributeList())
            {
                attributeImages[i].fillAmount = 1f * value / ClubController.attributeMax;
                if (attributeImages[i].transform.parent.Find("Text"))
                {
                    attributeImages[i].transform.parent.Find("Text").GetComponent<Text>().text = value.ToString();
                }
                i++;
            }
        }

        if (tacticsGO)
        {
            int j = 0;
            foreach (int tactic in attribute.tacticsList)
            {
                // Tactic slots line up with tacticsImages by index, and a slot of zero or less
                // hides the icon's parent.
                if (tactic > 0)
                {
                    tacticsImages[j].sprite = ResManage.getTacticImage(TacticManage.getTacticIconId(tactic));
                    // The hover handlers read this name back with int.Parse to look up the tactic.
                    tacticsImages[j].name = tactic.ToString();
                    // The first slot gets the talent tooltip and every later slot gets the normal
                    // one.
                    if (j == 0)
                    {
                        EventTriggerListener.Get(tacticsImages[j].gameObject).onEnter = showTalentTacticsTips;
                        EventTriggerListener.Get(tacticsImages[j].gameObject).onExit = unShowTalentTacticsTips;
                    }
                    else
                    {
                        EventTriggerListener.Get(tacticsImages[j].gameObject).onEnter = showNormalTacticsTips;
                        EventTriggerListener.Get(tacticsImages[j].gameObject).onExit = unShowNormalTacticsTips;
                    }
                    // When ClubController.testDebugOpen is set, the tactic id and its
                    // tactic_points go into a Text child if one exists.
                    if (ClubController.testDebugOpen && tacticsImages[j].transform.Find("Text") != null)
                    {
                        tacticsImages[j].transform.Find("Text").GetComponent<Text>().text = tactic + "-" + (string)TacticManage.getTacticNode(tactic)["tactic_points"];
                    }
                }
                else
                {
                    tacticsImages[j].transform.parent.gameObject.SetActive(false);
                }
                j++;
            }
        }

    }



    public void onClick()
    {
    }

    public void showNormalTacticsTips(GameObject go, PointerEventData eventData)
    {
        // All rows under the same parent share one tooltip. It is found there by name,
        // instantiated only when absent, then cached in this row.
        if (tacticsInfo == null)
        {
            Transform tempTransform = transform.parent.Find("tacticsInfo");
            if (tempTransform == null)
            {
                tacticsInfo = (Instantiate(tacticsPrefab) as list_TacticalResearch);
                tacticsInfo.name = "tacticsInfo";
                tacticsInfo.transform.SetParent(transform.parent, false);
                tacticsInfo = tacticsInfo.GetComponent<list_TacticalResearch>();
            }
            else
            {
                tacticsInfo = tempTransform.GetComponent<list_TacticalResearch>();
            }
        }
        Vector3 tacticsInfoPos = go.transform.position;
        // Clamps the anchor height to between -8 and -5, so an icon at y -3 puts the tooltip at -5
        // and one at -9 puts it at -8.
        if (tacticsInfoPos.y > -5)
        {
            tacticsInfoPos.y = -5;
        }
        else if (tacticsInfoPos.y < -8)
        {
            tacticsInfoPos.y = -8;
        }

        float tempOffset = 1.5f;

        // list_player_6 rows, and list_player_8 rows for team A, put the tooltip 1.5 units to the
        // left; all other rows put it 1.5 units to the right.
        if (GetType().Name == "list_player_6" || (GetType().Name == "list_player_8" && team == teamType.A))
        {
            tempOffset = -1.5f;
        }

        tacticsInfo.transform.position = tacticsInfoPos + new Vector3(tempOffset, 0, 0);
        tacticsInfo.initWithData(TacticManage.getTacticNode(int.Parse(go.name)), null);
        // The research card's completed marker is always hidden in this tooltip.
        tacticsInfo.completedObj.gameObject.SetActive(false);
        tacticsInfo.gameObject.SetActive(true);
    }

    public void showTalentTacticsTips(GameObject go, PointerEventData eventData)
    {
        if (talentTacticsInfo == null)
        {
            Transform tempTransform = transform.parent.Find("talentTacticsInfo");
            if (tempTransform == null)
            {
                talentTacticsInfo = Instantiate(tacticsTalentPrefab);
                talentTacticsInfo.name = "talentTacticsInfo";
                talentTacticsInfo.transform.SetParent(transform.parent, false);
            }
            else
            {
                talentTacticsInfo = tempTransform.gameObject;
            }
        }
        Vector3 tacticsInfoPos = go.transform.position;
        // The talent tooltip snaps to -4.7 above -5 and to -8.3 below -8, and keeps heights in
        // between unchanged.
        if (tacticsInfoPos.y > -5)
        {
            tacticsInfoPos.y = -4.7f;
        }
        else if (tacticsInfoPos.y < -8)
        {
            tacticsInfoPos.y = -8.3f;
        }


        float tempOffset = 1.5f;

        if (GetType().Name == "list_player_6" || (GetType().Name == "list_player_8" && team == teamType.A))
        {
            tempOffset = -1.5f;
        }

        talentTacticsInfo.transform.position = tacticsInfoPos + new Vector3(tempOffset, 0, 0);
        JSONNode tacticJson = TacticManage.getTacticNode(int.Parse(go.name));
        // Name and description are filled by child path, so the talent prefab must keep these
        // exact child names.
        talentTacticsInfo.transform.Find("card/Image (2)/name (1)").GetComponent<Text>().text = CommonManage.getLanguageByID((string)tacticJson["L_tactic_name"]);
        talentTacticsInfo.transform.Find("card/Image (2)/Text").GetComponent<Text>().text = list_TacticalResearch.replaceDescString(CommonManage.getLanguageByID((string)tacticJson["L_tactic_ability"]), (string)tacticJson["tactic_ability_s"]);

        talentTacticsInfo.gameObject.SetActive(true);
    }

    public void unShowNormalTacticsTips(GameObject go, PointerEventData eventData)
    {
        // Relies on the matching enter handler having already run and cached the tooltip.
        tacticsInfo.gameObject.SetActive(false);
    }

    public void unShowTalentTacticsTips(GameObject go, PointerEventData eventData)
    {

        talentTacticsInfo.gameObject.SetActive(false);
    }


    public void switchShowInfo(int seq = -1)
    {
        // A non-negative seq picks a panel directly. The default -1 advances by one and wraps
        // after 2, so 2 goes to 0.
        if (seq >= 0)
        {
            switchSeq = seq;
        }
        else
        {
            switchSeq += 1;
            if (switchSeq > 2)
            {
                switchSeq = 0;
            }
        }
        switch (switchSeq)
        {
            case 0:
                baseInfoGO.SetActive(true);
                attributeGO.SetActive(false);
                tacticsGO.SetActive(false);
                break;
            case 1:
                baseInfoGO.SetActive(false);
                attributeGO.SetActive(true);
                tacticsGO.SetActive(false);
                break;
            case 2:
                baseInfoGO.SetActive(false);
                attributeGO.SetActive(false);
                tacticsGO.SetActive(true);
                break;
            // A value above 2 passed directly is stored but changes no panel, and the next advance
            // then wraps to 0.
            default:
                break;
        }
    }
}
