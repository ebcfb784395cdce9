/*
 * Runs the main room view. It sets up the current club room's layered background, rain sounds and
 * day or night visuals. It lets the player drag the camera sideways, with inertia, between
 * leftPosX and rightPosX, and turns taps into actions on a construction site or a role. recoverBG
 * is the shared step: it clamps the camera's x and shifts each background layer by the same
 * fraction of its own maxMoveX, which gives parallax; dragging, inertia and the camera moves all
 * call it. Day transitions chain delayed coroutines that end in moveToEarth. canClick blocks all
 * input until those transitions turn it back on.
 */
using DG.Tweening;
using Spine.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TouchController : MonoBehaviour
{
    /// <summary>
    /// Set in Start, so the last instance to start is the one reached through this field.
    /// </summary>
    public static TouchController singleton;

    public UIController uiController;
    public ClubController clubController;
    /// <summary>
    /// While false, Update returns at once, so neither dragging nor tapping works; transitions
    /// clear it and moveToEarth or setCanDrag set it again.
    /// </summary>
    private bool canClick = true;
    private Vector3 _prevPosition;
    private Vector3 startMousePosition;
    private Vector3 inertia;
    private Vector3 currentSpeed;
    /// <summary>
    /// updateHouseLevel clears bgListDay, refills it and points bgList at the same list object.
    /// </summary>
    private List<BgClass> bgList = new List<BgClass>();
    private List<BgClass> bgListDay = new List<BgClass>();
    private GameObject followObject;
    private List<GameObject> cloudObjectList = new List<GameObject>();



    // Use this for initialization
    private void Start()
    {
        singleton = this;
        // randomWeather runs before initHoseInfo fills rainAudioList, so its sound toggle touches
        // an empty list here; initHoseInfo then applies isRain to the four sources.
        randomWeather();
        initHoseInfo();
        setCameraToMid();
    }

    public void initHoseInfo(bool isShowAnimation = false)
    {
        // The room object must have the child objects looked up below, because every Find result
        // is used without a check.
        followObject = ClubController.mainClubRoom;
        rainAudioList.Clear();
        rainAudioList.Add(followObject.transform.Find("rainTopLeft").GetComponent<AudioSource>());
        rainAudioList.Add(followObject.transform.Find("rainTopRight").GetComponent<AudioSource>());
        rainAudioList.Add(followObject.transform.Find("rainLeft").GetComponent<AudioSource>());
        rainAudioList.Add(followObject.transform.Find("rainRight").GetComponent<AudioSource>());
        // Both branches set volume from the music switch; only whether the rain sources are
        // enabled depends on isRain.
        if (isRain)
        {
            setRainSoundEnable(true);
            setRainSoundValue(ArchiveController.globalData.musicSwitch);
        }
        else
        {
            setRainSoundEnable(false);
            setRainSoundValue(ArchiveController.globalData.musicSwitch);
        }
        BGTransform = followObject.transform.Find("BGNew");
        BGAnimator = BGTransform.GetComponent<Animator>();
        CameraPosAnimator = Camera.main.transform.parent.GetComponent<Animator>();
        BGAnimator.Play(dayPassAnimatorName);
        house = followObject.GetComponent<House>();
        balconyDarkObject = followObject.transform.Find("Balcony_dark").gameObject;

        cloudObjectList.Clear();
        cloudObjectList.Add(BGTransform.Find("bg7/followCamera/Cloud/cloud1").gameObject);
        cloudObjectList.Add(BGTransform.Find("bg7/followCamera/Cloud/cloud2").gameObject);
        cloudObjectList.Add(BGTransform.Find("bg7/followCamera/Cloud/cloud3").gameObject);


        starsObject = BGTransform.Find("bg1/Panel1_0/Stars").gameObject;
        meteorObject = BGTransform.Find("bg1/Panel1_0/meteor").gameObject;
        planeObject = BGTransform.Find("bg1/Panel1_0/plane").gameObject;
        starsObject.SetActive(false);
        meteorObject.SetActive(false);

        // Needs BGTransform, which is assigned above, because updateHouseLevel looks up the
        // background layers under it.
        updateHouseLevel(clubController.houseLevel, isShowAnimation);


        // Runs after updateHouseLevel, because that call resets leftPosX and rightPosX, which
        // adjustCameraWidth then narrows.
        if (CommonManage.isScreenLonger())
        {
            adjustCameraWidth();
        }

        // Loading at hour 18 or later switches the visuals to night straight away.
        if (clubController.time >= 18)
        {
            changeBG(2);
        }
    }

    

    /// <summary>
    /// Sets the right camera limit, camera height and total background length for a house level.
    /// Example for level 2: rightPosX 13.1 gives bgLength 13.1 - 6.69 + 13.36 = 19.77. Any level
    /// other than 1 to 3 keeps the previous rightPosX, bgLength and cameraPosY.
    /// </summary>
    public void updateHouseLevel(int level, bool isShowAnimation = false)
    {
        leftPosX = 6.69f;
        bgListDay.Clear();
        Dictionary<string, float> d = new Dictionary<string, float>();
        switch (level)
        {
            case 1:
                rightPosX = 11f;
                bgLength = rightPosX - leftPosX + 13.36f;
                cameraPosY = -6.56f;
                break;
            case 2:
                rightPosX = 13.1f;
                bgLength = rightPosX - leftPosX + 13.36f;
                cameraPosY = -5.9f;
                break;
            case 3:
                rightPosX = 20f;
                bgLength = rightPosX - leftPosX + 13.36f;
                cameraPosY = -5.78f;
                break;
        }
        d.Add("bg1", 13.34f);
        d.Add("bg2", 13.34f);
        d.Add("bg3", 13.34f);
        d.Add("bg4",14f);
        d.Add("bg5", 15);
        // Some layer widths scale with bgLength, so their travel grows on bigger houses: at level
        // 2, bg6 is 17.3976 wide.
        d.Add("bg6", 0.88f * bgLength);
        d.Add("bg7", 13.34f);
        d.Add("bg8", 0.93f * bgLength);
        d.Add("bg9", 0.90f * bgLength);
        d.Add("bg10", 0.70f * bgLength);
        d.Add("bg11", 13.34f);
        float time = 0;
        if(isShowAnimation)
        {
            time = 2;
        }
        // The duration is 0 when no animation is asked for, so the camera height changes at once.
        Camera.main.transform.DOMoveY(cameraPosY, time);
        foreach (KeyValuePair<string, float> item in d)
        {
            GameObject g = BGTransform.Find(item.Key).gameObject;
            BgClass bg = new BgClass();
            bg.bgObj = g;
            bg.initPos = g.transform.localPosition;
            bg.bgWidth = item.Value;
            // A layer travels bgLength minus its width across the whole camera range. At level 2,
            // bg1 moves 19.77 - 13.34 = 6.43 and bg6 moves 2.3724, so narrower layers move
            // further.
            bg.maxMoveX = bgLength - bg.bgWidth;
            bgListDay.Add(bg);
        }
        bgList = bgListDay;

    }


    private void adjustCameraWidth()
    {
        // The screen width is measured against 1334 by 750. Aspect 2.0 gives v = (1500 - 1334) /
        // 200 = 0.83, so at level 3 the limits become 7.52 and 19.17, and every maxMoveX is scaled
        // by 11.65 / 13.31. An aspect of 1334/750 gives v = 0.
        float v = (Camera.main.aspect * 750f - 1334f) / 200f;
        float oldLength = rightPosX - leftPosX;
        leftPosX += v;
        rightPosX -= v;
        float newLength = rightPosX - leftPosX;
        foreach (BgClass bg in bgList)
        {
            bg.maxMoveX = bg.maxMoveX * (newLength / oldLength);
        }
    }

    /// <summary>
    /// 进入游戏时调用
    /// </summary>
    private void initFirst()
    {
        // Hides the top and menu bars by moving them off at once and lifts the camera 5.5 units.
        // It then shows the day-pass screen and calls cameraMoveDown after 4 seconds.
        canClick = false;
        uiController.uitop.transform.DOBlendableMoveBy(new Vector3(0, 2, 0), 0);
        uiController.uimenu.transform.DOBlendableMoveBy(new Vector3(0, -2, 0), 0);
        uiController.uimenu.shrinkUp();
        Camera.main.transform.DOBlendableLocalMoveBy(new Vector3(0, 5.5f, 0), 0).SetUpdate(true).SetEase(Ease.OutQuad);
        GameObject dayObject = uiController.showNode(UI_NODE.UI_DayPass);
        dayObject.GetComponent<UI_DayPass>().setDaySeason(clubController.Day, clubController.Season);
        StartCoroutine(CommonManage.DelayToInvokeDo(() =>
        {
            cameraMoveDown();
        }, 4f));
    }

    // Update is called once per frame
    private void Update()
    {
        if (!canClick)
        {
            return;
        }
        bool isOverUI = EventSystem.current.IsPointerOverGameObject();
        if (Input.touchCount > 0)
        {
            // On touch devices the UI check goes through ClickIsOverUI instead of the EventSystem
            // mouse check.
            isOverUI = ClickIsOverUI.IsPointerOverGameObject();
        }
        // A drag that is already moving goes on even when the pointer crosses UI; otherwise
        // pointers over UI are ignored.
        if (isOverUI && !inMoveing)
        {
            return;
        }
        HandleMouseInput();

        if (Input.GetMouseButtonUp(0))
        {
            Vector3 touchPos = Input.mousePosition;
            RoleAnimation target = null;
            RoleAnimation staffTarget = null;
            construction cons = null;
            // A construction counts as tapped within 100 px across and 30 px up or down of its
            // screen position, and only while it is unfinished and active.
            if (RoomManage.currentConstruction != null && !RoomManage.currentConstruction.isCompleted() && RoomManage.currentConstruction.gameObject.activeSelf)
            {
                Vector3 screenPos = Camera.main.WorldToScreenPoint(RoomManage.currentConstruction.transform.position);
                var deltaY = Mathf.Abs(touchPos.y - screenPos.y);
                var deltaX = Mathf.Abs(touchPos.x - screenPos.x);
                if (deltaX < 100 && deltaY < 30)
                {
                    cons = RoomManage.currentConstruction;
                }
            }

            // A construction hit takes priority over any role.
            if (cons)
            {
                cons.onClick();
            }
            else if (ClubController.mainClubRoom && ClubController.mainClubRoom.activeSelf)
            {
                foreach (RoleAnimation role in clubController.roleList)
                {

                    // Each role has two hit boxes: one centred 110 px above its position (35 px
                    // half-size each way) and one 50 px above it (25 by 35). When boxes overlap,
                    // the later role in roleList wins.
                    Vector3 playerPos = Camera.main.WorldToScreenPoint(role.transform.position) + new Vector3(0f, 110f, 0f);

                    var deltaY = Mathf.Abs(touchPos.y - playerPos.y);
                    var deltaX = Mathf.Abs(touchPos.x - playerPos.x);
                    if (deltaX < 35 && deltaY < 35)
                    {
                        staffTarget = role;
                    }
                    playerPos = Camera.main.WorldToScreenPoint(role.transform.position) + new Vector3(0f, 50f, 0f);

                    deltaY = Mathf.Abs(touchPos.y - playerPos.y);
                    deltaX = Mathf.Abs(touchPos.x - playerPos.x);
                    if (deltaX < 25 && deltaY < 35)
                    {
                        target = role;
                    }

                }
            }
            // The upper box only wakes a lazing player. The lower box wakes a lazing player, opens
            // the role panel for other players, and opens the staff panel for non-players.
            // stopSlide ends any camera inertia so the view holds still.
            if (staffTarget && staffTarget.roleInfo.attribute.type == RoleType.player && staffTarget.isLazying)
            {
                stopSlide();
                AudioCenter.playSound("tap3");
                staffTarget.endDesert();
            }
            else if (target)
            {
                stopSlide();
                if (target.roleInfo.attribute.type == RoleType.player && target.isLazying)
                {
                    AudioCenter.playSound("tap3");
                    target.endDesert();
                }
                else if (target.roleInfo.attribute.type == RoleType.player)
                {
                    GameObject g = uiController.showNode(UI_NODE.UI_Role);
                    g.GetComponent<UI_Role>().showPlayerList();
                    g.GetComponent<UI_Role>().initData(target);
                    g.GetComponent<UI_Role>().showSingleRole();
                }
                else
                {
                    GameObject g = uiController.showNode(UI_NODE.UI_Staff);
                    g.GetComponent<UI_Staff>().showStaffList();
                    g.GetComponent<UI_Staff>().initData(target);
                    g.GetComponent<UI_Staff>().showSingleRole();
                }
            }

        }
    }

    public void setBgAnimatorSpeed(float speed)
    {
        BGAnimator.speed = speed;
    }
    /// <summary>
    /// 天亮动画
    /// </summary>
    public void cameraSkyToEarth()
    {
        // Rolls the weather first so the sunrise animation name matches it. Both animators then
        // start halfway through (normalized time 0.5), changeToWhite advances the day, and
        // moveToEarth after 4 seconds turns input back on.
        canClick = false;
        randomWeather();
        CameraPosAnimator.Play("CameraPos", 0, 0.5f);
        BGAnimator.Play(sunRiseAnimatorName, 0, 0.5f);
        setBgAnimatorSpeed(1);
        changeToWhite();

        showSaveArchiveIng();
        StartCoroutine(CommonManage.DelayToInvokeDo(() =>
        {
            uiController.showNode(UI_NODE.UI_DayPass);
        }, 1f));
        StartCoroutine(CommonManage.DelayToInvokeDo(() =>
        {
            moveToEarth();
        }, 4.0f));
    }

    /// <summary>
    /// 结算上升动画
    /// </summary>
    public void cameraMoveUp()
    {
        canClick = false;
        // Timeline from the call: at 1 s the weather is rolled and the sunrise plays, at 4 s the
        // saving notice appears, at 5 s the day advances, at 6 s the day-pass screen shows, and at
        // 9 s moveToEarth runs.
        float extraTime = 1;
        // 展示档案保存中
        StartCoroutine(CommonManage.DelayToInvokeDo(() =>
        {
            showSaveArchiveIng();
        }, extraTime + 3f));

        StartCoroutine(CommonManage.DelayToInvokeDo(() =>
        {
            changeToWhite();     
        }, extraTime + 4f));

        StartCoroutine(CommonManage.DelayToInvokeDo(() =>
        {
            uiController.showNode(UI_NODE.UI_DayPass);
        }, extraTime + 5f));

        StartCoroutine(CommonManage.DelayToInvokeDo(() =>
        {
            moveToEarth();
        }, extraTime + 8.0f));

        StartCoroutine(CommonManage.DelayToInvokeDo(() =>
         {
             randomWeather();
             CameraPosAnimator.Play("CameraPos");
             BGAnimator.Play(sunRiseAnimatorName);
             setBgAnimatorSpeed(1);
         }, (extraTime)));

        house.lightObject.SetActive(false);
        balconyDarkObject.SetActive(true);
        balconyDarkObject.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.25f);
        // The balcony shade fades in at once, from alpha 0.25 to 0.8 over one second.
        balconyDarkObject.GetComponent<SpriteRenderer>().DOColor(new Color(1f, 1f, 1f, 0.8f), 1f);
    }

    public void showSaveArchiveIng()
    {
        // The prefab is loaded from Resources on each call, and each copy removes itself after 4
        // seconds.
        GameObject saveObject = Instantiate((GameObject)Resources.Load("Prefabs/UI/saveArchiveIng"));
        saveObject.transform.SetParent(uiController.canvas, false);
        StartCoroutine(CommonManage.DelayToInvokeDo(() =>
        {    
            UnityEngine.Object.Destroy(saveObject);
        }, 4f));
    }
    public void cameraMoveDown()
    {
    }
    public void cameraMoveLateral()
    {
        uiController.uitop.transform.DOBlendableMoveBy(new Vector3(0, 2, 0), 0.5f);
        uiController.uimenu.transform.DOBlendableMoveBy(new Vector3(0, -2, 0), 0.5f);
        uiController.uimenu.shrinkUp();
        canClick = false;
        // The camera jumps to the left limit first, so the pan below covers exactly the range from
        // left to right.
        setCameraToLeft();
        StartCoroutine(CommonManage.DelayToInvokeDo(() =>
        {
            // Pans right by the full range over 9.3 seconds. SetUpdate(true) makes the pan ignore
            // Time.timeScale, and recoverBG on every update keeps the parallax in step.
            Camera.main.transform.DOBlendableLocalMoveBy(new Vector3(rightPosX - leftPosX, 0, 0), 9.3f).SetUpdate(true).OnUpdate(recoverBG).SetEase(Ease.InOutSine);
            UI_NightSettlement.showNightWorkEffect();
        }, 0.7f));
    }

    public void cameraBlackTransitionToLeft()
    {
        uiController.showBlackTransion();
        // Unscaled delay, so the switch happens one second later even while the game is paused.
        StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(() =>
        {
            uiController.uitopNight.DestroyUI();
            cameraMoveUp();
        }, 1.0f));
    }

    public void changeToWhite()
    {
        changeBG(1);
        // Switching to day visuals also advances the club by one day.
        clubController.passDay();
    }
    /// <summary>
    /// State names that randomWeather replaces; the sunrise name may carry a house-level suffix.
    /// </summary>
    string dayPassAnimatorName = "DayToNight";
    string sunRiseAnimatorName = "sunrise";

    /// <summary>
    /// 天亮
    /// </summary>
    public void randomWeather()
    {
        // Levels 1 and 2 add a suffix, and level 3 or any other level uses none: level 2 with rain
        // gives "sunriseRain_root2".
        string rootString = string.Empty;
        if(clubController.houseLevel == 1)
        {
            rootString = "_root1";
        }else if(clubController.houseLevel == 2)
        {
            rootString = "_root2";
        }
        float f = UnityEngine.Random.Range(0f, 1f);
        float rainBasePercent = 0.3f;
        // Rain has a 30 percent chance from day 2 on; day 1 is always dry.
        if (f < rainBasePercent && clubController.Day > 1)
        {
            dayPassAnimatorName = "DayToNightRain";
            sunRiseAnimatorName = "sunriseRain" + rootString;
            isRain = true;
            setRainSoundEnable(true);
        }
        else
        {
            dayPassAnimatorName = "DayToNight";
            sunRiseAnimatorName = "sunrise" + rootString;
            isRain = false;
            setRainSoundEnable(false);
        }

    }

    /// <summary>
    /// 进入主页面
    /// </summary>
    public void moveToEarth()
    {
        BGAnimator.Play(dayPassAnimatorName);
        setBgAnimatorSpeed(1);
        // Resets the clock to the day's start time before the top bar refreshes, so the bar shows
        // the new time.
        clubController.setTimeMinueSeconds(ClubController.timeStart, 0, 0);
        uiController.uitop.updateTimeShow();
        uiController.uitop.updateDayWeek();
        uiController.uitop.setVisile(true, 0.5f);
        uiController.uimenu.setVisile(true, 0.5f);
        // Every role is put back to working before input is turned back on.
        foreach (RoleAnimation ra in clubController.roleList)
        {
            ra.autoWorking = true;
            ra.isWorking = true;
        }
        canClick = true;
    }

    public void bgColorChange(Color color)
    {
        // Only the first layer in bgList is recoloured, through its first material.
        bgList[0].bgObj.GetComponent<MeshRenderer>().materials[0].color = color;
    }
    GameObject starsObject;
    GameObject meteorObject;
    GameObject planeObject;

    GameObject balconyDarkObject;


    Transform BGTransform;
    public Animator BGAnimator;
    Animator CameraPosAnimator;

    /// <summary>
    /// Defaults only; updateHouseLevel and adjustCameraWidth overwrite these limits.
    /// </summary>
    float leftPosX = 6.69f;
    float rightPosX = 19.78f;

    float bgLength = 26.45000f;


    float cameraPosY = -5.78f;

    public void setRoomLight()
    {
    }


    /// <param name="type">1=白天2=黑夜</param>
    public void changeBG(int type)
    {
        if (type == 1)
        {
            starsObject.SetActive(false);
            meteorObject.SetActive(false);
            planeObject.SetActive(true);
            foreach (GameObject g in house.lightObjectList)
            {
                // Room lights sit at half alpha by day and full alpha by night, while outside
                // sprites are tinted blue-grey at night.
                g.GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 128);
            }
            foreach (GameObject g in house.outsideObjectList)
            {
                g.GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 255);
            }
            foreach (GameObject g in cloudObjectList)
            {
                g.GetComponent<MeshRenderer>().materials[0].color = new Color32(255, 255, 255, 255);
            }
            house.lightObject.SetActive(true);
            balconyDarkObject.SetActive(false);
            balconyDarkObject.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.25f);
        }
        else
        {
            playChangeToNightAnimation();
            foreach (GameObject g in house.lightObjectList)
            {
                g.GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 255);
            }
            foreach (GameObject g in house.outsideObjectList)
            {
                g.GetComponent<SpriteRenderer>().color = new Color32(123, 132, 167, 255);
            }
            foreach (GameObject g in cloudObjectList)
            {
                g.GetComponent<MeshRenderer>().materials[0].color = new Color32(255, 255, 255, 50);
            }
            starsObject.SetActive(true);
            meteorObject.SetActive(true);
            planeObject.SetActive(false);
            // Night always turns the rain sound off, whatever isRain holds.
            setRainSoundEnable(false);
        }
    }

    bool isRain = false;

    #region 摄像机滑动
    private bool isClickBG;             // 判断鼠标点击背景
    private Vector3 touchPoint;         // 点击相机的点
    private bool inMoveing;             // 判断背景是否有移动

    House house;

    Vector3 _screenPoint;
    Vector3 _curScreenPoint;
    Vector3 _curPosition;
    Vector3 _velocity;
    bool _underInertia;
    float _time;

    /// <summary>
    /// Longest time, in seconds of smoothDeltaTime, that inertia keeps moving the camera after
    /// release.
    /// </summary>
    public float SmoothTime;

    /// <summary>
    /// 区分点击和拖动
    /// </summary>
    private void HandleMouseInput()
    {
        // Only a single touch drives dragging; no touch or several touches leave inertia as the
        // only movement.
        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                touchDown();
            }
            else if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                touchDrag();
            }
            else if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                touchUp();
            }
        }



        // Each frame the camera moves back by the remaining velocity, and that velocity is pulled
        // toward zero by deltaTime × 4: at 60 fps about 93 percent is kept per frame.
        if (_underInertia && _time <= SmoothTime)
        {
            Camera.main.transform.position -= _velocity;
            recoverBG();
            _velocity = Vector3.Lerp(_velocity, Vector3.zero, Time.deltaTime * 4f);
            _time += Time.smoothDeltaTime;
        }
        else
        {
            _underInertia = false;
            _time = 0;
        }
    }

    // 白天拖动背景
    private void touchDrag()
    {
        if (!isClickBG)
        {
            return;
        }

        inMoveing = true;
        // Only the pointer's screen x is converted, so the delta is the world-x distance moved
        // since the last frame. Subtracting it from the camera makes the scene follow the finger.
        Vector3 moveV = (Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, 0, 0)) - touchPoint);
        if (moveV != Vector3.zero)
        {
            _velocity = moveV;
            Camera.main.transform.position -= moveV;
            recoverBG();
        }

        // The reference point is taken again after the camera has moved, so the next delta is
        // measured from the new view.
        touchPoint = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, 0, 0));
        _velocity = moveV;
    }
    private void touchDown()
    {
        _screenPoint.x = Camera.main.WorldToScreenPoint(this.gameObject.transform.position).x;
        touchPoint = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, 0, 0));
        Vector3 newPos = Camera.main.transform.position;

        _underInertia = false;
        inMoveing = false;
        isClickBG = true;
    }
    private void touchUp()
    {
        isClickBG = false;
        // Release hands the last drag delta to the inertia step in HandleMouseInput.
        _underInertia = true;
    }

    private void recoverBG()
    {
        if (Camera.main.transform.position.x < leftPosX)
        {
            Camera.main.transform.position = new Vector3(leftPosX, Camera.main.transform.position.y, Camera.main.transform.position.z);
        }
        else if (Camera.main.transform.position.x > rightPosX)
        {
            Camera.main.transform.position = new Vector3(rightPosX, Camera.main.transform.position.y, Camera.main.transform.position.z);

        }
        // The fraction is 0 at the left limit and 1 at the right. At level 3 with the camera at
        // 13.345 it is 0.5, so a layer with maxMoveX 6.71 sits 3.355 right of its starting
        // position.
        float percent = (Camera.main.transform.position.x - leftPosX) / (rightPosX - leftPosX);
        foreach (BgClass g in bgList)
        {
            g.bgObj.transform.localPosition = new Vector3(g.initPos.x + g.maxMoveX * percent, g.initPos.y, g.initPos.z);
        }
    }

    public void stopSlide()
    {
        _underInertia = false;
    }
    #endregion
    public void playChangeToNightAnimation()
    {

        setBgAnimatorSpeed(1f);
        // Starts the day-pass state near its end, so the scene reaches its night look almost at
        // once.
        BGAnimator.Play(dayPassAnimatorName, 0, 0.952380f);

    }

    public void setBGAnimatorPercent(float percent)
    {
        BGAnimator.Play(dayPassAnimatorName, 0, percent);
    }


    /// <summary>
    /// 因为barnechange，相机回到左边
    /// </summary>
    public void setCameraToLeft(float offset_x = 0)
    {
        // Places the camera at once, with z fixed at -2, and applies clamping and parallax
        // straight away.
        Camera.main.transform.localPosition = new Vector3(leftPosX + offset_x, cameraPosY, -2);
        recoverBG();
    }

    public void setCameraToMid()
    {
        Camera.main.transform.localPosition = new Vector3(getCameraMidX(), cameraPosY, -2);
        recoverBG();
    }

    public void moveCameraToLeft(float offset_x = 0)
    {
        // Tweened moves call recoverBG on each update, so the target is clamped to the limits
        // while moving.
        Camera.main.transform.DOLocalMove(new Vector3(leftPosX + offset_x, cameraPosY, -2), 0.5f).OnUpdate(() =>
        {
            recoverBG();
        });
    }

    public void moveCameraToTargetMid(float mid_x, float move_time = 0.5f)
    {
        Camera.main.transform.DOMove(new Vector3(mid_x, cameraPosY, -2), move_time).OnUpdate(() =>
        {
            recoverBG();
        });
    }

    public void setCanDrag(bool flag)
    {
        // Turns off tapping as well as dragging, because Update checks canClick before both.
        canClick = flag;
    }


    List<AudioSource> rainAudioList = new List<AudioSource>();

    public void setRainSoundEnable(bool flag)
    {
        foreach (AudioSource audio in rainAudioList)
        {
            audio.enabled = flag;
        }
    }
    public void setRainSoundMute(bool flag)
    {
        foreach (AudioSource audio in rainAudioList)
        {
            audio.mute = flag;
        }
    }
    public void setRainSoundValue(float p)
    {
        // Needs the four sources filled by initHoseInfo: the two top sources play at 0.15 of p and
        // the two side sources at 0.5.
        rainAudioList[0].volume = 0.15f * p;
        rainAudioList[1].volume = 0.15f * p;
        rainAudioList[2].volume = 0.5f * p;
        rainAudioList[3].volume = 0.5f * p;
    }

    /// <summary>
    /// Uses the same heights as updateHouseLevel; an unknown level falls back to -6.56.
    /// </summary>
    public float getHouseCameraY(int level)
    {
        float y = -6.56f;
        switch (level)
        {
            case 1: y = -6.56f;
                break;
            case 2: y = -5.9f;
                break;
            case 3: y = -5.78f;
                break;
        }
        return y;
    }

    public float getCameraMidX()
    {
        // At level 3 without width adjustment this gives (6.69 + 20) / 2 = 13.345.
        return (leftPosX + rightPosX) / 2;
    }

    public float getCameraLeftX()
    {
        return leftPosX;
    }
}
