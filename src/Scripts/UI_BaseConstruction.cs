/*
 * Drives the base construction screen, which has two views: a base map that lists the rooms of the
 * current house level, and a detail panel for one room's levels or for the house upgrade. Start
 * builds the room lookups from the map's child objects, then initUI fills in level labels, plays
 * unlock and upgrade effects and opens straight into the detail of any room that is being
 * upgraded. Picking a room runs clickSelectRoom, then showOneRoom, then onSelectLevel, and these
 * share currentRoomId, currentLevel, roomConfig and levelList. Room upgrades go through
 * RoomManage, and house upgrades are checked against championship results and paid for from club
 * money.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UI_BaseConstruction : UI_Base
{
    public Sprite levelStatusSpriteDone;
    public Sprite levelStatusSpriteUp;
    public Sprite levelStatusSpriteLock;
    public Sprite levelStatusSpriteUnOpen;

    public Button closeButton;
    public Text detailName;

    public Text upMoneyText;
    public Text houseLockDescText;
    public Text upHouseMoneyText;
    public GameObject houseUpLockGO;
    public GameObject houseUpUnLockGo;

    public Image detailImage;
    public Image detailImageSelect;
    public Image detailLevelSelect;
    public Image[] detailLevelList;

    public Transform detailDesc;
    public Transform detailOpen;
    public Transform detailUp;
    public Transform detailConstruction;
    public Text detailConstructionTimeText;
    
    public Animator MaintenanceFundAnimator;
    public Text MaintenanceFundText;
    public GameObject detailRoot;
    public GameObject detailUpHouseRoot;
    public Sprite selectedSprite1;//普通图片上的绿色描边
    public Sprite selectedSprite2;//要求更高的房间，例如看台和车库
    public Image constructionBarImage;
    public Button levelUpButton;

    private Transform UI_Base;
    private Transform UI_Detail;

    private GameObject selectGo;
    private int currentRoomId = 0;
    private int currentLevel = 0;
    private Image upBarImage;
    /// <summary>
    /// Per-level config rows for the selected room, indexed by level number; refilled by
    /// showOneRoom.
    /// </summary>
    private List<JSONNode> levelList = new List<JSONNode>();

    /// <summary>
    /// Room id to its map entry, and to that entry's level label; both are keyed by the number
    /// parsed from each child's name in Start.
    /// </summary>
    private Dictionary<int, Transform> roomDic = new Dictionary<int, Transform>();
    private Dictionary<int, Text> roomLevelDic = new Dictionary<int, Text>();
    private RoomConfig roomConfig = null;

    /// <summary>
    /// Set by isCanUpHouse and never cleared there, so once true it stays true for this screen
    /// instance.
    /// </summary>
    private bool canUpHouse;
    /// <summary>
    /// Read live from the club singleton, so it always reflects the current house level.
    /// </summary>
    private int houseLevel
    {
        get
        {
            return ClubController.singleton.houseLevel;
        }
    }
    private int roomMaxLevel;
    private float upUseMoney;

    private Animator houseUpAnimator;

    public override void Start()
    {
        base.Start();

        showGrayFloor(0f);
        EventTriggerListener.Get(closeButton.gameObject).onClick = closeAndRefreshRoom;

        // The highest room level allowed at this house level; showOneRoom and onSelectLevel use it
        // to cap the selectable levels.
        roomMaxLevel = RoomManage.houseLevelMax[houseLevel];

        UI_Base = transform.Find("UI_BaseConstruction1");
        UI_Detail = transform.Find("UI_BaseConstruction2");


        // Only the map for the current house level is shown; the rooms below are read from that
        // same map.
        UI_Base.transform.Find("Level_" + houseLevel).gameObject.SetActive(true);
        if (houseLevel < 3 && isCanUpHouse())
        {

            // The level-up effect only plays below house level 3, and only when the upgrade
            // requirement is met.
            houseUpAnimator = UI_Base.transform.Find("Level_" + houseLevel + "/LEVELUP").GetComponent<Animator>();
            houseUpAnimator.Play("Base_LevelUp", 0, 0);
        }
        foreach (Transform t in UI_Base.transform.Find("Level_" + houseLevel + "/RoomList"))
        {
            // Child names start with the room id before a '-', for example "8-..." gives 8; a
            // repeated id makes Dictionary.Add throw.
            int roomId = int.Parse(t.name.Split('-')[0]);
            Text levelText = t.Find("ButtonIcon/Text_level").GetComponent<Text>();
            roomDic.Add(roomId, t);
            roomLevelDic.Add(roomId, levelText);
        }

        initUI();
        if (GuideManage.isNotDoneGuide(7))
        {
			// While guide step 7 is unfinished, a finger points at room 8, so the map must contain
			// room 8.
			showGuideFinger (roomDic [8].Find ("ButtonIcon").gameObject, 1.25f, true);
        }

        RedPointManage.clearRedPoint(redPointType.UnlockRoom);
    }

    private void closeAndRefreshRoom(GameObject go, PointerEventData eventData)
    {
        DestroyUI();
        RoomManage.setRoomScenery();

    }

    private void initUI()
    {
        List<int> unlockRoomList = RoomManage.getUnlockRoomList();
        int index = 0;
        foreach (KeyValuePair<int, Text> t in roomLevelDic)
        {
            // roomList is zero-based by room id minus one, and the label shows the stored level
            // plus one.
            t.Value.text = CommonManage.getLevelString(RoomManage.roomList[t.Key - 1].level + 1);
            index++;
        }
        foreach (KeyValuePair<int, Transform> t in roomDic)
        {
            Transform roomTransform = t.Value;
            int roomId = t.Key;

            roomTransform.Find("ButtonIcon/Text").GetComponent<Text>().text = RoomManage.getRoomName(roomId);
            if (unlockRoomList.Contains(roomId))
            {
                // Rooms already in the unlock history are shown without animation; new ones are
                // added to the history first, so the unlock animation and the sound (delayed 1
                // second in unscaled time) play only once.
                if (RoomManage.unlockRoomHistoryList.Contains(roomId))
                {
                    roomTransform.GetComponent<Animator>().enabled = false;
                    roomTransform.Find("ButtonIcon").gameObject.SetActive(true);
                }
                else
                {
                    RoomManage.unlockRoomHistoryList.Add(roomId);
                    roomTransform.GetComponent<Animator>().Play("BaseLock1", 0, 0);
                    StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(() =>
                    {
                        AudioCenter.playSound("unlock1");
                    }, 1));
                }
            }

            // Rooms in the upgrade history play the upgrade and level-text effects, and the
            // maintenance fund text is animated half a second later. The history is then cleared,
            // so the next pass of the loop and the next opening of the screen find it empty.
            if (RoomManage.upLevelRoomHistoryList.Contains(roomId) )
            {
                roomTransform.Find("ButtonIcon").gameObject.SetActive(true);
                Animator animatorUp = roomTransform.Find("ButtonIcon/Upgrade").GetComponent<Animator>();
                animatorUp.enabled = true;
                animatorUp.Play("BaseUpgrade");
                Text roomLevelText = roomTransform.Find("ButtonIcon/Text_level").GetComponent<Text>();
                Animator Rooanimator = roomLevelText.GetComponent<Animator>();
                Rooanimator.enabled = true;
                Rooanimator.Play("Text1");
                roomLevelText.text = CommonManage.getLevelString(RoomManage.getRoomLevel(roomId) + 1);
                StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(() =>
                {
                    MaintenanceFundAnimator.Play("Text2");
                }, 0.5f));
                RoomManage.upLevelRoomHistoryList.Clear();

            }
        }

        foreach (Image t in detailLevelList)
        {
            EventTriggerListener.Get(t.gameObject).onClick = onSelectLevel;
        }
        EventTriggerListener.Get(detailImage.gameObject).onClick = onShowDetailDesc;

        // If a room is under construction, the screen opens directly on that room's detail with
        // the base map hidden.
        RoomConfig roomUping = RoomManage.getUpIngRoomConfig();
        if (roomUping != null)
        {

            clickSelectRoom(roomUping.id);
            UI_Base.gameObject.SetActive(false);
        }

        MaintenanceFundText.text = RoomManage.getRoomMaintenanceMoney() + CommonManage.quantifierWeek;

    }

    //房间
    public void clickSelectRoom(int click_room_id)
    {
        //判断当前界面显示情况
        if (UI_Detail.gameObject.activeSelf)
        {
            return;
        }
        selectGo = roomDic[click_room_id].transform.Find("ButtonIcon").gameObject;
        showOneRoom(click_room_id);
        detailRoot.GetComponent<Animator>().Play("PopUp6");
    }

    public void showHouseDetail()
    {
        UI_Detail.gameObject.SetActive(true);
        detailUpHouseRoot.gameObject.SetActive(true);
        detailRoot.gameObject.SetActive(false);
        detailUpHouseRoot.GetComponent<Animator>().Play("PopUp6");

        detailUpHouseRoot.transform.Find("Text").GetComponent<Text>().text = CommonManage.getLanguageByID("room_name_11");

        houseUpLockGO.transform.Find("Text").GetComponent<Text>().text = getHouseDesc(houseLevel + 1);
        houseUpUnLockGo.transform.Find("Text").GetComponent<Text>().text = getHouseDesc(houseLevel + 1);
        houseLockDescText.text = getHouseLockDesc(houseLevel + 1);

        upHouseMoneyText.text = getUpHouseMoney(houseLevel + 1) + CommonManage.quantifier;

        if (isCanUpHouse())
        {
            houseUpLockGO.gameObject.SetActive(false);
            houseUpUnLockGo.gameObject.SetActive(true);
        }
        else
        {
            houseUpLockGO.gameObject.SetActive(true);
            houseUpUnLockGo.gameObject.SetActive(false);
        }
    }

    public void showOneRoom(int room_id)
    {
        // Rooms 3, 4 and 5 use the larger selection outline.
        if(room_id == 3 || room_id == 4 || room_id == 5)
        {
            detailImageSelect.sprite = selectedSprite2;
        }
        else
        {
            detailImageSelect.sprite = selectedSprite1;
        }

        currentRoomId = room_id;
        levelList = RoomManage.getRoomLevelList(room_id);
        roomConfig = RoomManage.getRoomConfig(room_id);
        currentLevel = roomConfig.level;

        UI_Detail.gameObject.SetActive(true);
        detailUpHouseRoot.gameObject.SetActive(false);
        detailRoot.gameObject.SetActive(true);

        detailImage.sprite = selectGo.GetComponent<Image>().sprite;
        detailImage.SetNativeSize();
        detailName.text = selectGo.transform.Find("Text").GetComponent<Text>().text;

        //设置等级
        int index = 0;
        foreach (Image level in detailLevelList)
        {
            CommonManage.removeAllChild(level.gameObject);
            index++;
            if(index >= roomMaxLevel)
            {
                level.sprite = levelStatusSpriteUnOpen;
            }
            else if (index > currentLevel + 1)
            {
                level.sprite = levelStatusSpriteLock;
            }
            else if (index == currentLevel + 1)
            {
                level.sprite = levelStatusSpriteUp;
                // For a room under construction, a progress widget is added under the next-level
                // icon and its fill is set to upTime/upAllTime. The removeAllChild call above
                // keeps these widgets from stacking up when the panel is shown again.
                if (roomConfig.upIng)
                {
                    GameObject prefab = Resources.Load("Prefabs/UI/widget/Construction1") as GameObject;
                    GameObject prefabTemp = GameObject.Instantiate(prefab);
                    prefabTemp.transform.SetParent(level.transform, false);
                    prefabTemp.transform.Find("Construction").GetComponent<Animator>().Play("Construction1");

                    upBarImage = prefabTemp.transform.Find("Construction/Image").GetComponent<Image>();
                    upBarImage.fillAmount = roomConfig.upTime / roomConfig.upAllTime;
                }
            }
            else
            {
                level.sprite = levelStatusSpriteDone;
            }
        }


        // Picks the initial level to select, at array index currentLevel. It is clamped to the
        // last icon, or to roomMaxLevel - 2 when it would reach the cap; for example, roomMaxLevel
        // 5 with currentLevel 4 gives index 3.
        int currentIndex = currentLevel;
        if (currentIndex >= detailLevelList.Length)
        {
            currentIndex = detailLevelList.Length - 1;
        }
        else if (currentIndex >= roomMaxLevel - 1)
        {
            currentIndex = roomMaxLevel - 2;
        }
        onSelectLevel(detailLevelList[currentIndex].gameObject, null);
    }

    /// <summary>
    /// 点了房间详情icon
    /// </summary>
    public void onShowDetailDesc(GameObject go, PointerEventData eventData)
    {
        // A real click is ignored when the description is already shown; the implicit Unity object
        // test on go treats a null or destroyed object as false.
        if (detailImageSelect.gameObject.activeSelf && go)
        {
            return;
        }

        detailImageSelect.gameObject.SetActive(true);
        detailLevelSelect.gameObject.SetActive(false);

        detailImageSelect.SetNativeSize();

        detailDesc.gameObject.SetActive(true);
        detailUp.gameObject.SetActive(false);
        detailOpen.gameObject.SetActive(false);
        detailConstruction.gameObject.SetActive(false);

        detailDesc.Find("Text").GetComponent<Text>().text = RoomManage.getRoomDesc(currentRoomId);
    }


    public void onSelectLevel(GameObject go, PointerEventData eventData)
    {

        // The level number is the part after the first '_' in the icon's name, and it also indexes
        // levelList.
        string[] levelStr = go.name.Split('_');
        int selectLevel = int.Parse(levelStr[1]);

        // Levels beyond the next upgrade, or at or above the room's cap, do nothing, so only
        // completed levels and the next level respond.
        if (selectLevel > currentLevel + 1|| selectLevel >= roomMaxLevel)
        {
            return;
        }

        if (selectLevel == currentLevel + 1)
        {

            if (roomConfig.upIng)
            {

                detailDesc.gameObject.SetActive(false);
                detailUp.gameObject.SetActive(false);
                detailOpen.gameObject.SetActive(false);
                detailConstruction.gameObject.SetActive(true);
                detailConstruction.Find("Text").GetComponent<Text>().text = CommonManage.getLanguageByID((string)levelList[selectLevel]["L_room_upgrade"]);
                // A progress ratio of 0.25 shows as "(25%)", since the percentage is cut to a
                // whole number.
                detailConstructionTimeText.text = CommonManage.getLanguageByID("UI_words_160") + "(" + ((int)((roomConfig.upTime / roomConfig.upAllTime) * 100)).ToString() + "%)";
                constructionBarImage.fillAmount = roomConfig.upTime / roomConfig.upAllTime;

            }
            else
            {
                detailDesc.gameObject.SetActive(false);
                detailUp.gameObject.SetActive(true);
                detailOpen.gameObject.SetActive(false);
                detailConstruction.gameObject.SetActive(false);

                // The duration is upgrade_time × (1 + skill 32 value) × 60, truncated to int. For
                // example, 10 with a skill value of 0.2 gives 720, which goes to timeFormatHMS.
                string timeInfo = "\n(" + CommonManage.timeFormatHMS((int)(levelList[selectLevel]["upgrade_time"].AsFloat * (1 + SkillManage.getSkillValue(32)) * 60)) + ")";
                detailUp.Find("Text").GetComponent<Text>().text = CommonManage.getLanguageByID((string)levelList[selectLevel]["L_room_upgrade"]) + timeInfo;
                upMoneyText.text = RoomManage.getRoomUpLevelMoney(levelList[selectLevel]) + CommonManage.quantifier;

                // 设施升级
                if (GuideManage.isNotDoneGuide(7))
                {
                    showGuideFinger(levelUpButton.gameObject, 0.5f, true);
                }
            }

        }
        else
        {
            detailDesc.gameObject.SetActive(false);
            detailUp.gameObject.SetActive(false);
            detailOpen.gameObject.SetActive(true);
            detailConstruction.gameObject.SetActive(false);
            detailOpen.Find("Text").GetComponent<Text>().text = CommonManage.getLanguageByID((string)levelList[selectLevel]["L_room_upgrade"]);
        }
        if (!detailLevelSelect.gameObject.activeSelf)
        {
            detailLevelSelect.gameObject.SetActive(true);
        }

        // The level highlight moves onto the clicked icon and replaces the room image highlight.
        detailLevelSelect.transform.localPosition = go.transform.localPosition;

        if (detailImageSelect.gameObject.activeSelf)
        {
            detailImageSelect.gameObject.SetActive(false);
        }
    }


    public void unShowOneRoom()
    {
        // With a room under construction the whole screen closes, because that state opened
        // without the base map visible; otherwise only the detail panel is hidden.
        RoomConfig roomConfig = RoomManage.getUpIngRoomConfig();
        if (roomConfig != null)
        {
            DestroyUI();
        }
        else
        {
            UI_Detail.gameObject.SetActive(false);
        }
    }


    public void clickRoomUp()
    {

        // The cost is taken from the next level's config; a shortfall shows tip 2 and changes
        // nothing.
        JSONNode detail = RoomManage.getRoomLevelDetail(currentRoomId, currentLevel + 1);
        int money = RoomManage.getRoomUpLevelMoney(detail);

        //判断金钱
        if (clubController.Money < money)
        {
            TipsManage.showDisappearTips(2);
            return;
        }
        
        //设施升级
        if (RoomManage.upRoom(currentRoomId))
        {
            // Redrawn only when RoomManage accepts the upgrade, so the panel then shows the
            // construction state.
            showOneRoom(currentRoomId);
        }

    }

    public void onClickUpHouseLevel(){
        if(ConfigManage.isExperienceVersion){
            VersionManage.showExperienceTips();
            return;
        }
        showHouseDetail();
    }


    public void onClickUpgradeHouseLevel()
    {
        if (isCanUpHouse())
        {
            // upUseMoney has to be set here before submitLevelUpHouse, which checks and deducts
            // that amount.
            upUseMoney = getUpHouseMoney(houseLevel + 1);
            submitLevelUpHouse(true);
        }
        else
        {
            return;
        }

    }

    private bool isCanUpHouse()
    {
        // A test switch on ClubController lets any house level upgrade.
        if (ClubController.testRoomCanImmediateUpLevel)
        {
            return true;
        }

        // Moving from house level 1 needs the championship of match 1, and from level 2 the
        // championship of match 2; other levels only pass if canUpHouse was already true.
        if (houseLevel == 1 && CompetitionManage.isChampionOfMatch(1))
        {
            canUpHouse = true;
        }
        else if (houseLevel == 2 && CompetitionManage.isChampionOfMatch(2))
        {
            canUpHouse = true;
        }

        return canUpHouse;
    }

    private void submitLevelUpHouse(bool flag)
    {
        if(ConfigManage.isExperienceVersion){
            VersionManage.showExperienceTips();
            return;
        }
        // The price is checked against club money again; if it is short, tip 2 is shown and
        // nothing is charged. Otherwise the amount is truncated to int, deducted, and the screen
        // is destroyed before the house level is raised.
        if (upUseMoney > clubController.Money)
        {
            TipsManage.showDisappearTips(2);
            return;
        }
        clubController.addMoney(-(int)upUseMoney);

        DestroyUI();

        clubController.upHouseLevel();

    }

    /// <summary>
    /// Upgrading to house level 3 uses the base_upgrade row with room_id 12, and any other level
    /// uses room_id 11. The first matching row's upgrade_money is multiplied by (1 + skill 106
    /// value): for example, 10000 with a value of -0.1 gives 9000. It returns 0 when no row
    /// matches.
    /// </summary>
    public float getUpHouseMoney(int level)
    {
        int room_id = 11;
        if (level == 3)
        {
            room_id = 12;
        }

        for (int i = 0; i < ConfigManage.Data["base_upgrade"].Count; i++)
        {
            JSONNode detail = ConfigManage.Data["base_upgrade"][i];
            if (room_id == detail["room_id"].AsInt)
            {
                return detail["upgrade_money"].AsFloat * (1 + SkillManage.getSkillValue(106));
            }
        }
        return 0;
    }

    /// <summary>
    /// Uses the same row choice as getUpHouseMoney and returns the localized upgrade text, or an
    /// empty string when no row matches.
    /// </summary>
    public string getHouseDesc(int level)
    {
        int room_id = 11;
        if (level == 3)
        {
            room_id = 12;
        }

        for (int i = 0; i < ConfigManage.Data["base_upgrade"].Count; i++)
        {
            JSONNode detail = ConfigManage.Data["base_upgrade"][i];
            if (room_id == detail["room_id"].AsInt)
            {
                return CommonManage.getLanguageByID((string)detail["L_room_upgrade"]);
            }
        }
        return string.Empty;
    }

    public string getHouseLockDesc(int level)
    {

        // Level 2 shows tip 45, and every other level shows tip 46.
        if (level == 2)
            return TipsManage.getTipsIdString(45);
        return TipsManage.getTipsIdString(46);
    }

}
