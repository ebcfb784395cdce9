/*
 * Shows a card for each newly unlocked player and lets the user page through them. Start turns the
 * ids in TipsManage.unlockPlayerList into RoleAttribute records, empties that list and passes the
 * records to initData(list), which stores them and shows the one at index. initData(attribute)
 * fills every widget for one player: texts, attribute bars, habit badges, the 3D figure, the
 * tactic card and the hero icons. clickNext advances index and reloads after the card animation;
 * past the last player it runs closeAction and closes. Pointer handlers on the tactic icon, habit
 * badges and hero icons show and hide the tip panels.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using LitJson;
using DG.Tweening;

public class UI_RoleCard : UI_Base
{
    /// <summary>
    /// Players shown by this card, in paging order; set by initData(list).
    /// </summary>
    public List<RoleAttribute> attributeList;
    /// <summary>
    /// Player currently shown; the tactic, habit and hero tooltip handlers read from it.
    /// </summary>
    public RoleAttribute attribute;

    public Text nicknameText;
    public Image posImage;    // 位置图片
    public Text levelText;    // 等级
    public Image talentImage;   // 天赋使可以为null
    public Image tacticsImage;  // 战术 可以为null
    public Image[] battleAttributeList; // 顺序上中下前5个战斗属性
    public Image[] habitList;   // 最大为2


    public Text scoreText;
    public Text birthdayText;
    public Text hobbyText;


    public Animator ui_animator;
    public Animator tactics_animator;

    public GameObject BG_object;

    public Text talentTacticNameText;
    public Text talentTacticDescText;

    public Image tipsImage;
    public Text tipsText;

    public HeroInfo heroPrefab;
    private GameObject playerObj;

    public Transform roleStandPos;
    public HeroInfo heroInfoTips;

    /// <summary>
    /// Position in attributeList of the shown player; starts at 0 and only clickNext advances it.
    /// </summary>
    private int index = 0;

    /// <summary>
    /// Whether the tactic card is slid in; onEnterTactics toggles it and onClickBG clears it,
    /// keeping both handlers in step with the animator.
    /// </summary>
    private bool isShowTactics = false;

    /// <summary>
    /// Hero icons built for the current player; destroyed and rebuilt on each initData.
    /// </summary>
    private List<HeroInfo> heroList = new List<HeroInfo>();

    public override void Start()
    {
        base.Start();
        showGrayFloor();

        // Enter and exit both go to onEnterTactics, which toggles, so hovering slides the card in
        // and leaving slides it out.
        EventTriggerListener.Get(tacticsImage.gameObject).onEnter = onEnterTactics;
        EventTriggerListener.Get(tacticsImage.gameObject).onExit = onEnterTactics;
        EventTriggerListener.Get(BG_object).onClick = onClickBG;

        List<RoleAttribute> showList = new List<RoleAttribute>();
        
        // Ids with no RoleAttribute are skipped; each one found is shown and also recorded as an
        // unlock letter.
        foreach (int id in TipsManage.unlockPlayerList)
        {
            RoleAttribute attribute = clubController.getRoleAttributeByRoleId(id, RoleType.player);
            if (attribute != null)
            {
                showList.Add(attribute);

                TipsManage.addUnlockLetter(unlockType.Player, attribute.roleid);
            }
        }
        // Emptied so these unlocks are not queued again for a later card.
        TipsManage.unlockPlayerList.Clear();

        // At least one player must be found: initData(list) reads the element at index, which
        // throws on an empty list.
        initData(showList);

        // The tooltip's Animator is switched off; showHeroInfo drives its fade and movement with
        // tweens instead.
        heroInfoTips.GetComponent<Animator>().enabled = false;
    }

    public void initData(List<RoleAttribute> attributeList)
    {
        this.attributeList = attributeList;
        // index is 0 on the first call, so the first player shows; clickNext loads later entries
        // through the other overload.
        initData(attributeList[index]);
    }

    public void initData(RoleAttribute _attribute)
    {
        AudioCenter.playSound("button5");
        this.attribute = _attribute;

        nicknameText.text = attribute.nickname;
        levelText.text = CommonManage.getLevelString(attribute.level);
        talentImage.sprite = ResManage.getLevelSprite(attribute.talentLevel);
        ResManage.setBattlePosImage(attribute.battlePosId, posImage);

        scoreText.text = ScoreManage.getPlayerScore(attribute).ToString();

        birthdayText.text = (string)NegotiateManage.negotiateList[attribute.roleid]["birthday"];
        hobbyText.text = CommonManage.getLanguageByID((string)NegotiateManage.negotiateList[attribute.roleid]["L_player_hobby"]);

        tacticsImage.sprite = ResManage.getTacticImage(TacticManage.getTacticNode(attribute.tacticsList[0])["tactic_icon"].AsInt);

        // 正式属性
        int index = 0;
        // The local index here hides the field of that name; it walks the images and this list
        // together, so the list needs at least as many entries as battleAttributeList has images.
        List<float> attributeList = attribute.getRealBattleAttributeList();
        foreach (Image image in battleAttributeList)
        {
            // Bar fill is value / ClubController.attributeMax, tweened over 0.5 s on unscaled time
            // so it runs even with timeScale at 0; a value of half attributeMax fills half the
            // bar. The label truncates, so 72.8 shows "72".
            image.DOFillAmount(attributeList[index] / ClubController.attributeMax, 0.5f).SetUpdate(true);
            image.transform.parent.Find("Text").GetComponent<Text>().text = ((int)attributeList[index]).ToString();

            index++;
        }

        // 更新习惯


        foreach( Image image in habitList)
        {
            // Every badge is hidden and its hover handlers rebound first, so a player with fewer
            // habits keeps no badges from the previous card.
            image.gameObject.SetActive(false);
            EventTriggerListener.Get(image.gameObject).onEnter = onDown;
            EventTriggerListener.Get(image.gameObject).onExit = onUp;
        }
        
        int index2 = 0;
        // Badges are filled in order; a player with more habits than habitList has images would
        // run past the array.
        foreach(RoleHabit roleHabit in attribute.habitList)
        {
            // Good habits get a green badge, others a magenta one, each with a darker translucent
            // outline.
            if( HabitManage.isGoodHabit(roleHabit.habitId) )
            {
                habitList[index2].color = new Color32(10, 216, 0, 255);
                habitList[index2].transform.Find("Text").GetComponent<CircleOutline>().effectColor = new Color32(5, 98, 0, 128);
            }
            else
            {
                habitList[index2].color = new Color32(240, 60, 234, 255);
                habitList[index2].transform.Find("Text").GetComponent<CircleOutline>().effectColor = new Color32(113, 4, 109, 128);
            }

            habitList[index2].gameObject.SetActive(true);
            habitList[index2].transform.Find("Text").GetComponent<Text>().text = HabitManage.getHabitName(roleHabit.habitId);
            // The habit id is stored in the object name so onDown can parse it back.
            habitList[index2].name = roleHabit.habitId.ToString();

            index2++;
        }

        
        // 播放
        if (playerObj == null)
        {
            // The figure is built only on the first call, at the placeholder's local position;
            // later calls just refresh it through initRoleInfo.
            playerObj = Instantiate((GameObject)Resources.Load("Prefabs/man_ui"), roleStandPos.localPosition, Quaternion.identity);

            roleStandPos.gameObject.SetActive(false);

            // worldPositionStays false keeps that local position under the new parent; first
            // sibling draws it behind the other children there.
            playerObj.transform.SetParent(roleStandPos.parent, false);
            playerObj.transform.localScale = Vector3.one * 0.9f;
            playerObj.transform.SetAsFirstSibling();
        }
        playerObj.GetComponent<RoleUIAnimation>().initRoleInfo(attribute);

        updateTalentTactics();

        // 刷新英雄列表
        foreach (HeroInfo obj in heroList)
        {
            // DestroyImmediate removes the old icons before the new ones are parented into the
            // same container.
            DestroyImmediate(obj.gameObject);
        }
        heroList.Clear();

        List<RoleHero> unlockHeroList = attribute.getUnlockHeroList();
        foreach(RoleHero hero in unlockHeroList)
        {
            // Each icon is cloned from the heroPrefab template and placed beside it under the same
            // parent.
            HeroInfo roleHeroObj = Instantiate(heroPrefab);
            this.heroList.Add(roleHeroObj);
            roleHeroObj.initData(hero, false);
            roleHeroObj.transform.SetParent(heroPrefab.transform.parent, false);    // 显示出来
            roleHeroObj.gameObject.SetActive(true);

            EventTriggerListener.Get(roleHeroObj.gameObject).onEnter = showHeroInfo;
            EventTriggerListener.Get(roleHeroObj.gameObject).onExit = unShowHeroInfo;
        }

        // 如果是选手,刷新红点
        if( attribute.roleid == RoleManage.getSecondPlayerId() )
        {
            RedPointManage.addNewRedPoint(redPointType.NewUnlockUpgradeTalent, attribute.roleid);
        }
    }

    public void clickNext()
    {
        AudioCenter.playSound("tap1");
        // With three players, clicks take index from 0 to 1 and 2 and show the next card; the
        // third click makes index 3, past Count - 1, and closes.
        this.index++;
        if (this.index <= attributeList.Count - 1)
        {

            ui_animator.Play("RoleCard3");

            // The reload waits 2/3 second of unscaled time after RoleCard3 starts, so the old data
            // stays visible for that long.
            StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(delegate {

                initData(attributeList[index]);

            }, 2f / 3));

            // Slides the tactic card out if it was shown, so the next player starts with it
            // hidden.
            onClickBG();
        }
        else
        {
            // closeAction, when set, runs before the window is destroyed.
            if (closeAction != null)
            {
                closeAction();
            }

            DestroyUI();
        }
    }

    public void updateTalentTactics()
    {
        // Only the first entry of tacticsList is shown, both here and as the icon set in initData.
        JSONNode tacticNode = TacticManage.getTacticNode(attribute.tacticsList[0]);
        talentTacticNameText.text = CommonManage.getLanguageByID((string)tacticNode["L_tactic_name"]);
        // The ability text is passed through list_TacticalResearch.replaceDescString along with
        // the tactic's tactic_ability_s value.
        talentTacticDescText.text = list_TacticalResearch.replaceDescString(CommonManage.getLanguageByID((string)tacticNode["L_tactic_ability"]), (string)tacticNode["tactic_ability_s"]);
    }

    public void onClickBG(GameObject go = null, PointerEventData eventData = null)
    {
        // Does nothing when the card is not out, so a background click never plays the exit
        // animation twice.
        if (isShowTactics)
        {
            isShowTactics = !isShowTactics;
            tactics_animator.Play("Role_skill_cardout");
        }
    }

    public void onEnterTactics(GameObject go = null, PointerEventData eventData = null)
    {
        if (isShowTactics)
        {
            tactics_animator.Play("Role_skill_cardout");
        }
        else
        {
            // Raising the card's parent to last sibling draws it above the rest of the panel while
            // shown.
            tactics_animator.transform.parent.SetAsLastSibling();
            tactics_animator.Play("Role_skill_cardin");
        }

        isShowTactics = !isShowTactics;
    }

    private void onDown(GameObject go, PointerEventData eventData)
    {
        tipsImage.gameObject.SetActive(true);
        tipsImage.GetComponent<Animator>().Play("Tips_habits");
        // The tip is placed 50 units left of the hovered badge.
        tipsImage.transform.localPosition = new Vector3(go.transform.localPosition.x - 50, go.transform.localPosition.y, go.transform.localPosition.z);

        int habitId = int.Parse(go.name);
        // The habit is looked up on the current player by the id stored in the badge name.
        RoleHabit roleHabit = attribute.getRoleHabitById(habitId);
        tipsText.text = HabitManage.getHabitDesc(roleHabit, false);
    }

    private void onUp(GameObject go, PointerEventData eventData)
    {
        tipsImage.gameObject.SetActive(false);
    }

    public void showHeroInfo(GameObject go, PointerEventData eventData)
    {
        AudioCenter.playSound("tap2");

        // The shared tooltip is filled from the hovered icon's RoleHero, faded in from alpha 0
        // over 0.3 s, and started 150 units left of the icon and then moved another 20 left, all
        // on unscaled time.
        heroInfoTips.initData(go.GetComponent<HeroInfo>().roleHero, false);
        heroInfoTips.gameObject.SetActive(true);
        heroInfoTips.GetComponent<CanvasGroup>().alpha = 0;
        heroInfoTips.GetComponent<CanvasGroup>().DOFade(1, 0.3f).SetUpdate(true);
        heroInfoTips.transform.localPosition = new Vector3(go.transform.localPosition.x - 150, go.transform.localPosition.y, 0);
        heroInfoTips.transform.DOBlendableLocalMoveBy(new Vector3(-20, 0, 0), 0.3f).SetUpdate(true);
        heroInfoTips.transform.SetAsLastSibling();
    }


    public void unShowHeroInfo(GameObject go, PointerEventData eventData)
    {
        heroInfoTips.gameObject.SetActive(false);
    }
}
