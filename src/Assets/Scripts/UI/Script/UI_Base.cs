/*
 * Base behaviour for the game's UI panels. Awake looks up the controllers on the object named
 * "Controller", and Start applies screen adaptation, resets the scale, registers pausing panels
 * and plays an opening sound. Panels whose runtime type name is in the pause list are pushed onto
 * uiController.ui_list, freeze Time.timeScale, fade in with a pop animation and can sit over blur
 * and gray masks. DestroyUI pops the list, plays the closing animation and destroys the wrapper
 * after DestroyUIDelayTime, and normal time returns once the list is empty. It also drives the
 * beginner-guide finger over a button and reopens earlier panels after closing.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// UI的基本属性
/// </summary>
public class UI_Base : MonoBehaviour
{
    /// <summary>
    /// Filled in Awake, so every other method here needs Awake to have run first.
    /// </summary>
    public ClubController clubController;
    public UIController uiController;
    public TouchController touchController;
    //适配
    public Transform AdapterTop;     //适配顶部
    public Transform AdapterLeft;    //左边
    public Transform AdapterRight;   //右边
    public Transform AdapterBottom;  //底部
    /// <summary>
    /// Stored by setCloseAction; protected so that subclasses can read it.
    /// </summary>
    protected Action closeAction;
    //ui加动画
    private Animator animator;
    /// <summary>
    /// Added on demand by showInAnimation. Alpha 0 hides the panel until the pop animation starts,
    /// and blocksRaycasts is turned off while the panel closes.
    /// </summary>
    protected CanvasGroup cg;
    /// <summary>
    /// Created by showGrayFloor and destroyed in DestroyUI's delayed callback, together with
    /// grayFloor.
    /// </summary>
    private GameObject blurFloor;
    private GameObject grayFloor;
    //打开ui声音
    public AudioClip audioShowSound;
    //已销毁
    protected bool isDestory;
    //ui关闭延迟时间【需要动态播放动画时，调整此值】
    protected float DestroyUIDelayTime = 0.15f;
    /// <summary>
    /// Each lookup finds "Controller" by name. If that object is missing, Find returns null and
    /// GetComponent throws.
    /// </summary>
    public virtual void Awake() {
        clubController = GameObject.Find("Controller").GetComponent<ClubController>();
        uiController = GameObject.Find("Controller").GetComponent<UIController>();
        touchController = GameObject.Find("Controller").GetComponent<TouchController>();
    }
    public virtual void Start() {
        doAdaptation();
        // A type named cup_route keeps the scale it was given. All other panels are forced to
        // scale 1.
        if (GetType().Name != "cup_route") {
            this.transform.localScale = Vector3.one;
        }
        // Runs after adaptation and the scale reset, so the pop animation starts from the final
        // layout.
        checkIsPauseGame();
        //ui声音
        if (audioShowSound != null) {
            audioPlaySound(audioShowSound);
        }
    }
    /// <summary>
    /// ui适配
    /// </summary>
    public void doAdaptation() {
        // Taller screens (isScreenLonger false) push the top anchor up and the bottom one down by
        // the height offset. Longer screens push left and right outward by the width offset. For
        // example, top y=500 with offset 40 becomes 540. Each call adds the offset again.
        if (AdapterTop != null && !CommonManage.isScreenLonger()) {
            AdapterTop.localPosition = new Vector3(AdapterTop.localPosition.x, AdapterTop.localPosition.y + CommonManage.getScreenHeightOffset(), AdapterTop.localPosition.z);
        }
        if (AdapterLeft != null && CommonManage.isScreenLonger()) {
            AdapterLeft.localPosition = new Vector3(AdapterLeft.localPosition.x - CommonManage.getScreenWidthOffset(), AdapterLeft.localPosition.y, AdapterLeft.localPosition.z);
        }
        if (AdapterRight != null && CommonManage.isScreenLonger()) {
            AdapterRight.localPosition = new Vector3(AdapterRight.localPosition.x + CommonManage.getScreenWidthOffset(), AdapterRight.localPosition.y, AdapterRight.localPosition.z);
        }
        if (AdapterBottom != null && !CommonManage.isScreenLonger()) {
            AdapterBottom.localPosition = new Vector3(AdapterBottom.localPosition.x, AdapterBottom.localPosition.y - CommonManage.getScreenHeightOffset(), AdapterBottom.localPosition.z);
        }
    }
    /// <summary>
    /// 弹窗显示动画[内部调用]
    /// </summary>
    public void showGrayFloor(float z = 0) {
        // Both masks become the parent's first siblings so they draw behind the panel. Gray is
        // inserted last, so it ends at index 0 with blur at index 1. The z argument sets their
        // depth.
        blurFloor = Instantiate(uiController.BlurMask);
        blurFloor.transform.SetParent(this.transform.parent, false);
        blurFloor.transform.localPosition = new Vector3(0, 0, z);
        blurFloor.transform.SetAsFirstSibling();
        grayFloor = Instantiate(uiController.Mask);
        grayFloor.transform.SetParent(this.transform.parent, false);
        grayFloor.transform.localPosition = new Vector3(0, 0, z);
        grayFloor.transform.SetAsFirstSibling();

        // LogoAnimation's masks are moved onto the root canvas instead of staying beside the
        // panel.
        if (GetType().Name == "LogoAnimation") {
            blurFloor.transform.SetParent(uiController.canvas, false);
            grayFloor.transform.SetParent(uiController.canvas, false);
        }
    }
    /// <summary>
    /// 灰色floor[内部调用]
    /// </summary>
    public GameObject getGrayFloor() {
        return grayFloor;
    }
    /// <summary>
    /// 弹窗显示动画[内部调用]
    /// </summary>
    public void showInAnimation(int order) {
        if (cg == null) {
            cg = gameObject.AddComponent<CanvasGroup>();
        }
        cg.alpha = 0;
        //延迟显示，解决显示卡顿问题。
        StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(delegate () {
            delayShowInAnimation(order);
        }, 0.04f));

    }
    public void delayShowInAnimation(int order) {
        // An Animator is added only when the object has none. If one already exists, the field
        // stays null and the else branch just shows the panel.
        if (animator == null && GetComponent<Animator>() == null) {
            animator = gameObject.AddComponent<Animator>();
            animator.updateMode = AnimatorUpdateMode.UnscaledTime;
            animator.runtimeAnimatorController = uiController.popController;
        }
        if (animator != null) {
            // Both branches play PopUp6 from its start, so order does not change which state
            // plays.
            if (order == 0) {
                animator.Play("PopUp6", 0, 0f);
            }
            else {
                animator.Play("PopUp6", 0, 0f);
            }
        }
        else {
            cg.alpha = 1;
        }
    }
    /// <summary>
    /// 弹窗关闭动画[内部调用]
    /// </summary>
    public void showOutAnimation(int order) {
        // Panels without an animator from delayShowInAnimation play no closing clip and simply
        // vanish when destroyed.
        if (animator == null) {
            return;
        }
        if (order == 0) {
            animator.Play("PopDown6");
        }
        else {
            animator.Play("PopDown6");
        }
    }

    /// <summary>
    /// 关闭【公共】
    /// </summary>
    public void onClose(GameObject go, PointerEventData eventData) {
        // Has the signature of an EventTriggerListener click handler, so it can be assigned to a
        // close button.
        DestroyUI();

    }
    public void DestroyUI() {
        // Guards against a second close, which would remove another entry from ui_list.
        if (isDestory) { return; }
        isDestory = true;
        if (isNeedPause()) {
            // Removes the last entry, which assumes this panel is topmost. After removal the count
            // equals the order it opened with: the third panel opened with 2 and closes with 2.
            uiController.ui_list.RemoveAt(uiController.ui_list.Count - 1);
            if (GetType().Name != "LogoAnimation") {
                showOutAnimation(uiController.ui_list.Count);
            }
            //背景按钮失效
            if (cg != null) {
                cg.blocksRaycasts = false;
            }
            // The wait uses unscaled time so PopDown6 can finish even while timeScale is 0.
            StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(delegate () {
                if (blurFloor != null) {
                    Destroy(blurFloor);
                    Destroy(grayFloor);
                }
                // The parent is destroyed rather than this object, so pausing panels are expected
                // to live inside a wrapper that also holds the masks.
                Destroy(gameObject.transform.parent.gameObject);
            }, DestroyUIDelayTime));
        }
        else {
            // Panels that don't pause are removed immediately, with no animation or masks.
            Destroy(gameObject);
        }

        // Runs at once, before the delayed destroy, so time can resume while the closing animation
        // still plays.
        checkIsResumeGame();
    }
    /// <summary>
    /// 当存在此界面时，游戏暂停
    /// </summary>
    public bool isNeedPause() {
        // Compares the runtime class name with UI_NODE names, so a subclass pauses only if its
        // class name matches an entry exactly, or is "panel_league_rank".
        string uiname = GetType().Name;
        if ((uiname == UI_NODE.UI_Role.ToString())
        || (uiname == UI_NODE.UI_Staff.ToString())
        || (uiname == UI_NODE.UI_Day.ToString())
        || (uiname == UI_NODE.UI_BusinessActivities.ToString())
        || (uiname == UI_NODE.UI_Sponsor.ToString())
        || (uiname == UI_NODE.UI_SpecialTraining.ToString())
        || (uiname == UI_NODE.UI_LifeGuidance.ToString())
        || (uiname == UI_NODE.UI_TeamContact.ToString())
        || (uiname == UI_NODE.UI_TacticalResearch.ToString())
        || (uiname == UI_NODE.UI_AIMS.ToString())
        || (uiname == UI_NODE.UI_ExpressDelivery.ToString())
        || (uiname == UI_NODE.UI_SetUp.ToString())
        || (uiname == UI_NODE.UI_TeamInformation.ToString())
        || (uiname == UI_NODE.UI_BaseConstruction.ToString())
        || (uiname == UI_NODE.UI_Tutorial.ToString())
        || (uiname == UI_NODE.UI_Warehouse.ToString())
        || (uiname == UI_NODE.UI_PersonnelManagement.ToString())
        || (uiname == UI_NODE.UI_Shop.ToString())
        || (uiname == UI_NODE.UI_Sell.ToString())
        || (uiname == UI_NODE.UI_EveningPlan.ToString())
        || (uiname == UI_NODE.UI_NightSettlement.ToString())
        || (uiname == UI_NODE.UI_Equipment.ToString())
        || (uiname == UI_NODE.UI_CompetitionManagement.ToString())
        || (uiname == UI_NODE.UI_Game.ToString())
        || (uiname == UI_NODE.UI_Expenditure.ToString())
        || (uiname == UI_NODE.UI_Test.ToString())
        || (uiname == UI_NODE.UI_BattleStatistics.ToString())
        || (uiname == UI_NODE.UI_Event.ToString())
        || (uiname == UI_NODE.UI_Service.ToString())
        || (uiname == UI_NODE.UI_UseItem.ToString())
        || (uiname == UI_NODE.LogoAnimation.ToString())
        || (uiname == UI_NODE.UI_Habits.ToString())
        || (uiname == UI_NODE.UI_FansGift.ToString())
        || (uiname == UI_NODE.UI_ShopEquipment.ToString())
        || (uiname == UI_NODE.UI_GuideDialogue.ToString())
        || (uiname == UI_NODE.UI_RoleCard.ToString())
        || (uiname == UI_NODE.UI_StaffCard.ToString())
        || (uiname == UI_NODE.UI_RandomEvent.ToString())
        || (uiname == UI_NODE.UI_Report.ToString())
        || (uiname == UI_NODE.UI_WebCast.ToString())
        || (uiname == UI_NODE.UI_LeagueMatchApply.ToString())
        || (uiname == UI_NODE.UI_LeaderBoard.ToString())
        || (uiname == UI_NODE.UI_TeamInfo.ToString())
        || (uiname == UI_NODE.UI_AttributeHelp.ToString())
        || (uiname == UI_NODE.UI_ManagerSkill.ToString())
        || (uiname == UI_NODE.UI_CompetitionMap.ToString())
        || (uiname == UI_NODE.UI_Hero.ToString())
        || (uiname == UI_NODE.UI_SetUpPC.ToString())
        || (uiname == UI_NODE.UI_Announcement.ToString())
        || (uiname == UI_NODE.UI_YuShou.ToString())
        || (uiname == UI_NODE.UI_UpgradeTalent.ToString())
        || (uiname == UI_NODE.UI_HeroPool.ToString())
        || (uiname == UI_NODE.UI_HeroPoolUpgrade.ToString())
        || (uiname == UI_NODE.UI_ShopRandom.ToString())
        || (uiname == UI_NODE.UI_UseItemCount.ToString())
        || (uiname == "panel_league_rank")
        ) {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 判断是否要暂停游戏
    /// </summary>
    public void checkIsPauseGame() {
        if (isNeedPause()) {
            if (GetType().Name != "LogoAnimation") {
                // The count is read before Add, so the first pausing panel animates with order 0.
                showInAnimation(uiController.ui_list.Count);
            }
            uiController.ui_list.Add(GetType().Name);
            // Freezing scaled time is why the delays and animator here use unscaled time.
            Time.timeScale = 0;
        }
    }
    /// <summary>
    /// 判断是否要回复游戏时间
    /// </summary>
    public void checkIsResumeGame() {
        // Resumes only when no pausing panel is left. It restores ClubController.timeScale rather
        // than 1 and refreshes the score shown at the top.
        if (uiController.ui_list.Count == 0) {
            //回到主界面，自动更新实力评价【打开的弹出框过多，最好不要在弹出框中更新实力评价】
            uiController.uitop.backToClubUpdateScore();
            Time.timeScale = ClubController.timeScale;
        }
    }
    /// <summary>
    /// 播放提示音
    /// </summary>
    public void audioPlaySound(AudioClip clip) {
        // The sound id is looked up by the clip's name, so the name must match a key registered in
        // audioIdDic.
        int soundId = AudioCenter.instance.audioIdDic[clip.name + ""];
        AudioCenter.playSound(soundId, AudioCenter.audioSoundVolume);
    }
    public void audioPlaySound(AudioSoundType type) {
        // Same lookup as above, keyed by the enum member's name.
        int soundId = AudioCenter.instance.audioIdDic[type.ToString()];
        AudioCenter.playSound(soundId, AudioCenter.audioSoundVolume);
    }
    //*************************************************
    //新手引导相关
    //*************************************************
    //界面按钮上出现引导
    public void showGuideFinger(GameObject button, float delayTime = 0.5f, bool isShowFinger = true) {
        // Unity's GraphicRaycaster requires a Canvas, so adding it also gives the button the
        // Canvas used below and lets it take clicks above the mask.
        if (button.GetComponent<GraphicRaycaster>() == null) {
            button.AddComponent<GraphicRaycaster>();
        }
        // The mask and finger are created once and cached on uiController, so all panels share
        // them.
        if (uiController.guideMaskObject == null) {
            uiController.guideMaskObject = Instantiate(Resources.Load<GameObject>("Prefabs/UI/widget/maskGuide"));
            uiController.guideMaskObject.transform.SetParent(uiController.canvas, false);
            uiController.fingerObject = uiController.guideMaskObject.transform.Find("finger").gameObject;
        }
        //先全部隐藏
        uiController.fingerObject.SetActive(false);
        uiController.guideMaskObject.SetActive(true);
        uiController.guideMaskObject.transform.SetAsLastSibling();


        StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(delegate () {

            // A sorting order of 2 on the button's own Canvas lifts it above the mask so it stays
            // visible and clickable.
            button.GetComponent<Canvas>().overrideSorting = true;
            button.GetComponent<Canvas>().sortingOrder = 2;
            uiController.fingerObject.transform.position = button.transform.position; ;
            uiController.fingerObject.SetActive(true);
            uiController.fingerObject.transform.Find("Image (1)").gameObject.SetActive(isShowFinger);
            uiController.fingerObject.GetComponent<Animator>().Play("finger", 0, 0f);
            uiController.guideLastButtonObject = button;
        }, delayTime));
        // Replaces any existing onClick on this listener, so the button now only advances the
        // guide.
        EventTriggerListener.Get(button.gameObject).onClick = clickNextGuide;
        //特殊处理，解决遮罩层在ui主框架下面问题
        if (button == uiController.uimenu.button1 || button == uiController.uimenu.button2) {
            uiController.uimenu.shrinkUp();
        }
    }
    //点击手指后，移除手指
    public void clickNextGuide(GameObject go, PointerEventData eventData) {
        // Lowers the guided button back under normal sorting and clears its handler. The mask
        // hides only when GuideManage reports the guide finished.
        uiController.guideLastButtonObject.GetComponent<Canvas>().overrideSorting = false;
        EventTriggerListener.Get(uiController.guideLastButtonObject).onClick = null;
        

        bool isFinish= GuideManage.gotoNextGuide();
        if (isFinish)
        {
            uiController.guideMaskObject.SetActive(false);
        }
    }
    /// <summary>
    /// 附加属性介绍
    /// </summary>
    public void showAttributeHelp() {
        uiController.showNode(UI_NODE.UI_AttributeHelp);
    }
    /// <summary>
    /// 英雄数据
    /// </summary>
    public void showHeroData() {
        uiController.showNode(UI_NODE.UI_Hero);
    }
    /// <summary>
    /// 箭头显示
    /// </summary>
    public void updateArrowWithNew(Transform transform) {
        // The parameter hides Component.transform. The child named "Arrow" is shown exactly when
        // RedPointManage reports a visible red point on this transform.
        Transform arrow = transform.Find("Arrow");
        if (arrow == null) {
            return;
        }
        if (RedPointManage.isVisileRedPoint(transform)) {
            arrow.gameObject.SetActive(true);
        }
        else {
            arrow.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 设置关闭ui后，回到历史ui
    /// </summary>
    public void setCloseAction(Action action) {
        closeAction = action;
    }
    /// <summary>
    /// 根据ui来源【从Staff界面的工作安排进来，返回时仍需返回Staff界面】
    /// </summary>
    public void onCloseUiDayWork() {
        // The return target depends on the static uiDayWorkFrom. Values other than Day and Staff
        // open nothing.
        if (UIController.uiDayWorkFrom == UiDayWorkFrom.Day) {
            uiController.showNode(UI_NODE.UI_Day);
        }
        else if (UIController.uiDayWorkFrom == UiDayWorkFrom.Staff) {
            // The Staff panel is refilled in this order: the list, then data for staff about to
            // work, then the single-role view.
            GameObject ui = uiController.showNode(UI_NODE.UI_Staff);
            ui.GetComponent<UI_Staff>().showStaffList();
            ui.GetComponent<UI_Staff>().initData(clubController.getWillWorkStaff());
            ui.GetComponent<UI_Staff>().showSingleRole();
        }
    }
}
