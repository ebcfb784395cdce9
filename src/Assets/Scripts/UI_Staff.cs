/*
 * Staff detail panel that shows one staff member's name, type, salary, talent, work points and
 * skills alongside a spawned character model. It decides which actions are offered: a pending swap
 * hire hides hire, fire and rename; a member of clubController.staffList can be fired and renamed;
 * anyone else can be hired. It can also show a side list of owned staff, market candidates or
 * swappable staff, built as stacked rows whose highlight follows the shown attribute. Hiring and
 * firing go through confirm tips into finalRecruitRole and finalDismissRole, which update money,
 * room scenery, camera and notices and call the optional callback with true. When a hire is
 * refused, the panel switches to a swap flow that remembers the candidate and lists staff who can
 * be dismissed to make room.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_Staff : UI_Base
{
    public Text nicknameText;
    public Text staffTypeText;
    public Image qualityImage;

    public GameObject listBg;
    public GameObject singleBg;

    public Transform contentTransform;

    public Text ablityDescText; //描述文本
    public Text salaryText; //工资文本
    /// <summary>
    /// One layout per work-point count: a member with n work points uses workPointsList[n - 1].
    /// </summary>
    public GameObject[] workPointsList; //工作点

    public Button sellButton;
    public Button buyButton;

    public Text titleText; //展示开除或者开始招聘的标题

    public Button changeStaffButton; //更换职员按钮


    public Text staffPeopleText; //职员和桌子数量
    public GameObject staffListScrollView;
    public GameObject staffrListWidget;
    /// <summary>
    /// Rows built by the list methods, used by showSelectStaff to move the highlight.
    /// </summary>
    public List<list_staff_3> staff_list;

    public dayWorkButton dayWorkButton;

    //修改姓名
    public Button changeNameButton;
    public GameObject changeNameInputObject;
    public InputField playerNameInput;

    //价格
    public Text buyPriceText;

    /// <summary>
    /// The scene role, set only by initData(RoleAnimation).
    /// </summary>
    private RoleAnimation role;//在isSingle情况下
    public RoleAttribute attribute;

    /// <summary>
    /// Optional; called with true after a successful hire or dismissal.
    /// </summary>
    private System.Action<bool> callBack;

    /// <summary>
    /// Once any list has been built, every initData call also updates the row highlight.
    /// </summary>
    private bool isInitList=false;
    private GameObject playerObj;

    /// <summary>
    /// Non-null means swap mode: this is the candidate to hire once a listed staff member is
    /// dismissed, and while it is set the hire, fire and rename buttons stay hidden.
    /// </summary>
    private RoleAttribute willRecruitRoleAttribute;

    /// <summary>
    /// Cleared by showSingleRole; DestroyUI reopens team information only while this is still true.
    /// </summary>
    private bool isCloseOpenTeamInfo = true;

    public staff_skill_icon[] staffSkillIconList;

    public GameObject staffSkillTipsObject;

    public Text staffSkillUseCountText; //技能使用次数


    public override void Start()
    {
        base.Start();
        showGrayFloor();
        if (GuideManage.isNotDoneGuide(2) || GuideManage.isNotDoneGuide(4) || GuideManage.isNotDoneGuide(11))
        {
            // The finger points at the hire button while any of guides 2, 4 or 11 is unfinished.
            showGuideFinger(buyButton.gameObject, 0.5f, true);
        }
    }

    public void initData(RoleAttribute _attribute)
    {
        attribute = _attribute;

        StaffTypeConfig config = CommonManage.getStaffTypeConfig(attribute.staffType);

        nicknameText.text = attribute.staffName;
        staffTypeText.text = CommonManage.getLanguageByID(config.typeNameId);
        salaryText.text = attribute.salary + CommonManage.quantifier;
        qualityImage.sprite = ResManage.getLevel5Sprite( attribute.talentLevel );
        ablityDescText.text = attribute.ablityDesc;

        //工作内容
        int index = 1;
        // Parsed from attribute.work_points into point type and value. The entry count picks the
        // layout, so it must be between 1 and workPointsList.Length; for example, 2 entries use
        // workPointsList[1].
        Dictionary<int, int> dic = CommonManage.splitString(attribute.work_points);
        foreach (GameObject workPoint in workPointsList)
        {
            workPoint.SetActive(false);
        }
        Transform points = workPointsList[dic.Count - 1].transform;
        points.gameObject.SetActive(true);

        foreach (KeyValuePair<int, int> point in dic)
        {

            // Rows inside a layout are named Image_point_1, Text_point_1 and so on, and are filled
            // in the dictionary's enumeration order.
            points.Find("Image_point_" + index).GetComponent<Image>().sprite = ResManage.getWorkPointSprite(point.Key);
            points.Find("Text_point_" + index).GetComponent<Text>().text = point.Value.ToString();
            index++;
        }


        //出现人物形象
        if (playerObj != null)
        {
            // The previous model is destroyed, so repeated initData calls, such as clicking list
            // rows, keep only one model on screen.
            Destroy(playerObj);
        }
        Transform coordPos = transform.Find("root/Coordinate").transform;
        // The prefab path is built from the gender value, so a matching "Prefabs/<gender>_ui"
        // resource must exist for every gender shown.
        playerObj = GameObject.Instantiate((GameObject)Resources.Load("Prefabs/" + attribute.gender + "_ui"));
        playerObj.transform.SetParent(coordPos, false);
        playerObj.transform.localScale = Vector3.one*0.9f;
        playerObj.GetComponent<RoleUIAnimation>().initRoleInfo(attribute);
        playerObj.transform.localPosition = Vector3.zero;



        buyPriceText.text = attribute.signingPrice + CommonManage.quantifier;

        // Swap mode is checked before ownership, so even an owned staff member shown in the swap
        // list gets only the change-staff button.
        if (willRecruitRoleAttribute != null)
        {
            changeStaffButton.gameObject.SetActive(true);

            setCanBeBuy(false);
            setCanBeSell(false);
            setCanChangeName(false);
        }
        else if (clubController.staffList.Contains(attribute))//是否我的员工
        {
            setCanBeSell(true);
            setCanBeBuy(false);
            setCanChangeName(true);
        }
        else
        {
            setCanBeSell(false);
            setCanBeBuy(true);
            setCanChangeName(false);
        }

        //设置选中颜色
        if (isInitList)
        {
            // Keeps the list highlight on whichever attribute was just shown.
            showSelectStaff();
        }

        // Skills are refreshed on every initData call, so the icons always match the shown
        // attribute.
        showStaffSkillInfo();
    }

    public void initData(RoleAnimation _role)
    {
        role = _role;
        // Stores the scene role for showSingleRole, then shows that role's attribute.
        initData(role.roleInfo.attribute);
    }


    //显示个体
    public void showSingleRole()
    {
        // This panel was opened for one role, so closing it must not reopen team information.
        isCloseOpenTeamInfo = false;
        titleText.gameObject.SetActive(false);
        staffPeopleText.gameObject.SetActive(false);
        staffListScrollView.transform.parent.gameObject.SetActive(false);
        listBg.SetActive(false);
        singleBg.SetActive(true);
        // With the list hidden, the content is moved to a fixed x offset of -227.
        contentTransform.localPosition = new Vector3(-227, 0, 0);
        dayWorkButton.gameObject.SetActive(true);
        // role comes only from initData(RoleAnimation), so that overload must run before this.
        dayWorkButton.initWithData(role, null, this);
    }

    //显示列表+个体（自己拥有的职员列表）
    public void showStaffList()
    {
        isInitList = true;

        CommonManage.removeAllChild(staffListScrollView);

        int index = 0;

        //列表细节
        Vector2 size = staffListScrollView.GetComponent<RectTransform>().sizeDelta;
        float unitHeight = staffrListWidget.GetComponent<RectTransform>().rect.height;
        float interval = 7f;
        // The height never shrinks below the view's current size: rows 80 high with a 7 gap need
        // 348 for 4 staff.
        float sizeY = Mathf.Max(size.y, (unitHeight + interval) * clubController.staffList.Count);

        staffListScrollView.GetComponent<RectTransform>().sizeDelta = new Vector2(size.x, sizeY);
        staffListScrollView.transform.localPosition = new Vector3(0, -sizeY / 2, 0);

        foreach (RoleAttribute attribute in clubController.staffList)
        {
            GameObject go = Instantiate(staffrListWidget);

            list_staff_3 widget=go.GetComponent<list_staff_3>();
            // Each row is kept so showSelectStaff can highlight the one matching attribute.
            staff_list.Add(widget);
            widget.initWithData(attribute, this);
            go.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 1);
            go.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 1);

            // Same top-down stacking as the other lists: row i is centred at -h/2 - i*(h+7).
            go.transform.localPosition = new Vector3(0, -unitHeight / 2 - index * (unitHeight + interval), 0);
            go.transform.SetParent(staffListScrollView.transform, false);

            index++;
        }

        // Shows staff count over desk count, for example 3/5.
        staffPeopleText.text = clubController.staffList.Count.ToString() + "/" + clubController.deskList.Count;
        titleText.text = CommonManage.getLanguageByID("UI_words_103");
    }

    //显示招聘列表+个体
    public void showMarketStaffList(List<RoleAttribute> list)
    {
        isInitList = true;
        CommonManage.removeAllChild(staffListScrollView);
        int index = 0;

        //列表细节
        Vector2 size = staffListScrollView.GetComponent<RectTransform>().sizeDelta;
        float unitHeight = staffrListWidget.GetComponent<RectTransform>().rect.height;
        float interval = 7f;
        float sizeY = Mathf.Max(size.y, (unitHeight + interval) * list.Count);

        staffListScrollView.GetComponent<RectTransform>().sizeDelta = new Vector2(size.x, sizeY);
        staffListScrollView.transform.localPosition = new Vector3(0, -sizeY / 2, 0);

        foreach (RoleAttribute attribute in list)
        {
            GameObject go = Instantiate(staffrListWidget);

            list_staff_3 widget = go.GetComponent<list_staff_3>();
            staff_list.Add(widget);
            widget.initWithData(attribute, this);
            go.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 1);
            go.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 1);
            go.transform.localPosition = new Vector3(0, -unitHeight / 2 - index * (unitHeight + interval), 0);
            go.transform.SetParent(staffListScrollView.transform, false);
            index++;
        }

        staffPeopleText.text = list.Count.ToString();
        titleText.text = CommonManage.getLanguageByID("UI_words_111");
    }

    public void showSelectStaff()
    {
        // Exactly the row whose attribute equals the shown one is selected, and every other row is
        // unselected.
        foreach (list_staff_3 widget in staff_list)
        {
            if (widget.attribute == attribute)
            {
                widget.select();
            }
            else
            {
                widget.unSelect();
            }
        }
    }

    public void setCallBack(System.Action<bool> action)
    {
        callBack = action;
    }


    public void setCanBeBuy(bool flag)
    {
        buyButton.gameObject.SetActive(flag);
    }

    public void setCanBeSell(bool flag)
    {
        sellButton.gameObject.SetActive(flag);
    }

    //雇佣按钮
    public void clickBuy()
    {
        // Both branches show tip 10 with the price and lead to submitBuy. The first passes a
        // prebuilt string and false, the second the tip id and the price text; the money check
        // that decides the purchase is in submitBuy.
        if (clubController.Money >= attribute.signingPrice && clubController.staffList.Count <= 1)
        {
            TipsManage.showConfirmTips(TipsManage.getTipsIdString(10, attribute.signingPrice + CommonManage.quantifier), submitBuy, false);
        }
        else
        {
            TipsManage.showConfirmTips(10, submitBuy, attribute.signingPrice + CommonManage.quantifier);
        }
    }

    //开除按钮
    public void clickSell()
    {
        TipsManage.showConfirmTips(11, submitSell, attribute.staffName);
    }

    //开除操作
    public void submitSell(bool confirm)
    {
        // The panel closes even when the dismissal is cancelled or refused.
        if (confirm)
        {
            finalDismissRole(attribute);
        }
        DestroyUI();
    }

    //雇佣操作
    public void submitBuy(bool confirm)
    {
        if (confirm)
        {
            // Money is checked again at confirm time; if there is not enough, the panel stays
            // open.
            if (clubController.Money < attribute.signingPrice)
            {
                TipsManage.showDisappearTips(2);
                return;
            }

            // If recruitRole refuses, tip 22 is shown with showChangeStaff as its callback, and
            // the panel stays open for the swap flow.
            if (clubController.recruitRole(attribute)){
                finalRecruitRole(attribute);
            }
            else
            {
                TipsManage.showConfirmTips(22, showChangeStaff);
                return;
            }
        }
        DestroyUI();
    }


    //inputfield是否可编辑
    public void setCanChangeName(bool flag)
    {
        changeNameButton.gameObject.SetActive(flag);
    }

    //显示输入框
    public void showChangeNameInput()
    {
        changeNameInputObject.SetActive(true);
    }

    public void unShowChangeNameInput()
    {
        changeNameInputObject.SetActive(false);
    }

    public void submitChangeNameInput()
    {
        // The input is trimmed before checking, so leading and trailing spaces are never stored.
        string inputString = playerNameInput.text.Trim();

        //校验敏感字 和 限定 文本数量
        string checkResult = CommonManage.checkStaffName(inputString);
        // Any non-empty result from checkStaffName is shown as the tip, and the input stays open
        // for another try.
        if (checkResult != string.Empty)
        {
            TipsManage.showDisappearTips(checkResult);
            return;
        }

        unShowChangeNameInput();
        // The new name is stored in customStaffName and shown directly in nicknameText; staffName
        // is not assigned here.
        attribute.customStaffName = inputString;
        nicknameText.text = inputString;
    }


    //显示直接开除按钮
    public void clickChangeStaff()
    {
        TipsManage.showConfirmTips(11, submitChangeStaff, attribute.staffName);
    }

    public void submitChangeStaff(bool confirm)
    {
        if (confirm)
        {
            // Passing isForce true uses the forced path of dismissRole. The candidate is hired
            // only if the dismissal succeeds and recruitRole then accepts.
            if (finalDismissRole(attribute,true))
            {
                if (clubController.recruitRole(willRecruitRoleAttribute))
                {
                    finalRecruitRole(willRecruitRoleAttribute);
                }
            }
            
        }
        DestroyUI();
    }

    //进入开除职员的界面
    public void showChangeStaff(bool confirm)
    {
        // The candidate currently shown is saved as the swap target before the list replaces
        // attribute with a dismissible staff member.
        willRecruitRoleAttribute = attribute;
        showFireStaffList();
    }

    //开除职员界面，可以开除的职员列表
    public void showFireStaffList()
    {
        isInitList = true;
        // Rows from earlier lists are dropped, so the highlight only covers these rows.
        staff_list.Clear();

        CommonManage.removeAllChild(staffListScrollView);

        List<RoleAttribute> fireList = RoleManage.getCanBeChangeStaffList(willRecruitRoleAttribute);

        int index = 0;

        //列表细节
        Vector2 size = staffListScrollView.GetComponent<RectTransform>().sizeDelta;
        float unitHeight = staffrListWidget.GetComponent<RectTransform>().rect.height;
        float interval = 7f;
        float sizeY = Mathf.Max(size.y, (unitHeight + interval) * fireList.Count);

        staffListScrollView.GetComponent<RectTransform>().sizeDelta = new Vector2(size.x, sizeY);
        staffListScrollView.transform.localPosition = new Vector3(0, -sizeY / 2, 0);

        foreach (RoleAttribute attribute in fireList)
        {
            GameObject go = Instantiate(staffrListWidget);

            list_staff_3 widget = go.GetComponent<list_staff_3>();
            staff_list.Add(widget);
            widget.initWithData(attribute, this);
            go.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 1);
            go.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 1);

            go.transform.localPosition = new Vector3(0, -unitHeight / 2 - index * (unitHeight + interval), 0);
            go.transform.SetParent(staffListScrollView.transform, false);

            index++;
        }

        titleText.text = CommonManage.getLanguage("解雇职员");
        staffPeopleText.text = fireList.Count.ToString();

        // Shows the first dismissible staff member with swap-mode buttons, so fireList must not be
        // empty.
        initData(fireList[0]);
    }

    #region 払いと解雇のセットデータ
    public void finalRecruitRole(RoleAttribute recruit_attribute)
    {
        // The signing price is charged here, after recruitRole has returned true in every caller.
        clubController.addMoney(-recruit_attribute.signingPrice);

        TipsManage.showNotice(43, recruit_attribute.staffName);
        RoomManage.setRoomScenery();
        // Finds the new role's animation by roleid to centre the camera on it, then blocks clicks
        // for 1.5 s.
        touchController.moveCameraToTargetMid(clubController.getRoleAnimationById(recruit_attribute.roleid, RoleType.staff).transform.position.x, 1f);
        uiController.setCanNotClick(1.5f);
        TipsManage.showEvent(17, recruit_attribute.roleid);

        if (callBack != null)
        {
            callBack(true);
        }
    }

    public bool finalDismissRole(RoleAttribute dis_attribute, bool isForce = false)
    {
        if (clubController.dismissRole(dis_attribute, isForce))
        {
            // Notice, scenery refresh and event 18 run only on a successful dismissal.
            TipsManage.showNotice(44, dis_attribute.staffName);
            RoomManage.setRoomScenery();
            TipsManage.showEvent(18, dis_attribute.roleid);

            if (callBack != null)
            {
                callBack(true);
            }
            return true;
        }
        else
        {
            // On refusal, a busy staff member's tip names their current work, and a free one gets
            // tip 21 with the staff type name.
            if (dis_attribute.work_type != workType.Free)
            {
                TipsManage.showDisappearTips(39, CommonManage.getWorkTypeString(dis_attribute.work_type));
            }
            else
            {
                StaffTypeConfig config = CommonManage.getStaffTypeConfig(dis_attribute.staffType);
                TipsManage.showDisappearTips(21, CommonManage.getLanguageByID(config.typeNameId));
            }


            return false;
        }
    }
    #endregion



    //技能方面
	private void showStaffSkillInfo(){
        StaffSkillInfo info = attribute.getStaffSkillInfo();

        // Icons beyond the skill count are hidden: with 2 skills and 4 icons, icons 0 and 1 are
        // filled and 2 and 3 are hidden.
        for (int i = 0; i < staffSkillIconList.Length; i++)
        {
            //如果有有限次数的技能技能
            if (info.allStaffSkillList.Count > i)
            {
                staffSkillIconList[i].gameObject.SetActive(true);

                int skillId = info.allStaffSkillList[i];
                staffSkillIconList[i].initData(skillId, attribute);
                staffSkillIconList[i].setTipsObject(staffSkillTipsObject);
                staffSkillIconList[i].setShowUseStaffSkillCountText(staffSkillUseCountText);
            }
            else
            {
                staffSkillIconList[i].gameObject.SetActive(false);
            }
        }

        // Shows used skills against a fixed 3, for example "1/3".
        staffSkillUseCountText.text = info.useStaffSkillList.Count + "/3";


	}

    public void DestroyUI(bool openTeaminfo = false)
    {
        // Inside this class, parameterless DestroyUI() calls bind to this method with false,
        // because C# prefers an applicable method declared in the derived class. The submit
        // handlers therefore close without reopening team information, and only an explicit true
        // reopens it, and then only when the panel was not opened for a single role.
        if (openTeaminfo && isCloseOpenTeamInfo)
            uiController.showNode(UI_NODE.UI_TeamInformation);
        base.DestroyUI();
    }
}
