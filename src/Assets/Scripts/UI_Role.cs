/*
 * Drives a player detail panel. initData fills in a role's name, animated level bar, evening plan,
 * gender icon, vitality and spirit bars, battle attributes, habits, stats, salary, 3D model,
 * equipment and hero heads. It then picks which action buttons to show, depending on whether a
 * swap is pending, the role is on the club roster, or the role is from the market. Three list
 * builders fill a shared scroll view with list_player_10 rows that showSelectPlayer highlights.
 * Buying goes through confirm dialogs and, when the salary cap or desks block it, into a swap
 * where one roster member is dismissed before the recruit is signed. Child panels call back into
 * updateEquipmentList and useItemCallBack, which animate only what changed.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UI_Role : UI_Base
{
    public Text nicknameText;
    public Text levelText;
    public Image genderImage;
    /// <summary>
    /// Captured from the prefab the first time initData runs, so a role that is not a woman can get
    /// the original sprite back after a woman was shown.
    /// </summary>
    private Sprite defaultGenderSprite;
    public Image expBarImage;
    public GameObject listBg;
    public GameObject singleBg;
    public Transform contentTransform;
    public Image[] equipmentImageList;
    public GameObject[] iconImageList;
    public GameObject[] tipsImageList;
    public Text strengthTipsText;
    public Text physicalTipsText;
    public Text moodTipsText;
    public Image strengthTipsImage;
    public Image physicalTipsImage;
    public Image moodTipsImage;
    /// <summary>
    /// 1-based index parsed from the hovered icon's name; onUpTips reads it to hide the same tip
    /// that onDownTips opened.
    /// </summary>
    private int currentIconTip;
    public Image tipsImage;
    public Text tipsText;
    public Text eveingPlanText;
    public Text vitalityText;
    public Text spiritText;
    public Image strengthImage;
    public Image physiqueImage;
    public Image moodImage;
    public Text[] habitsList;
    public Image[] battleAttributeList;
    public Image talentLevelImage;
    public Text scoreText;
    public Image posImage;
    public Text t1Text;
    public Text t2Text;
    public Text t3Text;
    public Text t4Text;
    public Button changePlayerButton;
    public Button sellButton;
    public Button changeNameButton;
    public Button buyButton;
    public Button useItemButton;
    public Button preRoleButton;
    public Button nextRoleButton;
    public Button trainHeroButton;
    public Text buyPriceText;
    public Text titleText;
    public Text playerPeopleText;
    public GameObject playerListScrollView;
    public GameObject playerListWidget;
    /// <summary>
    /// Rows made by the last list builder; each builder clears it before rebuilding, and it is used
    /// to highlight the selected row and to refresh a row's level.
    /// </summary>
    public List<list_player_10> player_list;
    public player_tactics player_tactics_object;
    public Button eveningPlanLeftButton;
    public Button eveningPlanRightButton;
    public GameObject changeNameInputObject;
    public InputField playerNameInput;
    public GameObject[] infoTabButtonList;
    public GameObject[] infoTabContentList;
    public GameObject heroHeadPrefab;
    public Transform heroInfoNode;
    public GameObject heroInfoTips;
    public HeroInfo heroInfo;
    /// <summary>
    /// Only assigned by initData(RoleAnimation); the attribute overload leaves it as it was.
    /// </summary>
    private RoleAnimation role;
    public RoleAttribute attribute;
    /// <summary>
    /// Character model made once, on the first initData, and reused for every later role; some
    /// layout shifts are applied only in that first call.
    /// </summary>
    private GameObject playerObj;
    /// <summary>
    /// Set through setCallBack and invoked with true after a successful recruit or dismissal.
    /// </summary>
    private Action<bool> callBack;
    /// <summary>
    /// currentLevel, currentExp and currentUpLevelExp hold what the exp bar shows now;
    /// useItemCallBack compares them with the attribute to animate from the old state to the new
    /// one.
    /// </summary>
    private int currentLevel;
    private float currentExp;
    private float currentUpLevelExp;
    /// <summary>
    /// Set by any list builder, so that later initData calls also refresh the row highlight.
    /// </summary>
    private bool isInitPlayerList;
    /// <summary>
    /// Market role waiting to be signed in a swap; while it is non-null, initData shows only the
    /// change-player button.
    /// </summary>
    private RoleAttribute willRecruitRoleAttribute;
    /// <summary>
    /// Set true by initData for roster roles and during a swap; gates equipment clicks and the
    /// evening-plan arrows.
    /// </summary>
    public bool isSelfPlayer;
    /// <summary>
    /// Anchors for the use-item button: firstBtnPos when it is alone, secondBtnPos when the
    /// train-hero button is also visible.
    /// </summary>
    public Transform firstBtnPos;
    public Transform secondBtnPos;

    /// <summary>
    /// Hides the habit tip, dims the floor, and points a guide finger at the step the tutorial is
    /// on.
    /// </summary>
    public override void Start()
    {
        base.Start();
        this.tipsImage.gameObject.SetActive(false);
        this.showGrayFloor(0f);
        if (GuideManage.isNotDoneGuide(6))
        {
            this.showGuideFinger(this.buyButton.gameObject, 0.5f, true);
        }
        else
        {
            // The finger goes to the slot matching the first equipment item's peripheral_type,
            // which is 1-based: type 2 selects equipmentImageList[1].
            if (GuideManage.isNotDoneGuide(28))
            {
                List<int> itemList = ItemManage.getItemList(itemType.equipment);
                int equipmentTypeIndex = ItemManage.getEquipmentConfig(itemList[0])["peripheral_type"].AsInt - 1;
                this.showGuideFinger(this.equipmentImageList[equipmentTypeIndex].transform.parent.gameObject, 0.5f, true);
            }
        }
    }

    /// <summary>
    /// Keeps the scene role and renders its attribute through the main overload.
    /// </summary>
    public void initData(RoleAnimation _role)
    {
        this.role = _role;
        this.initData(this.role.roleInfo.attribute);
    }

    /// <summary>
    /// Renders every section for _attribute and chooses the button mode. It can run many times on
    /// the same panel, for example when switching roles or selecting rows, so every section is
    /// reset or overwritten rather than appended to.
    /// </summary>
    public void initData(RoleAttribute _attribute)
    {
        this.attribute = _attribute;
        // The cache must be set before any useItemCallBack, because that method diffs against
        // these values.
        this.currentLevel = this.attribute.level;
        this.currentExp = this.attribute.exp;
        this.currentUpLevelExp = this.attribute.levelUpExp;
        this.nicknameText.text = this.attribute.nickname;
        this.levelText.text = CommonManage.getLevelString(this.currentLevel);
        // The bar is reset to 0 and then tweened to exp/levelUpExp over 1 s; exp 30 of 120 fills
        // to 0.25. SetUpdate(true) makes the DOTween tween ignore Time.timeScale.
        this.expBarImage.fillAmount = 0f;
        this.expBarImage.DOFillAmount(this.currentExp / this.currentUpLevelExp, 1f).SetUpdate(true).SetEase(Ease.OutCubic);
        // A webcast assignment replaces the generic label, but only when the plan is train.
        if (this.attribute.webcastId > 0 && this.attribute.eveningPlan == eveningPlanType.train)
        {
            this.eveingPlanText.text = CommonManage.getLanguageByID(NightWorkManage.getWebcastConfig(this.attribute.webcastId).nameId, string.Empty);
        }
        else
        {
            this.eveingPlanText.text = this.getEveingPlanString(this.attribute.eveningPlan);
        }
        if (this.defaultGenderSprite == null)
        {
            this.defaultGenderSprite = this.genderImage.GetComponent<Image>().sprite;
        }
        if (this.attribute.gender == RoleGender.woman)
        {
            this.genderImage.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/Women");
        }
        else
        {
            this.genderImage.GetComponent<Image>().sprite = this.defaultGenderSprite;
        }
        // Vitality and spirit are on a 0–100 scale. The label truncates the value and the bar
        // fills value/100, so 57.8 shows "57" with a fill of 0.578.
        this.vitalityText.text = ((int)this.attribute.vitality).ToString();
        this.spiritText.text = ((int)this.attribute.spirit).ToString();
        this.physiqueImage.DOFillAmount(this.attribute.vitality / 100f, 1f).SetUpdate(true);
        this.moodImage.DOFillAmount(this.attribute.spirit / 100f, 1f).SetUpdate(true);
        this.talentLevelImage.sprite = ResManage.getLevelSprite(this.attribute.talentLevel);
        ResManage.setBattlePosImage(this.attribute.battlePosId, this.posImage);
        this.scoreText.text = ScoreManage.getPlayerScore(this.attribute).ToString();
        this.player_tactics_object.initWithData(this.attribute, this);
        playerBattleResult playerBattleResult = CompetitionManage.getPlayerBattleResult(this.attribute.roleid);
        this.t1Text.text = this.attribute.day.ToString();
        this.t2Text.text = this.attribute.popularity.ToString();
        this.t3Text.text = playerBattleResult.battleTimes.ToString();
        // Skill 59 adjusts the shown salary: a base of 1000 with a skill value of 0.2 gives a rate
        // of 1.2 and shows 1200. The colour then marks a rate above 1, below 1 or exactly 1.
        float salaryRate = 1f + SkillManage.getSkillValue(59, this.attribute);
        this.t4Text.text = Mathf.RoundToInt((float)this.attribute.salary * salaryRate) + CommonManage.quantifier;
        if (salaryRate > 1f)
        {
            this.t4Text.color = new Color32(byte.MaxValue, 63, 58, byte.MaxValue);
        }
        else
        {
            if (salaryRate < 1f)
            {
                this.t4Text.color = new Color32(13, 183, 33, byte.MaxValue);
            }
            else
            {
                this.t4Text.color = new Color32(125, 112, 106, byte.MaxValue);
            }
        }
        this.buyPriceText.text = this.attribute.signingPrice + CommonManage.quantifier;
        // Assignment with = replaces any handler set by an earlier initData, so repeated calls do
        // not stack hover handlers.
        GameObject[] iconObjects = this.iconImageList;
        for (int i = 0; i < iconObjects.Length; i++)
        {
            GameObject go = iconObjects[i];
            EventTriggerListener.Get(go).onEnter = new EventTriggerListener.VoidDelegate(this.onDownTips);
            EventTriggerListener.Get(go).onExit = new EventTriggerListener.VoidDelegate(this.onUpTips);
        }
        // Image j shows value j: fill is value/attributeMax and the label is the truncated value.
        // The list must have at least as many entries as there are images.
        int attributeIndex = 0;
        List<float> realBattleAttributeList = this.attribute.getRealBattleAttributeList(0);
        Image[] attributeImages = this.battleAttributeList;
        for (int j = 0; j < attributeImages.Length; j++)
        {
            Image image = attributeImages[j];
            image.DOFillAmount(realBattleAttributeList[attributeIndex] / (float)ClubController.attributeMax, 0.5f).SetUpdate(true);
            image.transform.Find("Text").GetComponent<Text>().text = ((int)realBattleAttributeList[attributeIndex]).ToString();
            attributeIndex++;
        }
        // Clears every habit slot and lock icon first, so habits from the previously shown role do
        // not linger.
        Text[] habitTexts = this.habitsList;
        for (int k = 0; k < habitTexts.Length; k++)
        {
            Text text = habitTexts[k];
            text.gameObject.SetActive(false);
            text.transform.Find("Icon").gameObject.SetActive(false);
        }
        // Bad habits fill slots 0, 1, 2…, and good habits start at slot 3. Two bad and one good
        // habit use slots 0, 1 and 3.
        int badHabitIndex = 0;
        int goodHabitIndex = 0;
        foreach (RoleHabit current in this.attribute.habitList)
        {
            int goodHabitLockedCount = HabitManage.getGoodHabitLockedCount(this.attribute.habitList);
            habit_config habitConfig = HabitManage.getHabitConfig(current, goodHabitLockedCount);
            Text text;
            if (habitConfig.isGood)
            {
                text = this.habitsList[3 + goodHabitIndex];
                goodHabitIndex++;
            }
            else
            {
                text = this.habitsList[badHabitIndex];
                badHabitIndex++;
            }
            if (habitConfig.isLock)
            {
                text.transform.Find("Icon").gameObject.SetActive(true);
            }
            // The habit id is stored in the object name; onDown parses it back to find the habit
            // to describe.
            text.gameObject.name = habitConfig.id.ToString();
            text.gameObject.SetActive(true);
            text.text = habitConfig.getShowName();
            EventTriggerListener.Get(text.gameObject).onEnter = new EventTriggerListener.VoidDelegate(this.onDown);
            EventTriggerListener.Get(text.gameObject).onExit = new EventTriggerListener.VoidDelegate(this.onUp);
        }
        bool isNewPlayerObj = false;
        if (this.playerObj == null)
        {
            isNewPlayerObj = true;
            // The placeholder P1 is hidden and the model takes its parent, 100 units lower at 0.9
            // scale. Its world position is published to CommonManage.playerStandPos.
            Transform standTransform = base.transform.Find("Panel1_1/Info1/P1").transform;
            this.playerObj = UnityEngine.Object.Instantiate<GameObject>(Resources.Load("Prefabs/man_ui") as GameObject);
            standTransform.gameObject.SetActive(false);
            this.playerObj.transform.SetParent(standTransform.parent, false);
            this.playerObj.transform.localScale = Vector3.one * 0.9f;
            this.playerObj.transform.localPosition = standTransform.localPosition - new Vector3(0f, 100f, 0f);
            CommonManage.playerStandPos = standTransform.position;
        }
        // Runs on every call, so the reused model always shows the current role.
        this.playerObj.GetComponent<RoleUIAnimation>().initRoleInfo(this.attribute);
        // Passing false also runs useItemCallBack(false), which syncs bars without the
        // celebration.
        this.updateEquipmentList(false);
        // Swap mode: only the change-player button is offered.
        if (this.willRecruitRoleAttribute != null)
        {
            this.isSelfPlayer = true;
            this.setCanUseItem(false);
            this.setCanBeSell(false);
            this.setCanBeBuy(false);
            this.setCanChangeName(false);
            this.changePlayerButton.gameObject.SetActive(true);
        }
        else
        {
            // Roster member: sell, use-item and rename become available.
            if (this.clubController.playerList.Contains(this.attribute))
            {
                this.isSelfPlayer = true;
                this.setCanBeSell(true);
                this.setCanUseItem(true);
                this.setCanChangeName(true);
                RedPointManage.checkGORedPoint(this.useItemButton.transform, redPointType.NewCanUseItem, new Vector3(62f, 24f, 0f), 0, 1f);
            }
            else
            {
                // Market role: only buy is offered. The background swap and the shifts (model 20
                // down, the three equipment slots 30 down, plan panel hidden) happen only when the
                // model was just created, so repeated calls do not move things again.
                this.setCanBeSell(false);
                this.setCanUseItem(false);
                this.setCanChangeName(false);
                this.setCanBeBuy(true);
                if (isNewPlayerObj)
                {
                    this.listBg.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/Panel1_1");
                    this.playerObj.transform.localPosition -= new Vector3(0f, 20f, 0f);
                    for (int l = 0; l < 3; l++)
                    {
                        this.equipmentImageList[l].transform.parent.localPosition -= new Vector3(0f, 30f, 0f);
                    }
                    base.transform.Find("Panel1_1/plan").gameObject.SetActive(false);
                }
            }
        }
        if (this.isInitPlayerList)
        {
            this.showSelectPlayer();
        }
        if (!this.isSelfPlayer)
        {
            this.eveningPlanLeftButton.interactable = false;
            this.eveningPlanRightButton.interactable = false;
        }
        // Collapses the tactic view and rebuilds hero heads for the new role.
        this.player_tactics_object.unShowTactic();
        this.updateHeroInfo();
    }

    /// <summary>
    /// Cleared by showSingleRole so that DestroyUI(true) does not reopen team info from single-role
    /// mode.
    /// </summary>
    private bool isCloseOpenTeamInfo = true;
    /// <summary>
    /// Switches to a layout without the list and re-publishes the stand position from P1. P1 is
    /// hidden but keeps its transform.
    /// </summary>
    public void showSingleRole()
    {
        this.isCloseOpenTeamInfo = false;
        this.titleText.gameObject.SetActive(false);
        this.playerPeopleText.gameObject.SetActive(false);
        this.playerListScrollView.transform.parent.gameObject.SetActive(false);
        this.listBg.SetActive(false);
        this.singleBg.SetActive(true);
        this.contentTransform.localPosition = new Vector3(-134f, 9f, 0f);
        CommonManage.playerStandPos = base.transform.Find("Panel1_1/Info1/P1").position;
    }

    /// <summary>
    /// Rebuilds the list from the club roster, after RoleManage.refreshPlayerListOrder has run on
    /// it.
    /// </summary>
    public void showPlayerList()
    {
        this.isInitPlayerList = true;
        this.player_list.Clear();
        CommonManage.removeAllChild(this.playerListScrollView);
        RoleManage.refreshPlayerListOrder(this.clubController.playerList);
        int index = 0;
        Vector2 sizeDelta = this.playerListScrollView.GetComponent<RectTransform>().sizeDelta;
        float widgetHeight = this.playerListWidget.GetComponent<RectTransform>().rect.height;
        float spacing = 7f;
        // Content height is at least the viewport height. With rows 80 high and 7 spacing, 10
        // players need 870; against a 600 viewport, the content becomes 870.
        float y = Mathf.Max(sizeDelta.y, (widgetHeight + spacing) * (float)this.clubController.playerList.Count);
        this.playerListScrollView.GetComponent<RectTransform>().sizeDelta = new Vector2(sizeDelta.x, y);
        // Places the content so its top lines up with the top of the viewport before the rows are
        // laid out.
        this.playerListScrollView.transform.localPosition = new Vector3(0f, -y / 2f, 0f);
        foreach (RoleAttribute current in this.clubController.playerList)
        {
            GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.playerListWidget);
            list_player_10 component = gameObject.GetComponent<list_player_10>();
            this.player_list.Add(component);
            component.initWithData(current, this, null);
            gameObject.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 1f);
            gameObject.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 1f);
            // Rows are anchored top-centre, and row i is centred at -h/2 - i(h+7): with h = 80,
            // row 0 sits at -40 and row 1 at -127. SetParent with false keeps these local values.
            gameObject.transform.localPosition = new Vector3(0f, -widgetHeight / 2f - (float)index * (widgetHeight + spacing), 0f);
            gameObject.transform.SetParent(this.playerListScrollView.transform, false);
            index++;
        }
        this.titleText.text = CommonManage.getLanguageByID("UI_words_75", string.Empty);
        // Shows roster size over the number of player desks.
        this.playerPeopleText.text = this.clubController.playerList.Count + "/" + this.clubController.playerDeskList.Count;
    }

    /// <summary>
    /// Lists the roster members that RoleManage.getCanBeChangePlayerList returns for the pending
    /// recruit. Because willRecruitRoleAttribute is already set, the initData at the end enters
    /// swap mode.
    /// </summary>
    public void showFirePlayerList()
    {
        this.isInitPlayerList = true;
        this.player_list.Clear();
        CommonManage.removeAllChild(this.playerListScrollView);
        int index = 0;
        List<RoleAttribute> canBeChangePlayerList = RoleManage.getCanBeChangePlayerList(this.willRecruitRoleAttribute);
        Vector2 sizeDelta = this.playerListScrollView.GetComponent<RectTransform>().sizeDelta;
        float widgetHeight = this.playerListWidget.GetComponent<RectTransform>().rect.height;
        float spacing = 7f;
        float y = Mathf.Max(sizeDelta.y, (widgetHeight + spacing) * (float)canBeChangePlayerList.Count);
        this.playerListScrollView.GetComponent<RectTransform>().sizeDelta = new Vector2(sizeDelta.x, y);
        this.playerListScrollView.transform.localPosition = new Vector3(0f, -y / 2f, 0f);
        foreach (RoleAttribute current in canBeChangePlayerList)
        {
            GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.playerListWidget);
            list_player_10 component = gameObject.GetComponent<list_player_10>();
            this.player_list.Add(component);
            component.initWithData(current, this, null);
            gameObject.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 1f);
            gameObject.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 1f);
            gameObject.transform.localPosition = new Vector3(0f, -widgetHeight / 2f - (float)index * (widgetHeight + spacing), 0f);
            gameObject.transform.SetParent(this.playerListScrollView.transform, false);
            index++;
        }
        this.titleText.text = CommonManage.getLanguage("解雇队员", string.Empty);
        this.playerPeopleText.text = string.Empty;
        // Expects the list to hold at least one entry, since the first one is shown.
        this.initData(canBeChangePlayerList[0]);
    }

    /// <summary>
    /// Lists the market and shows the row whose roleid equals selectPlayerId. If no id matches,
    /// including 0, it shows the entry that came first when the list was fetched.
    /// </summary>
    public void showPlayerMarketList(int selectPlayerId = 0)
    {
        this.isInitPlayerList = true;
        this.player_list.Clear();
        CommonManage.removeAllChild(this.playerListScrollView);
        int index = 0;
        List<RoleAttribute> fullPercentageMarketPlayerList = NegotiateManage.getFullPercentageMarketPlayerList();
        RoleAttribute roleAttribute = fullPercentageMarketPlayerList[0];
        // While guide 6 is open, the guide's player is shown whatever id was passed.
        if (GuideManage.isNotDoneGuide(6))
        {
            selectPlayerId = RoleManage.getFirstGuidePlayerId();
        }
        RoleManage.refreshPlayerListOrder(fullPercentageMarketPlayerList);
        Vector2 sizeDelta = this.playerListScrollView.GetComponent<RectTransform>().sizeDelta;
        float widgetHeight = this.playerListWidget.GetComponent<RectTransform>().rect.height;
        float spacing = 7f;
        float y = Mathf.Max(sizeDelta.y, (widgetHeight + spacing) * (float)fullPercentageMarketPlayerList.Count);
        this.playerListScrollView.GetComponent<RectTransform>().sizeDelta = new Vector2(sizeDelta.x, y);
        this.playerListScrollView.transform.localPosition = new Vector3(0f, -y / 2f, 0f);
        foreach (RoleAttribute current in fullPercentageMarketPlayerList)
        {
            if (current.roleid == selectPlayerId)
            {
                roleAttribute = current;
            }
            GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.playerListWidget);
            list_player_10 component = gameObject.GetComponent<list_player_10>();
            this.player_list.Add(component);
            component.initWithData(current, this, null);
            gameObject.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 1f);
            gameObject.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 1f);
            gameObject.transform.localPosition = new Vector3(0f, -widgetHeight / 2f - (float)index * (widgetHeight + spacing), 0f);
            gameObject.transform.SetParent(this.playerListScrollView.transform, false);
            index++;
        }
        this.titleText.text = CommonManage.getLanguageByID("UI_words_101", string.Empty);
        this.playerPeopleText.text = fullPercentageMarketPlayerList.Count.ToString();
        this.initData(roleAttribute);
    }

    /// <summary>
    /// Matching is by reference, so a row is highlighted only if it holds the same RoleAttribute
    /// object that is shown.
    /// </summary>
    public void showSelectPlayer()
    {
        foreach (list_player_10 current in this.player_list)
        {
            if (current.attribute == this.attribute)
            {
                current.select();
            }
            else
            {
                current.unSelect();
            }
        }
    }

    /// <summary>
    /// Redraws the three slots from equipmentList[0..2], with the slot background chosen by
    /// peripheral_stars. Its bool parameter matches the Action&lt;bool&gt; that UI_Equipment calls
    /// back with.
    /// </summary>
    public void updateEquipmentList(bool t)
    {
        for (int i = 0; i < 3; i++)
        {
            var equipmentConfig = ItemManage.getEquipmentConfig(this.attribute.equipmentList[i]);
            this.equipmentImageList[i].sprite = ResManage.getEquipmentSprite(equipmentConfig);
            this.equipmentImageList[i].transform.parent.GetComponent<Image>().sprite = ResManage.equipmentBGSpriteDic[equipmentConfig["peripheral_stars"].AsInt];
        }
        this.useItemCallBack(false);
    }

    /// <summary>
    /// Ignored for roles outside the roster or a swap. e_type comes from the slot clicked; the
    /// child panel refreshes this one when it finishes.
    /// </summary>
    public void onClickEquipment(int e_type)
    {
        if (!this.isSelfPlayer)
        {
            return;
        }
        GameObject gameObject = this.uiController.showNode(UI_NODE.UI_Equipment);
        gameObject.GetComponent<UI_Equipment>().showEquipmentList(this.attribute, (EquipmentType)e_type);
        gameObject.GetComponent<UI_Equipment>().setCallBack(new Action<bool>(this.updateEquipmentList));
    }

    public void setCallBack(Action<bool> action)
    {
        this.callBack = action;
    }

    /// <summary>
    /// Places the habit tip 200 units right and 150 units below the hovered label, and describes
    /// the habit whose id is the label's name.
    /// </summary>
    private void onDown(GameObject go, PointerEventData eventData)
    {
        this.tipsImage.gameObject.SetActive(true);
        this.tipsImage.GetComponent<Animator>().Play("Tips_habits");
        this.tipsImage.transform.localPosition = new Vector3(go.transform.localPosition.x + 200f, go.transform.localPosition.y - 150f, go.transform.localPosition.z);
        int rid = int.Parse(go.name);
        RoleHabit roleHabitById = this.attribute.getRoleHabitById(rid);
        this.tipsText.text = HabitManage.getHabitDesc(roleHabitById, false);
    }

    private void onUp(GameObject go, PointerEventData eventData)
    {
        this.tipsImage.gameObject.SetActive(false);
    }

    /// <summary>
    /// Icon names are 1-based indices into tipsImageList, so name "2" opens tipsImageList[1]. For
    /// icons 1 and 2 the animation restarts from time 0.
    /// </summary>
    private void onDownTips(GameObject go, PointerEventData eventData)
    {
        this.currentIconTip = int.Parse(go.name);
        this.tipsImageList[this.currentIconTip - 1].gameObject.SetActive(true);
        if (this.currentIconTip == 1)
        {
            this.tipsImageList[this.currentIconTip - 1].GetComponent<Animator>().Play("TipsNew", 0, 0f);
        }
        else
        {
            if (this.currentIconTip == 2)
            {
                this.tipsImageList[this.currentIconTip - 1].GetComponent<Animator>().Play("TipsNew", 0, 0f);
            }
        }
        AudioCenter.playSound("button1");
    }

    private void onUpTips(GameObject go, PointerEventData eventData)
    {
        this.tipsImageList[this.currentIconTip - 1].gameObject.SetActive(false);
    }

    public void setCanBeBuy(bool flag)
    {
        this.buyButton.gameObject.SetActive(flag);
    }

    public void setCanBeSell(bool flag)
    {
        this.sellButton.gameObject.SetActive(flag);
    }

    /// <summary>
    /// The train-hero button follows flag only once room 1 is level 2 or higher or guide 49 is
    /// done; otherwise it stays hidden.
    /// </summary>
    public void setCanUseItem(bool flag)
    {
        this.useItemButton.gameObject.SetActive(flag);
        if (RoomManage.getRoomLevel(1) >= 2 || GuideManage.isDoneGuide(49))
        {
            this.trainHeroButton.gameObject.SetActive(flag);
        }
        else
        {
            this.trainHeroButton.gameObject.SetActive(false);
        }
        // The use-item button moves to the second anchor when the train-hero button is visible
        // beside it, and to the first anchor otherwise.
        if (this.useItemButton.gameObject.activeSelf)
        {
            if (this.trainHeroButton.gameObject.activeSelf)
            {
                this.useItemButton.transform.localPosition = this.secondBtnPos.localPosition;
            }
            else
            {
                this.useItemButton.transform.localPosition = this.firstBtnPos.localPosition;
            }
        }
    }

    public void setCanChangeName(bool flag)
    {
        this.changeNameButton.gameObject.SetActive(flag);
    }

    /// <summary>
    /// Asks for confirmation with the signing price; submitBuy does the actual checks.
    /// </summary>
    public void clickBuy()
    {
        TipsManage.showConfirmTips(8, new Action<bool>(this.submitBuy), this.attribute.signingPrice + CommonManage.quantifier, string.Empty);
    }

    public void clickSell()
    {
        TipsManage.showConfirmTips(9, new Action<bool>(this.submitSell), this.attribute.nickname, string.Empty);
    }

    public void clickUseItem()
    {
        GameObject gameObject = this.uiController.showNode(UI_NODE.UI_UseItem);
        gameObject.GetComponent<UI_UseItem>().initData(this.attribute, new Action<bool>(this.useItemCallBack));
        RedPointManage.setVisileRedPoint(this.useItemButton.transform, false);
    }

    /// <summary>
    /// Called after items, equipment or initData change the role. It animates only the parts whose
    /// shown value differs from the attribute.
    /// </summary>
    public void useItemCallBack(bool isPlayAnimation)
    {
        if (this.currentExp != this.attribute.exp || this.currentLevel != this.attribute.level)
        {
            // A level change is pushed to the matching list row as well.
            if (this.currentLevel != this.attribute.level)
            {
                foreach (list_player_10 current in this.player_list)
                {
                    if (current.attribute == this.attribute)
                    {
                        current.updateLevel();
                    }
                }
            }
            // The exp gain across levels is worked out from the old and new level/exp, and the bar
            // animation starts from the cached old state. The cache is updated afterwards, so a
            // second call finds nothing to animate.
            int expAdd = CommonManage.getExpAdd(this.currentLevel, (int)this.currentExp, this.attribute.level, this.attribute.exp);
            ExpBarAnimation expBarAnimation = new ExpBarAnimation(this.expBarImage, this.levelText, null, this.currentLevel, this.currentExp, this.currentUpLevelExp, expAdd);
            this.currentExp = this.attribute.exp;
            this.currentLevel = this.attribute.level;
            this.currentUpLevelExp = this.attribute.levelUpExp;
        }
        int attributeIndex = 0;
        List<float> realBattleAttributeList = this.attribute.getRealBattleAttributeList(0);
        Image[] attributeImages = this.battleAttributeList;
        for (int i = 0; i < attributeImages.Length; i++)
        {
            Image image = attributeImages[i];
            float fillRate = realBattleAttributeList[attributeIndex] / (float)ClubController.attributeMax;
            // Compares the integer label with the float value, so 57.5 against a label of "57"
            // counts as changed and is redrawn.
            bool isChanged = int.Parse(image.transform.Find("Text").GetComponent<Text>().text) != realBattleAttributeList[attributeIndex];
            bool isForced = false;
            if (isChanged || isForced)
            {
                image.DOFillAmount(realBattleAttributeList[attributeIndex] / (float)ClubController.attributeMax, 0.5f).SetUpdate(true);
                image.transform.Find("Text").GetComponent<Text>().text = ((int)realBattleAttributeList[attributeIndex]).ToString();
            }
            attributeIndex++;
        }
        // The bar is re-tweened only when its current fill differs from the target fraction.
        if (this.physiqueImage.fillAmount != this.attribute.vitality / 100f)
        {
            this.vitalityText.text = ((int)this.attribute.vitality).ToString();
            this.physiqueImage.DOFillAmount(this.attribute.vitality / 100f, 1f).SetUpdate(true);
        }
        if (this.moodImage.fillAmount != this.attribute.spirit / 100f)
        {
            this.spiritText.text = ((int)this.attribute.spirit).ToString();
            this.moodImage.DOFillAmount(this.attribute.spirit / 100f, 1f).SetUpdate(true);
        }
        if (int.Parse(this.t2Text.text) != this.attribute.popularity)
        {
            this.t2Text.text = this.attribute.popularity.ToString();
        }
        // True only when the caller wants the celebration, for example after using an item.
        if (isPlayAnimation)
        {
            this.playCongratulatoryAnimation();
        }
    }

    /// <summary>
    /// Random.Range with int bounds excludes the upper bound, giving 1–5. This picks one of
    /// finish_win1…finish_win5 and then queues idle.
    /// </summary>
    public void playCongratulatoryAnimation()
    {
        int winIndex = UnityEngine.Random.Range(1, 6);
        this.playerObj.GetComponent<RoleUIAnimation>().changeAnimation((ActionType)Enum.Parse(typeof(ActionType), "finish_win" + winIndex), false, 0f);
        this.playerObj.GetComponent<RoleUIAnimation>().addAnimation(ActionType.idle);
    }

    /// <summary>
    /// Declining, or a successful signing, closes the panel. The early returns keep it open while a
    /// follow-up tip or dialog is shown.
    /// </summary>
    public void submitBuy(bool confirm)
    {
        if (confirm)
        {
            if (this.clubController.Money < this.attribute.signingPrice)
            {
                TipsManage.showDisappearTips(2, string.Empty, string.Empty, true, 1.5f);
                return;
            }
            bool isSalaryOk = this.checkSalaryCap(this.attribute.salary);
            bool hasEmptyDesk = this.checkPlayerCount();
            if (isSalaryOk && hasEmptyDesk)
            {
                this.finalRecruitRole(this.attribute, true);
            }
            else
            {
                // The prompt shows the overflow, payroll + salary - cap: 9000 + 2000 - 10000 shows
                // 1000. Both prompts lead to showChangePlayer to pick someone to dismiss.
                if (!isSalaryOk)
                {
                    TipsManage.showConfirmTips(13, new Action<bool>(this.showChangePlayer), RoomManage.getPlayerSalary() + this.attribute.salary - this.clubController.salaryCap + CommonManage.quantifier, string.Empty);
                    return;
                }
                TipsManage.showConfirmTips(12, new Action<bool>(this.showChangePlayer), string.Empty, string.Empty);
                return;
            }
        }
        this.DestroyUI(false);
    }

    /// <summary>
    /// Equality passes: a cap of 10000, payroll of 8000 and new salary of 2000 leave 0, which
    /// returns true.
    /// </summary>
    private bool checkSalaryCap(int newAddSalary)
    {
        int remainSalary = this.clubController.salaryCap - (RoomManage.getPlayerSalary() + newAddSalary);
        if (remainSalary < 0)
        {
            return false;
        }
        return true;
    }

    private bool checkPlayerCount()
    {
        // A negative desk id means no training desk is free.
        if (this.clubController.getEmptyTrainDeskId() < 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// On success it charges the price, removes the role from the market and announces it. With
    /// isShowEvent, it also pans to the new role's scene object, blocks clicks for 1.5 s and shows
    /// event 15. callBack then lets the opener refresh.
    /// </summary>
    public void finalRecruitRole(RoleAttribute recruit_attribute, bool isShowEvent = true)
    {
        if (this.clubController.recruitRole(recruit_attribute))
        {
            this.clubController.addMoney(-recruit_attribute.signingPrice);
            NegotiateManage.removeMarketPlayer(recruit_attribute.roleid);
            TipsManage.showNotice(39, recruit_attribute.nickname, string.Empty);
            if (isShowEvent)
            {
                this.touchController.moveCameraToTargetMid(this.clubController.getRoleAnimationById(recruit_attribute.roleid, RoleType.player).transform.position.x, 1f);
                this.uiController.setCanNotClick(1.5f);
                TipsManage.showEvent(15, recruit_attribute.roleid, null, 0f);
            }
            if (this.callBack != null)
            {
                this.callBack(true);
            }
            return;
        }
        TipsManage.showDisappearTips("Recruit fail", 1.5f);
    }

    /// <summary>
    /// When a recruit id is given, the recruit's event 15 is chained after this dismissal's event
    /// 16 so the two show in order. During night time the work queue is rebuilt.
    /// </summary>
    public void finalDismissRole(RoleAttribute dis_attribute, bool isForce = false, int recruitRoleId = 0)
    {
        if (this.clubController.dismissRole(dis_attribute, isForce))
        {
            TipsManage.showNotice(40, dis_attribute.nickname, string.Empty);
            Action callback = delegate
            {
                TipsManage.showEvent(15, recruitRoleId, null, 0f);
            };
            if (recruitRoleId <= 0)
            {
                callback = null;
            }
            TipsManage.showEvent(16, dis_attribute.roleid, callback, 0f);
            if (this.callBack != null)
            {
                this.callBack(true);
            }
            if (this.clubController.isNightTime())
            {
                NightWorkManage.refreshWorkQueue();
            }
        }
        else
        {
            // The failure tip is built from the panel's current role, this.attribute.
            TipsManage.showDisappearTips(20, this.attribute.battlePosId, string.Empty, true, 1.5f);
        }
    }

    public void submitSell(bool confirm)
    {
        if (confirm)
        {
            this.finalDismissRole(this.attribute, false, 0);
        }
        this.DestroyUI(false);
    }

    /// <summary>
    /// type is an offset from the current roster position, for example -1 or +1, wrapping at both
    /// ends.
    /// </summary>
    public void changePlayer(int type)
    {
        RoleAttribute nearRole = this.getNearRole(this.attribute, type);
        this.initData(nearRole);
    }

    public RoleAttribute getNearRole(RoleAttribute nowAttribute, int type)
    {
        // Sorts the club roster in place by the battleStation enum order of each lower-cased
        // battlePosId, so the roster order changes for every other user of playerList too.
        this.clubController.playerList.Sort((RoleAttribute a1, RoleAttribute a2) => ((int)(battleStation)System.Enum.Parse(typeof(battleStation), a1.battlePosId.ToLower())).CompareTo((int)(battleStation)System.Enum.Parse(typeof(battleStation), a2.battlePosId.ToLower())));
        int index = 0;
        int currentIndex = 0;
        foreach (RoleAttribute current in this.clubController.playerList)
        {
            if (current == nowAttribute)
            {
                currentIndex = index;
            }
            index++;
        }
        // With 5 players, index 4 + 1 wraps to 0 and index 0 - 1 wraps to 4. If nowAttribute is
        // not in the roster, the search leaves the index at 0.
        currentIndex += type;
        if (currentIndex >= this.clubController.playerList.Count)
        {
            currentIndex = 0;
        }
        else
        {
            if (currentIndex < 0)
            {
                currentIndex = this.clubController.playerList.Count - 1;
            }
        }
        return this.clubController.playerList[currentIndex];
    }

    /// <summary>
    /// Cycles the plan through 0..3 and writes it straight into the attribute: 3 + 1 becomes 0 and
    /// 0 - 1 becomes 3.
    /// </summary>
    public void clickSetEveningPlan(int seq)
    {
        int maxPlan = 3;
        int plan = (int)this.attribute.eveningPlan;
        plan += seq;
        if (plan < 0)
        {
            plan = maxPlan;
        }
        if (plan > maxPlan)
        {
            plan = 0;
        }
        this.attribute.eveningPlan = (eveningPlanType)plan;
        this.eveingPlanText.text = this.getEveingPlanString(this.attribute.eveningPlan);
        if (this.attribute.webcastId > 0 && this.attribute.eveningPlan == eveningPlanType.train)
        {
            this.eveingPlanText.text = CommonManage.getLanguageByID(NightWorkManage.getWebcastConfig(this.attribute.webcastId).nameId, string.Empty);
        }
    }

    /// <summary>
    /// Maps train, leisure and yule to their language keys; any other plan uses the default key.
    /// </summary>
    private string getEveingPlanString(eveningPlanType type)
    {
        string text = "UI_words_78";
        if (type == eveningPlanType.train)
        {
            text = "UI_words_79";
        }
        else
        {
            if (type == eveningPlanType.leisure)
            {
                text = "UI_words_80";
            }
            else
            {
                if (type == eveningPlanType.yule)
                {
                    text = "UI_words_516";
                }
            }
        }
        return CommonManage.getLanguageByID(text, string.Empty);
    }

    /// <summary>
    /// Remembers the market role as the pending recruit before showFirePlayerList uses it.
    /// </summary>
    public void showChangePlayer(bool confirm)
    {
        this.willRecruitRoleAttribute = this.attribute;
        this.showFirePlayerList();
    }

    /// <summary>
    /// Here this.attribute is the roster member picked for dismissal, so the payroll after the swap
    /// is payroll - theirs + recruit's. Payroll 10500, dismissed 1500 and recruit 2000 give 11000
    /// against a 10000 cap, so a 1000 overflow tip shows. Payroll 9500 gives exactly 10000, which
    /// is allowed.
    /// </summary>
    public void clickChangePlayer()
    {
        if (!this.checkSalaryCap(this.willRecruitRoleAttribute.salary))
        {
            int remainSalary = this.clubController.salaryCap - (RoomManage.getPlayerSalary() - this.attribute.salary + this.willRecruitRoleAttribute.salary);
            if (remainSalary < 0)
            {
                TipsManage.showDisappearTips(14, RoomManage.getPlayerSalary() - this.attribute.salary + this.willRecruitRoleAttribute.salary - this.clubController.salaryCap + CommonManage.quantifier, string.Empty, true, 1.5f);
            }
            else
            {
                TipsManage.showConfirmTips(11, new Action<bool>(this.submitChangePlayer), this.attribute.nickname, string.Empty);
            }
        }
        else
        {
            TipsManage.showConfirmTips(11, new Action<bool>(this.submitChangePlayer), this.attribute.nickname, string.Empty);
        }
    }

    /// <summary>
    /// Dismissal runs first, forced, to free the desk and salary room for the recruit. The
    /// recruit's event is already chained from the dismissal, so recruiting passes isShowEvent
    /// false to avoid showing it twice.
    /// </summary>
    public void submitChangePlayer(bool confirm)
    {
        if (confirm)
        {
            this.finalDismissRole(this.attribute, true, this.willRecruitRoleAttribute.roleid);
            this.finalRecruitRole(this.willRecruitRoleAttribute, false);
        }
        this.DestroyUI(false);
    }

    /// <summary>
    /// Team info reopens only when asked for and the panel is not in single-role mode.
    /// </summary>
    public void DestroyUI(bool openTeaminfo = false)
    {
        if (openTeaminfo && this.isCloseOpenTeamInfo)
        {
            this.uiController.showNode(UI_NODE.UI_TeamInformation);
        }
        base.DestroyUI();
    }

    /// <summary>
    /// Moving the tab button to last sibling draws it on top; only the content at the same index
    /// stays active.
    /// </summary>
    public void onClickInfoTab(int index)
    {
        this.infoTabButtonList[index].transform.SetAsLastSibling();
        int tabIndex = 0;
        GameObject[] tabContents = this.infoTabContentList;
        for (int i = 0; i < tabContents.Length; i++)
        {
            GameObject gameObject = tabContents[i];
            gameObject.SetActive(false);
            if (index == tabIndex)
            {
                gameObject.SetActive(true);
            }
            tabIndex++;
        }
    }

    /// <summary>
    /// Clears and rebuilds one head per unlocked hero, each with hover handlers for the hero tip.
    /// </summary>
    public void updateHeroInfo()
    {
        List<RoleHero> unlockHeroList = this.attribute.getUnlockHeroList();
        CommonManage.removeAllChild(this.heroInfoNode.gameObject);
        foreach (RoleHero current in unlockHeroList)
        {
            GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.heroHeadPrefab);
            gameObject.GetComponent<HeroHead>().initData(current);
            gameObject.transform.SetParent(this.heroInfoNode, false);
            gameObject.GetComponent<HeroHead>().setEnterExitEvent(new Action<GameObject>(this.showHeroInfoTips), new Action<GameObject>(this.unShowHeroInfoTips));
        }
    }

    /// <summary>
    /// The tip follows the head horizontally (+15) and keeps its own y. Its animation restarts from
    /// time 0 on every hover.
    /// </summary>
    public void showHeroInfoTips(GameObject go)
    {
        AudioCenter.playSound("tap2");
        this.heroInfoTips.gameObject.SetActive(true);
        this.heroInfo.initData(go.GetComponent<HeroHead>().roleHero, false);
        this.heroInfo.showProficiencyStatistics(this.attribute);
        this.heroInfoTips.transform.localPosition = new Vector3(go.transform.localPosition.x + 15f, this.heroInfoTips.transform.localPosition.y, 0f);
        this.heroInfo.GetComponent<Animator>().Play("HeroInfo", 0, 0f);
    }

    public void unShowHeroInfoTips(GameObject go)
    {
        this.heroInfoTips.gameObject.SetActive(false);
    }

    public void showChangeNameInput()
    {
        this.changeNameInputObject.SetActive(true);
    }

    public void unShowChangeNameInput()
    {
        this.changeNameInputObject.SetActive(false);
    }

    /// <summary>
    /// checkNickName returns an empty string for an accepted name and a message otherwise; on error
    /// the input stays open. The trimmed name is written straight into the attribute.
    /// </summary>
    public void submitChangeNameInput()
    {
        string text = this.playerNameInput.text.Trim();
        string errorMessage = CommonManage.checkNickName(text);
        if (errorMessage != string.Empty)
        {
            TipsManage.showDisappearTips(errorMessage, 1.5f);
            return;
        }
        this.unShowChangeNameInput();
        this.attribute.nickname = text;
        this.nicknameText.text = text;
    }

    /// <summary>
    /// Closes this panel first, then opens the hero pool with this role preselected.
    /// </summary>
    public void onClickTrainHero()
    {
        this.DestroyUI(false);
        this.uiController.showNode(UI_NODE.UI_HeroPool).GetComponent<UI_HeroPool>().setFirstOpenSelectPlayer(this.attribute);
    }
}
