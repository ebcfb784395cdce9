/*
 * Tracks pending "new" markers as a shared list of type and id entries, and mirrors them onto UI
 * buttons as a child object named by redPointGOName. Adding or clearing an entry refreshes every
 * menu button through checkAllMenuButton. That method pairs each button with a fixed list of
 * marker types built in the static constructor and asks showRedPoint to create, reactivate or hide
 * the marker. Other UI code can call checkGORedPoint directly for any transform, and
 * setVisileRedPoint hides a marker by zero scale instead of deactivating it.
 * UIController.singleton and its menu must exist before any call that refreshes buttons.
 */
using System.Collections.Generic;
using UnityEngine;

public static class RedPointManage {
    /// <summary>
    /// Entries are not deduplicated: calling addNewRedPoint twice with the same type and id stores
    /// two entries, and the matching clearRedPoint removes both together.
    /// </summary>
    public static List<redPoint> redPointList = new List<redPoint>();
    /// <summary>
    /// Child name used to find an existing marker under a button; showRedPoint gives each new
    /// instance this name so later Find calls locate it.
    /// </summary>
    public static string redPointGOName = "_RPNew";

    private static GameObject redPointPrefab;
    private static GameObject newTipsPrefab;

    /// <summary>
    /// Each list names the marker types that light one button; a type may sit in several lists, so
    /// one entry can light both a top menu button and its sub-button.
    /// </summary>
    private static List<redPointType> menu_set_List = new List<redPointType>();
    private static List<redPointType> menu_manage_List = new List<redPointType>();
    private static List<redPointType> menu_daywork_List = new List<redPointType>();
    private static List<redPointType> menu_competition_map_List = new List<redPointType>();
    private static List<redPointType> menu_button_manager_skill_List = new List<redPointType>();
    private static List<redPointType> menu_button_room_List = new List<redPointType>();
    private static List<redPointType> menu_button_role_List = new List<redPointType>();
    private static List<redPointType> menu_button_webcast_List = new List<redPointType>();
    private static List<redPointType> menu_button_shop_List = new List<redPointType>();
    private static List<redPointType> menu_button_amis_List = new List<redPointType>();
    private static List<redPointType> menu_button_hero_List = new List<redPointType>();
    /// <summary>
    /// Local offsets of the marker inside top-level menu buttons and inside sub-menu buttons.
    /// </summary>
    private static Vector3 ui_menu_pos = new Vector3(25f, 45f, 0);
    private static Vector3 ui_menu_button_pos = new Vector3(25f, 25f, 0);

    static RedPointManage() {
        // Resources.Load runs once, when the class is first touched; every marker instance is
        // cloned from this prefab.
        redPointPrefab = (GameObject)Resources.Load("Prefabs/UI/widget/New");

        menu_daywork_List.Add(redPointType.UnlockBusinessActivities);
        menu_daywork_List.Add(redPointType.UnlockSponsor);
        menu_daywork_List.Add(redPointType.UnlockSpecialTraining);
        menu_daywork_List.Add(redPointType.UnlockTactics);
        menu_daywork_List.Add(redPointType.UnlockPlayer);
        menu_daywork_List.Add(redPointType.NewUnlockUpgradeTalent);

        menu_competition_map_List.Add(redPointType.UnlockCupMatch);
        menu_competition_map_List.Add(redPointType.UnlockLeaguMatch);

        menu_manage_List.Add(redPointType.NewRecruitPlayer);
        menu_manage_List.Add(redPointType.NewRecruitStaff);
        menu_manage_List.Add(redPointType.UnlockRoom);
        menu_manage_List.Add(redPointType.NewCanUseItem);
        menu_manage_List.Add(redPointType.UnlockWebcast);
        menu_manage_List.Add(redPointType.NewManagerSkill);

        // These types repeat ones from menu_manage_List, so, for example, one NewRecruitPlayer
        // entry lights both button2 and menu_button_role.
        menu_button_manager_skill_List.Add(redPointType.NewManagerSkill);
        menu_button_room_List.Add(redPointType.UnlockRoom);
        menu_button_role_List.Add(redPointType.NewRecruitPlayer);
        menu_button_role_List.Add(redPointType.NewRecruitStaff);
        menu_button_role_List.Add(redPointType.NewCanUseItem);
        menu_button_webcast_List.Add(redPointType.UnlockWebcast);

        menu_set_List.Add(redPointType.NewRewardAims);
        menu_set_List.Add(redPointType.NewUnlockHero);
        menu_button_amis_List.Add(redPointType.NewRewardAims);
        menu_button_hero_List.Add(redPointType.NewUnlockHero);

    }

    /// <summary>
    /// Empties the shared list in place and hands back the same instance, so a caller that fills it
    /// changes the live state; no button refresh happens here.
    /// </summary>
    public static List<redPoint> createRedPointList() {
        redPointList.Clear();
        return redPointList;
    }


    /// <summary>
    /// Replaces the list reference, so later adds and clears act on the passed list; buttons are
    /// not refreshed until the next change or checkAllMenuButton call.
    /// </summary>
    public static void setRedPointList(List<redPoint> _list) {
        redPointList = _list;
    }

    /// <summary>
    /// Appends one entry and immediately refreshes all menu buttons, so
    /// UIController.singleton.uimenu must already exist.
    /// </summary>
    public static void addNewRedPoint(redPointType type, int newId) {
        redPoint _rp = new redPoint();
        _rp.type = type;
        _rp.newId = newId;
        redPointList.Add(_rp);
        checkAllMenuButton();
    }

    /// <summary>
    /// Re-evaluates each listed menu button against its type list; other buttons update only when
    /// their own code calls checkGORedPoint.
    /// </summary>
    public static void checkAllMenuButton() {
        checkGORedPoint(UIController.singleton.uimenu.button1.transform, menu_set_List, ui_menu_pos);
        checkGORedPoint(UIController.singleton.uimenu.button2.transform, menu_manage_List, ui_menu_pos);
        checkGORedPoint(UIController.singleton.uimenu.buttonMap.transform, menu_competition_map_List, ui_menu_pos);
        checkGORedPoint(UIController.singleton.uimenu.buttonWork.transform, menu_daywork_List, ui_menu_pos);

        checkGORedPoint(UIController.singleton.uimenu.menu_button_role.transform, menu_button_role_List, ui_menu_button_pos);
        checkGORedPoint(UIController.singleton.uimenu.menu_button_competition.transform, menu_button_manager_skill_List, ui_menu_button_pos);
        checkGORedPoint(UIController.singleton.uimenu.menu_button_room.transform, menu_button_room_List, ui_menu_button_pos);
        checkGORedPoint(UIController.singleton.uimenu.menu_button_webcast.transform, menu_button_webcast_List, ui_menu_button_pos);
        checkGORedPoint(UIController.singleton.uimenu.menu_button_shop.transform, menu_button_shop_List, ui_menu_button_pos);

        checkGORedPoint(UIController.singleton.uimenu.menu_button_aims.transform, menu_button_amis_List, ui_menu_button_pos);
        checkGORedPoint(UIController.singleton.uimenu.menu_button_hero.transform, menu_button_hero_List, ui_menu_button_pos);

    }

    public static void clearRedPoint(redPointType type) {
        // Walks backwards so RemoveAt cannot shift an unvisited entry into the current index and
        // skip it.
        for (int i = redPointList.Count - 1; i >= 0; i--) {
            redPoint _rp = redPointList[i];
            if (_rp.type == type) {
                redPointList.RemoveAt(i);
            }
        }
        checkAllMenuButton();
    }
    /// <summary>
    /// Removes only entries matching both type and id; for example, clearing (UnlockRoom, 3) leaves
    /// (UnlockRoom, 4) in place.
    /// </summary>
    public static void clearRedPoint(redPointType type, int id) {
        for (int i = redPointList.Count - 1; i >= 0; i--) {
            redPoint _rp = redPointList[i];
            if (_rp.type == type && _rp.newId == id) {
                redPointList.RemoveAt(i);
            }
        }
        checkAllMenuButton();
    }

    /// <summary>
    /// True if any stored entry has a type in list. With id 0 any such entry counts; with a
    /// positive id only entries whose newId equals it count. Example: for the entry
    /// {NewRecruitPlayer, 3}, id 0 gives true, id 3 gives true and id 5 gives false; a negative id
    /// never matches.
    /// </summary>
    public static bool isHaveRedPoint(List<redPointType> list, int id = 0) {
        foreach (redPoint _rp in redPointList) {
            if (list.Contains(_rp.type)) {
                if (id > 0 && _rp.newId == id) {
                    return true;
                } else if (id == 0) {
                    return true;
                }
            }

        }
        return false;
    }

    /// <summary>
    /// Single-type wrapper: builds a one-element list, delegates, then applies scale to whatever
    /// marker came back, including a hidden one; a scale of 1 leaves the prefab scale alone.
    /// </summary>
    public static Transform checkGORedPoint(Transform transform, redPointType type, Vector3 pointPos, int id = 0, float scale = 1f) {
        List<redPointType> rplist = new List<redPointType>();
        rplist.Add(type);
        Transform rpTransform = checkGORedPoint(transform, rplist, pointPos, id);
        if (rpTransform != null && scale != 1f) {
            rpTransform.localScale = Vector3.one * scale;
        }

        return rpTransform;
    }

    /// <summary>
    /// Returns the marker transform, or null when nothing should show and no marker was ever
    /// created under transform.
    /// </summary>
    public static Transform checkGORedPoint(Transform transform, List<redPointType> checkRedPointList, Vector3 pointPos, int id = 0) {
        bool _isNeedShow = isHaveRedPoint(checkRedPointList, id);

        return showRedPoint(_isNeedShow, transform, pointPos);
    }

    public static Transform showRedPoint(bool isShow, Transform transform, Vector3 pointPos) {
        // Searches direct children only, by the fixed name.
        Transform rpTransform = transform.Find(redPointGOName);

        if (isShow) {
            if (rpTransform) {
                // A marker counts as hidden either when deactivated here or when shrunk to zero by
                // setVisileRedPoint. Only then is it restored and its appearance animation
                // restarted, so a visible marker does not replay on every refresh.
                if (!rpTransform.gameObject.activeSelf || rpTransform.localScale == Vector3.zero) {
                    rpTransform.gameObject.SetActive(true);
                    rpTransform.localScale = Vector3.one;
                    rpTransform.Find("NEW").GetComponent<Animator>().Play("New", 0, 0f); //new点生成动画
                }
            } else {
                rpTransform = GameObject.Instantiate(redPointPrefab).transform;
                if (transform == UIController.singleton.uimenu.button1.transform ||
                    transform == UIController.singleton.uimenu.button2.transform ||
                    transform == UIController.singleton.uimenu.buttonMap.transform ||
                    transform == UIController.singleton.uimenu.buttonWork.transform) {

                    // The four top menu buttons get an animator running on the normal update
                    // clock; markers elsewhere keep the prefab's update mode.
                    rpTransform.Find("NEW").GetComponent<Animator>().updateMode = AnimatorUpdateMode.Normal;
                }
                rpTransform.Find("NEW").GetComponent<Animator>().Play("New", 0, 0f); //new点生成动画
                // The rename is required so the next transform.Find locates this instance instead
                // of creating a second one.
                rpTransform.name = redPointGOName;
                // worldPositionStays false keeps the prefab's local values, so localPosition is
                // then set relative to the button.
                rpTransform.SetParent(transform, false);
                rpTransform.localPosition = pointPos;

            }
        } else {
            if (rpTransform) {
                // Deactivated rather than destroyed, so showing it again reuses the same object.
                rpTransform.gameObject.SetActive(false);
            }
        }

        return rpTransform;
    }

    /// <summary>
    /// Hides or shows an existing marker by scale alone, leaving its active state and the entry
    /// list untouched, and does nothing if no marker exists. A later showRedPoint call with true
    /// restores a zero-scaled marker.
    /// </summary>
    public static void setVisileRedPoint(Transform transform, bool isVisible) {
        if (transform.Find(redPointGOName)) {
            if (isVisible) {
                transform.Find(redPointGOName).localScale = Vector3.one;
                transform.Find(redPointGOName).Find("NEW").GetComponent<Animator>().Play("New", 0, 0f); //new点生成动画
            } else {
                transform.Find(redPointGOName).localScale = Vector3.zero;
            }
        }
    }

    /// <summary>
    /// Visible only when active and at an x scale of exactly 1, so a marker zero-scaled by
    /// setVisileRedPoint, or sized through checkGORedPoint's scale argument, returns false.
    /// </summary>
    public static bool isVisileRedPoint(Transform transform) {
        Transform rpTransform = transform.Find(redPointGOName);
        if (rpTransform != null && rpTransform.gameObject.activeSelf) {
            if (rpTransform.localScale.x == 1) {
                return true;
            }
        }
        return false;
    }

}
