/*
 * Keeps the club's room records in one shared static list, read by room id minus one, and rebuilds
 * the scene objects that show each room's level. An upgrade starts in upRoom, which charges the
 * cost, marks the room as upgrading and shows a construction widget. realUpRoom later raises the
 * level, adds the room to upLevelRoomList and calls setRoomScenery, which plays upgrade effects
 * for the listed rooms and then clears that list. Upgrade costs, durations, names and maintenance
 * come from the "base_upgrade" config rows, matched by room id and level. Salary and total-level
 * sums are also provided for other systems.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class RoomManage
{
    /// <summary>
    /// Upper bound checked in upRoom, and the level isHouseMaxLevel requires of its rooms.
    /// </summary>
    static int maxLevel = 6;
    /// <summary>
    /// Position i must hold the room with id i+1, because getRoomLevel, getRoomConfig and the
    /// maintenance sum read roomList[room_id - 1]. setRoomList swaps in a whole new list.
    /// </summary>
    public static List<RoomConfig> roomList = new List<RoomConfig>();//需要保存的列表
    /// <summary>
    /// Key 1 holds the spawned training desks and key 2 the office desks. setRoomScenery destroys
    /// and refills both on every call.
    /// </summary>
    public static Dictionary<int, List<GameObject>> roomSceneryDic = new Dictionary<int, List<GameObject>>();

    /// <summary>
    /// Rooms upgraded since the last scenery rebuild. setRoomScenery plays upgrade effects for
    /// these and empties the list at its end.
    /// </summary>
    public static List<int> upLevelRoomList = new List<int>();
    /// <summary>
    /// Gets an entry whenever a room enters upLevelRoomList, and is never cleared here.
    /// </summary>
    public static List<int> upLevelRoomHistoryList = new List<int>();
    public static List<int> unlockRoomHistoryList = new List<int>();
    /// <summary>
    /// Two desks at house level 1 or 2, four at any other level. setRoomScenery places this many
    /// training desks.
    /// </summary>
    public static int trainDeskCount
    {
        get
        {
            int count = 4;
            if (ClubController.singleton.houseLevel == 1 || ClubController.singleton.houseLevel == 2)
            { 
                count = 2;
            }
            return count;
        }
    }
    /// <summary>
    /// Per house level, maps a room id to a resource suffix string.
    /// </summary>
    public static Dictionary<int, Dictionary<int, string>> house_room_2Res = new Dictionary<int, Dictionary<int, string>>();
    public static Dictionary<int, int> houseLevelMax = new Dictionary<int, int>();
    /// <summary>
    /// Runs once before the class is first used and fills both lookup tables. Dictionary.Add throws
    /// on a repeated key, so each room id can appear only once per house level.
    /// </summary>
    static RoomManage()
    {
        houseLevelMax.Add(1, 3);
        houseLevelMax.Add(2, 4);
        houseLevelMax.Add(3, 7);

        house_room_2Res.Add(1,new Dictionary<int,string>());
        house_room_2Res.Add(2, new Dictionary<int, string>());
        house_room_2Res.Add(3, new Dictionary<int, string>());
        house_room_2Res[1].Add(1,"1_1");
        house_room_2Res[1].Add(8, "2_1");
        house_room_2Res[1].Add(10, "2_2");

        house_room_2Res[2].Add(1,"1_1");
        house_room_2Res[2].Add(10, "1_2");
        house_room_2Res[2].Add(2, "2_1");
        house_room_2Res[2].Add(9, "2_2");
        house_room_2Res[2].Add(8, "3_1");
        house_room_2Res[2].Add(13, "3_2");

        house_room_2Res[3].Add(1, "1_1");
        house_room_2Res[3].Add(2, "2_1");
        house_room_2Res[3].Add(3, "2_1");
        house_room_2Res[3].Add(4, "2_1");
        house_room_2Res[3].Add(5, "2_1");
        house_room_2Res[3].Add(6, "2_2");
        house_room_2Res[3].Add(7, "3_2");
        house_room_2Res[3].Add(8, "3_1");
        house_room_2Res[3].Add(9, "1_3");
        house_room_2Res[3].Add(10, "1_2");
    }
    /// <summary>
    /// Refills the shared list in place with thirteen default records, ids 1 to 13, then rebuilds
    /// the scenery. The caller gets back the same list instance that the class keeps.
    /// </summary>
    public static List<RoomConfig> createRoomList()
    {
        roomList.Clear();
        for (int i = 1; i <= 13; i++)
        {
            RoomConfig room = new RoomConfig();
            room.id = i;
            roomList.Add(room);
        }
        setRoomScenery();
        return roomList;
    }
    /// <summary>
    /// Needs roomList filled and the ClubController scene references set, since every getRoomLevel
    /// call indexes the list. Calling it several times is fine, because earlier desks are destroyed
    /// before new ones are spawned.
    /// </summary>
    public static void setRoomScenery()
    {
        // Earlier desks are destroyed before the lists are replaced below. Without this they would
        // stay in the scene with nothing tracking them.
        if (roomSceneryDic.ContainsKey(1)&&roomSceneryDic[1].Count>1 )
        {
            foreach (var item in roomSceneryDic[1])
            {
                GameObject.Destroy(item);
            } 
        }
        if (roomSceneryDic.ContainsKey(2) && roomSceneryDic[2].Count > 0)
        {
            foreach (var item in roomSceneryDic[2])
            {
                GameObject.Destroy(item);
            }
        }
        roomSceneryDic[1] = new List<GameObject>();
        //练习室布置
        for (int i = 0; i < trainDeskCount; i++)
        {
            // Every training desk uses room 1's level.
            int trainDeskLevel = getRoomLevel(1);

            // Desk i sits at trainPosList[i * xiShu]. At house level 2 the two desks go to slots 0
            // and 4. At house level 3 the four desks go to slots 0, 3, 6 and 9, so trainPosList
            // needs at least 10 entries there.
            int xiShu = 3;
            if (ClubController.singleton.houseLevel == 2)
            {
                xiShu = 4;
            }

            GameObject trainDesk = GameObject.Instantiate(ResManage.getPlayerDesk(trainDeskLevel), ClubController.trainPosList[i*xiShu].transform.position, Quaternion.identity);
            roomSceneryDic[1].Add(trainDesk);
            trainDesk.transform.SetParent(ClubController.mainClubRoom.transform.Find("Floor1"));
            // SetParent keeps the world transform, which rewrites the local scale, so the scale is
            // reset to match the floor.
            trainDesk.transform.localScale = Vector3.one;
        }
        //训练器材（房间8）
        if (getRoomLevel(8) >= 4)
        {
            // At room 8 level 4 or higher the second bed set replaces the first. Below that only
            // the first set shows.
            foreach (var item in ClubController.bedList1)
            {
                item.SetActive(false);
            }
            foreach (var item in ClubController.bedList2)
            {
                item.SetActive(true);
            }
        }
        else
        {
            foreach (var item in ClubController.bedList1)
            {
                item.SetActive(true);
            }
            foreach (var item in ClubController.bedList2)
            {
                item.SetActive(false);
            }
        }
        //办公室布置
        roomSceneryDic[2] = new List<GameObject>();
        // Each staff role gets one desk at its officePosId slot, using room 2's level.
        foreach (RoleAnimation role in ClubController.singleton.roleList)
        {
            if (role.roleInfo.attribute.type == RoleType.staff)
            {
                int officeDeskLevel = getRoomLevel(2);

                GameObject officeDesk =ResManage.getStaffDesk(role.roleInfo.attribute.staffType, officeDeskLevel);
                GameObject officeDeskClone = GameObject.Instantiate(officeDesk, ClubController.officePosList[role.roleInfo.attribute.officePosId].transform.position, Quaternion.identity);
                officeDeskClone.transform.SetParent(ClubController.mainClubRoom.transform.Find("Floor2"));
                officeDeskClone.transform.localScale = Vector3.one;
                roomSceneryDic[2].Add(officeDeskClone);

                bool isHaveAni = false;
                string aniName = string.Empty;
                // Assistants, coaches and leaders each play their own desk animation when room 2
                // was just upgraded or the role is newly recruited. Clearing isFirstRecruit means
                // a recruit's animation plays only once. Other staff types get no animation.
                if (role.roleInfo.attribute.staffType == RoleStaffType.assistant)
                {
                    if (upLevelRoomList.Contains(2) || role.isFirstRecruit)
                    {
                        role.isFirstRecruit = false;
                        isHaveAni = true;
                        aniName = "AssistantLevelup";
                    }
                }
                else if (role.roleInfo.attribute.staffType == RoleStaffType.coach)
                {
                    if (upLevelRoomList.Contains(2)|| role.isFirstRecruit)
                    {
                        role.isFirstRecruit = false;
                        isHaveAni = true;
                        aniName = "CoachLevelup";
                    }
                }
                else if (role.roleInfo.attribute.staffType == RoleStaffType.leader)
                {
                    if (upLevelRoomList.Contains(2) || role.isFirstRecruit)
                    {
                        role.isFirstRecruit = false;
                        isHaveAni = true;
                        aniName = "LeaderLevelup";
                    }
                }
                if(isHaveAni){
                    // Around the desk animation, a working role switches to idle after 0.2 s and
                    // back to sitting after 0.6 s. Roles that are not working by then are left
                    // alone.
                    ClubController.singleton.StartCoroutine(CommonManage.DelayToInvokeDo(delegate {
                        if (role.isWorking)
                        {
                            role.changeAnimation(ActionType.idle);
                        }

                    }, 0.2f));
                    ClubController.singleton.StartCoroutine(CommonManage.DelayToInvokeDo(delegate {
                        if (role.isWorking)
                        {
                            role.changeAnimation(ActionType.sitdown);
                        }
                    }, 0.6f));
                    officeDeskClone.GetComponent<Animator>().Play(aniName);
                }
               
            } 
        }
        //没有人的员工桌子
        int index = 0;
        // A none entry in deskList marks an empty office slot. index advances for every entry so
        // that it stays aligned with officePosList.
        foreach (var item in ClubController.singleton.deskList)
        {
            if (item == RoleStaffType.none)
            {
                GameObject desk = ResManage.getStaffDesk(RoleStaffType.none, 0);
                GameObject deskClone = GameObject.Instantiate(desk, ClubController.officePosList[index].transform.position, Quaternion.identity);
                deskClone.transform.SetParent(ClubController.mainClubRoom.transform.Find("Floor2"));
                deskClone.transform.localScale = Vector3.one;
                roomSceneryDic[2].Add(deskClone); 
            }
            index++;
        }
        //墙纸桌子
        foreach (KeyValuePair<int,SpriteRenderer> kv in ClubController.roomBackWall)
        {
            var houseLevel = ClubController.singleton.houseLevel;
            // For a room just upgraded, an effect prefab is spawned and destroyed after 2 s, and
            // the wall sprite changes after 0.75 s. Other rooms change at once. At house level 2
            // the path is "Prefabs/RoomUpgrade/house2/H2_backwall" + suffix + "_Effect". From
            // house level 3 up the path has no house folder. rooid2res must hold every key of
            // roomBackWall.
            if (upLevelRoomList.Contains(kv.Key)){
                string soundName = "Prefabs/RoomUpgrade/backwall" + ClubController.rooid2res[kv.Key] + "_Effect";
                if(houseLevel<3)
                {
                    soundName = "Prefabs/RoomUpgrade/house" + houseLevel +"/H"+houseLevel +"_backwall" + ClubController.rooid2res[kv.Key] + "_Effect";
                }
                var prefabRes = Resources.Load<GameObject>(soundName);
                var prefabs = GameObject.Instantiate(prefabRes);
                prefabs.transform.SetParent(ClubController.mainClubRoom.transform, false);
                GameObject.Destroy(prefabs, 2.0f);

                // The sprite is looked up when the delay fires, so it reflects the room level at
                // that moment.
                ClubController.singleton.StartCoroutine(CommonManage.DelayToInvokeDo(delegate
                {
                    ClubController.roomBackWall[kv.Key].sprite = ResManage.getRoomBackWallSprite(houseLevel, kv.Key, getRoomLevel(kv.Key));
                    if (kv.Key == 1)
                    {
                        ClubController.mainClubRoom.transform.Find("Floor1/platfrom").GetComponent<SpriteRenderer>().sprite = ResManage.getTrainRoomPlatformSprite(houseLevel, kv.Key, getRoomLevel(kv.Key));
                    }
                }, 0.75f));
            }
            else
            {
                ClubController.roomBackWall[kv.Key].sprite = ResManage.getRoomBackWallSprite(houseLevel, kv.Key, getRoomLevel(kv.Key));
                // Room 1 also has a platform sprite that follows its level.
                if (kv.Key == 1)
                {
                    ClubController.mainClubRoom.transform.Find("Floor1/platfrom").GetComponent<SpriteRenderer>().sprite = ResManage.getTrainRoomPlatformSprite(houseLevel, kv.Key, getRoomLevel(kv.Key));
                }
            }
        } 
        // Rooms 6 and 7 reveal their first prop at level 1 and set night work configs 2 and 5 to
        // one person, and reveal a second prop at level 4. Nothing here switches them back off.
        if (getRoomLevel(6) >= 1)
        {
            ClubController.treadmillObject1.gameObject.SetActive(true);
            NightWorkManage.getNightWorkConfig(2).allPeople = 1;
        }
        if (getRoomLevel(6) >= 4)
        {
            ClubController.sandbagsObject.gameObject.SetActive(true);
        }
        if (getRoomLevel(7) >= 1)
        {
            ClubController.poolTableObject.gameObject.SetActive(true);
            NightWorkManage.getNightWorkConfig(5).allPeople = 1;
        }
        if (getRoomLevel(7) >= 4)
        {
            ClubController.dartsMachineObject.gameObject.SetActive(true);
        }

        // Cleared last, so each upgrade's effects play in a single rebuild. Anything else reading
        // upLevelRoomList must do so before this runs.
        upLevelRoomList.Clear();
    }
    /// <summary>
    /// Room id 1 reads index 0. An id outside 1 to the list's count throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public static int getRoomLevel(int room_id)
    {
        return roomList[room_id - 1].level;
    }
    /// <summary>
    /// Returns the localized L_room_upgrade text of the room's level-0 config row, or an empty
    /// string if there is no such row. int.Parse throws if a row's room_id is not an integer
    /// string.
    /// </summary>
    public static string getRoomDesc(int room_id)
    {
        for (int i = 0; i < ConfigManage.Data["base_upgrade"].Count; i++)
        {
            var item = ConfigManage.Data["base_upgrade"][i];
            if (room_id == int.Parse((string)item["room_id"]))
            {
                if (item["upgrade_level"].AsInt == 0)
                {
                    return CommonManage.getLanguageByID(item["L_room_upgrade"],string.Empty);
                }
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Same lookup as getRoomDesc, but returns the localized L_room_name.
    /// </summary>
    public static string getRoomName(int room_id)
    {
        for (int i = 0; i < ConfigManage.Data["base_upgrade"].Count; i++)
        {
            var item = ConfigManage.Data["base_upgrade"][i];
            if (room_id == int.Parse((string)item["room_id"]))
            {
                if (item["upgrade_level"].AsInt == 0)
                {
                    return CommonManage.getLanguageByID(item["L_room_name"], string.Empty);
                }
            }
        }
        return string.Empty;
    }
    /// <summary>
    /// The passed list becomes the shared state itself. After the scenery is rebuilt, the
    /// construction widget is shown again for the first room still marked as upgrading.
    /// </summary>
    public static void setRoomList(List<RoomConfig> _list)
    {
        if (ClubController.team_logo3d)
        {
            ClubController.team_logo3d.initWithTeamId(0);
        }
        roomList = _list;
        setRoomScenery();
        var room = getUpIngRoomConfig();
        if (room != null)
        {
            showConstructionProgress(room);
        }
    }
    /// <summary>
    /// Collects every config row of the room, at all levels, in config order.
    /// </summary>
    public static List<LitJson.JSONNode> getRoomLevelList(int room_id)
    {
        List<LitJson.JSONNode> nodeList = new List<LitJson.JSONNode>();
        for (int i = 0; i < ConfigManage.Data["base_upgrade"].Count; i++)
        {
            var item = ConfigManage.Data["base_upgrade"][i];
            if (room_id == int.Parse((string)item["room_id"]))
            {
                nodeList.Add(item);
            }
        }
        return nodeList;
    }
    /// <summary>
    /// Returns the row for the exact room and level, or null. upRoom reads null as meaning the room
    /// has no next level.
    /// </summary>
    public static LitJson.JSONNode getRoomLevelDetail(int room_id, int level)
    {
        for (int i = 0; i < ConfigManage.Data["base_upgrade"].Count; i++)
        {
            var item = ConfigManage.Data["base_upgrade"][i];
            if (room_id == item["room_id"].AsInt && level == item["upgrade_level"].AsInt)
            {
                return item;
            }
        }
        return null;
    }
    /// <summary>
    /// Cost is upgrade_money times (1 + skill 106), rounded. For example, 1000 with a skill value
    /// of -0.1 gives 900.
    /// </summary>
    public static int getRoomUpLevelMoney(LitJson.JSONNode node)
    {
        int money = Mathf.RoundToInt(node["upgrade_money"].AsInt * (1 + SkillManage.getSkillValue(106)));
        return money;
    }
    /// <summary>
    /// Adds maintenance_fund from each row whose level equals its room's current level, then scales
    /// by (1 + skill 31). For example, rows of 100 and 50 with a skill value of 0.2 give 180. A row
    /// whose room id is beyond roomList throws.
    /// </summary>
    public static int getRoomMaintenanceMoney()
    {
        int money = 0;
        for (int i = 0; i < ConfigManage.Data["base_upgrade"].Count; i++)
        {
            var item = ConfigManage.Data["base_upgrade"][i];
            int room_id = item["room_id"].AsInt;
            int level = item["upgrade_level"].AsInt;
            if (roomList[room_id - 1].level == level)
            {
                money += item["maintenance_fund"].AsInt;
            }
        }
        money = Mathf.RoundToInt(money * (1 + SkillManage.getSkillValue(31)));
        return money;
    }
    //返回成功信息
    public static bool upRoom(int room_id)
    {
        int level = getRoomLevel(room_id);
        LitJson.JSONNode levelNode = getRoomLevelDetail(room_id, level + 1);
        if (levelNode == null)
        {
            return false;
        }
        int money = getRoomUpLevelMoney(levelNode);
        if (ClubController.singleton.Money >= money && roomList[room_id - 1].level < maxLevel)
        {
            //更新数据
            AimsManage.tryDoneAims(29); 
            ClubController.singleton.addMoney(-money);
            // getRoomConfig runs before upIng is set, so upAllTime is only filled in by a later
            // getRoomConfig call.
            RoomConfig room = getRoomConfig(room_id);
            room.upIng = true;
            room.upTime = 0;

            //使用建造动画
            showConstructionProgress(room);

            //触发结束(测试)
            if (ClubController.testImmediatelyRoomUpLevel)
            { 
                realUpRoom(room_id);
            } 
            return true;
        }
        return false;
    }
    /// <summary>
    /// One widget shared by all rooms and created on first use. Unity treats a destroyed object as
    /// false, so a destroyed widget is created again.
    /// </summary>
    public static construction currentConstruction;
    /// <summary>
    /// Moves the widget to the child "target/Construction/Construction" plus the room's rooid2res
    /// suffix and restarts its animation. rooid2res must contain the room id.
    /// </summary>
    public static void showConstructionProgress(RoomConfig room)
    {
        if (!currentConstruction)
        {
            var prefabRes = Resources.Load<GameObject>("Prefabs/UI/widget/Construction");
            var obj = GameObject.Instantiate(prefabRes);

            currentConstruction = obj.GetComponent<construction>();

            obj.transform.SetParent(ClubController.mainClubRoom.transform, false);

        }
        currentConstruction.initWithData(room);
        currentConstruction.transform.localPosition = ClubController.mainClubRoom.transform.Find("target/Construction/Construction" + ClubController.rooid2res[room.id]).transform.localPosition;
        currentConstruction.animator.Play("Construction");       
    }

    /// <summary>
    /// Returns the shared record itself, not a copy. While the room is upgrading, upAllTime is
    /// recomputed as upgrade_time × eachHourTime × (1 + skill 32). For example, 2 hours × 10 × (1 -
    /// 0.5) gives 10.
    /// </summary>
    public static RoomConfig getRoomConfig(int room_id)
    {
        RoomConfig room = roomList[room_id - 1];
        if (room.upIng)
        {
            LitJson.JSONNode levelNode = getRoomLevelDetail(room_id, room.level + 1);
            room.upAllTime = levelNode["upgrade_time"].AsFloat * ClubController.eachHourTime * (1 + SkillManage.getSkillValue(32));
        }
        return room;
    }
    //真正升级一个房间
    public static void realUpRoom(int room_id)
    {
        var room = getRoomConfig(room_id);
        room.upIng = false;
        room.upTime = 0;
        room.upAllTime = 999;
        roomList[room_id - 1].level++;
        UnlockManage.addUnlockLevel(18);
        if (room_id == 2)
        {
            // These tip checks are given the level after the new one.
            TipsManage.checkUnlockTips(25, roomList[room_id - 1].level + 1);
        }else if (room_id == 8)
        {
            TipsManage.checkUnlockTips(26, roomList[room_id - 1].level + 1); 
        }
        triggerUpEffect(ClubController.singleton, room_id, roomList[room_id - 1].level);

        // A room is recorded once between rebuilds. Because each rebuild clears the list, the
        // history list can hold the same room many times.
        if (!upLevelRoomList.Contains(room_id))
        {
            upLevelRoomList.Add(room_id);
            upLevelRoomHistoryList.Add(room_id);
        } 
        AchievementManage.checkAchievement(16);
        // Upgrading room 13 first runs realUpRoom(6) and realUpRoom(7) inside triggerUpEffect.
        // Each of those rebuilds the scenery and clears the list before 13 is added here, so the
        // scenery is rebuilt three times.
        setRoomScenery();
    }

    /// <summary>
    /// When room 8 reaches level 3 to 6 a player desk is added, and when room 2 reaches level 1, 4
    /// or 6 an office desk is added. Room 13 raises rooms 6 and 7 by one level each, without cost.
    /// The league icon rechecks its conditions only while it is visible.
    /// </summary>
    public static void triggerUpEffect(ClubController clubController, int room_id, int upLevel)
    {
        if (room_id == 8)
        {
            if (upLevel == 3 || upLevel == 4 || upLevel == 5 || upLevel == 6)
            {
                clubController.addPlayerDesk();
            }
        }
        else if (room_id == 2)
        {
            if (upLevel == 1 || upLevel == 4 || upLevel == 6)
            {
                clubController.addOfficeDesk();
            }
        }
        else if (room_id == 13)
        {
            realUpRoom(6);
            realUpRoom(7);
        }

        TipsManage.checkRoomUpTips(room_id, upLevel);
        if (UIController.singleton.uimenu.iconLeagueMatch.gameObject.activeSelf)
        {
            UIController.singleton.uimenu.iconLeagueMatch.checkIsFinishAllCondition();
        }
    }
    /// <summary>
    /// Assistant maps to room 3, coach to 4 and leader to 5. Any other type falls back to 3.
    /// </summary>
    public static int getRoomIdByStaffType(RoleStaffType type)
    {
        int room_id = 3;
        switch (type)
        {
            case RoleStaffType.assistant:
                room_id = 3;
                break;
            case RoleStaffType.coach:
                room_id = 4;
                break;
            case RoleStaffType.leader:
                room_id = 5;
                break;
        }
        return room_id;
    }
    /// <summary>
    /// Returns the first upgrading room in list order, or null.
    /// </summary>
    public static RoomConfig getUpIngRoomConfig()
    {
        foreach (var item in roomList)
        {
            if (item.upIng)
            {
                return item;
            }
        }
        return null;
    }
    /// <summary>
    /// Each player's salary is scaled by skill 59 for that player and rounded, then the total is
    /// scaled by skill 53 and rounded again. For example, salaries of 100 and 200 with 0.1 each and
    /// 0 overall give 110 + 220 = 330.
    /// </summary>
    public static int getPlayerSalary()//玩家工资
    {
        int salary = 0;
        foreach (var item in ClubController.singleton.playerList)
        {
            salary += Mathf.RoundToInt(item.salary * (1 + SkillManage.getSkillValue(59,item)));
        }
        salary = Mathf.RoundToInt(salary * (1 + SkillManage.getSkillValue(53)));
        return salary;
    }
    /// <summary>
    /// Raw sum with no skill modifiers.
    /// </summary>
    public static int getStaffSalary()//员工工资
    {
        int salary = 0;
        foreach (var item in ClubController.singleton.staffList)
        {
            salary += item.salary;
        }
        return salary;
    }
    /// <summary>
    /// Sum of all room levels, which ScoreManage uses as club score factor 14.
    /// </summary>
    public static int getAllRomeLevel()
    {
        int count = 0;
        foreach (var item in roomList)
        {
            count += item.level;
        }
        return count;
    }
    /// <summary>
    /// The local list hides the static roomList. Only level-0 rows with a passing room_unlock are
    /// added. With testAllRoomUnlock set, every row's room id is added, once per level row.
    /// </summary>
    public static List<int> getUnlockRoomList()
    {
        List<int> roomList = new List<int>();
        for (int i = 0; i < ConfigManage.Data["base_upgrade"].Count; i++)
        {
            var item = ConfigManage.Data["base_upgrade"][i];
            if ((item["upgrade_level"].AsInt == 0 && UnlockManage.isUnlockedByString(item["room_unlock"].ToString())) || ClubController.testAllRoomUnlock)
            {
                roomList.Add(item["room_id"].AsInt);
            }
        }
        return roomList;
    }
    /// <summary>
    /// Only rooms 1, 2, 6, 7, 8, 9 and 10 are checked. Returns true when each of them present is at
    /// maxLevel or higher, and also for an empty list.
    /// </summary>
    public static bool isHouseMaxLevel()
    {
        foreach (var item in roomList)
        {
            if (item.id==1||item.id==2||item.id==6||item.id==7||item.id==8||item.id==9||item.id==10)
            {
                if (item.level < maxLevel)
                {
                    return false;
                }
            }
        }
        return true;
    }
}
