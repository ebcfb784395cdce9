/*
 * Drives one club member's on-screen body. A Spine skeleton handles animation and avatar parts, a
 * NavMeshAgent handles walking, and per-role state is read from and written to roleInfo.attribute.
 * Callers assign a job with gotoWork, which records the job, picks a destination and a pending
 * action. FixedUpdate then walks the agent there and, once arrival is confirmed, arriveDestination
 * plays the job's pose and may start night work. While seated at the Free spot, FixedUpdate also
 * advances work time, hero training, crit rolls, desertion and random events. Crit checks store
 * their outcome in the attribute, where later steps read it to show the burst effect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Spine.Unity;
using UnityEngine.AI;

/// <summary>
/// Must sit on a GameObject that also carries SkeletonAnimation and NavMeshAgent components; Awake
/// fetches both, and the rest of the class uses them without null checks.
/// </summary>
public class RoleAnimation : MonoBehaviour
{
    public int moveSpeed = 5; //移动速度 单位：米/秒 

    /// <summary>
    /// Expression folder used inside face attachment paths; HandleEvent, changeFace and
    /// changeAvatar all build "&lt;gender&gt;/face/&lt;face&gt;/&lt;currentFaceType&gt;/open|close"
    /// from it, so blinking keeps the current expression.
    /// </summary>
    public FaceType currentFaceType;

    SkeletonAnimation skeletonAnimation;

    private Vector3 startPos;
    private Vector3 currentPos;
    private NavMeshAgent navMeshAgent;
    /// <summary>
    /// Handed to the NavMeshAgent on every FixedUpdate tick; Awake overwrites the zero initializer
    /// with the starting position so a fresh role does not path toward the origin.
    /// </summary>
    public Vector3 destination = new Vector3(0f, 0f, 0f);
    /// <summary>
    /// Only the position at the moment of setDestinationTransform is copied into destination, so a
    /// target that moves later is not followed.
    /// </summary>
    public Transform destinationTransform;
    /// <summary>
    /// Pending action chosen by gotoWork; checkAction compares it with currentActionType and does
    /// its reset work only when the two differ.
    /// </summary>
    public ActionType willActionType = ActionType.idle;
    public ActionType currentActionType = ActionType.idle;
    /// <summary>
    /// Walking flag for FixedUpdate: set when the agent still has distance left, cleared on
    /// confirmed arrival, and that clearing is the only path to arriveDestination.
    /// </summary>
    public bool isRunning = true;
    /// <summary>
    /// Tick countdown before arrival may be judged, reset to 5 whenever a move starts. Traced from
    /// 5: ticks one to four see a value above 1 and force the walk animation, tick five leaves it
    /// at 0, and from tick six it is below 0 so arrival can be accepted, giving the agent time to
    /// report a real remainingDistance.
    /// </summary>
    public int delayJudgeArrive = 5;
    public BaseRole roleInfo;
    public float countTime;

    private float modelScale = 0.45f;

    public GameObject workProgressBubble;
    public SpriteRenderer workProgressBar;
    /// <summary>
    /// Seconds until the player's next random seated fidget; the initial 99 is replaced by a 10 to
    /// 20 second roll whenever randomWorkActionTime runs.
    /// </summary>
    private float workActionTime = 99;
    public workType currentWork = workType.Free;
    /// <summary>
    /// When false, sitting down at the Free spot still shows progress and crit effect but leaves
    /// isWorking false, so FixedUpdate does not advance work time.
    /// </summary>
    public bool autoWorking = true; //是否可以自动工作
    /// <summary>
    /// Burst effect instance, created on first use by showBurstEffect and afterwards only toggled
    /// active.
    /// </summary>
    private GameObject critEffect;

    public bool isFirstRecruit; //第一次招募

    public bool isWorking;  //是否在工作中
    public bool isNightWorking; //是否在工作中
    public bool isLazying;  //是否在摸鱼中
    /// <summary>
    /// Accumulates seconds of lazing; FixedUpdate ends the lazing once it reaches lazyMaxTime
    /// hours, converted to seconds through ClubController.eachHourTime.
    /// </summary>
    private float lazyTime;
    private float lazyMaxTime = 1f;  //摸鱼时间，单位：小时
    /// <summary>
    /// Armed by FixedUpdate whenever a Free-work tick starts with workTime at 0; only startDesert
    /// clears it, so one arming allows at most one desertion.
    /// </summary>
    private bool willDesert;    //是否逃跑

    public bool isTriggerRandomEventIng;    //是否在执行随机事件中
    public workType beArrangeNightWork = workType.Free; //被安排的夜间工作
    /// <summary>
    /// Read by doNightWorkAfterWork to skip the random night job; doWorkAfterDispatch clears it
    /// before choosing the next job.
    /// </summary>
    public bool isArrangeNightWork; //是否安排夜间工作

    public SpriteRenderer webcastSpriteRenderer;
    public SpriteRenderer webcastSpriteRenderer2;
    public Animator webcastAnimator;
    public Animator chatAnimator;
    public Transform chatAnimatorRoot;
    public Animator randomEventAnimator;

    public GameObject vitalityTipGO;
    public GameObject spiritTipGO;
    /// <summary>
    /// Both start at -1 so the first updateVitalitySpiritTips call sees a change for any
    /// non-negative value and sets the tips' visibility.
    /// </summary>
    private float checkLastVitality = -1;
    private float checkLastSpirit = -1;

    public GameObject heroTrainProgressGO;
    public GameObject heroTrainProgress;
    public SpriteRenderer heroTrainSpriteRenderer;
    /// <summary>
    /// Property block lets setTrainHeroPercent change _Cutoff on this one renderer without creating
    /// a per-object material copy.
    /// </summary>
    private MaterialPropertyBlock heroTrainMaterial;
    private Renderer heroTrainProgressRenderer;

    public int reduceVitality
    {
        get { return 0; }
    }

    void Awake()
    {
        skeletonAnimation = GetComponent<SkeletonAnimation>();
        // Subscribed once for the component's lifetime; HandleEvent swaps face attachments on the
        // skeleton's "open" and "close" animation events.
        skeletonAnimation.AnimationState.Event += HandleEvent;
        // Both action fields start at none, and gotoWork never assigns none, so the first gotoWork
        // always passes checkAction's inequality test.
        willActionType = ActionType.none;
        currentActionType = ActionType.none;
        // Starting as leave rather than Free means the first gotoWork does not run the cleanup for
        // leaving Free work.
        currentWork = workType.leave;
        navMeshAgent = GetComponent<NavMeshAgent>();
        destination = transform.position;
    }

    // Use this for initialization
    void Start()
    {
        // Only roles with a hero-training progress object get the property block and renderer that
        // setTrainHeroPercent writes to.
        if (heroTrainProgress)
        {
            heroTrainMaterial = new MaterialPropertyBlock();
            heroTrainProgressRenderer = heroTrainProgress.GetComponent<Renderer>();
        }
        // InvokeRepeating looks the method up by name, so renaming updateVitalitySpiritTips
        // silently stops the tips; it runs every second, starting one second in.
        InvokeRepeating("updateVitalitySpiritTips", 1.0f, 1.0f);
    }

    /// <summary>
    /// Builds the role model matching the attribute's type, Player or Staff; initWithData(this)
    /// runs before the attribute is assigned. Types other than player and staff leave roleInfo as
    /// it was. This must run before roleInfo is used; setForward, for example, reads
    /// roleInfo.attribute on the first horizontal movement.
    /// </summary>
    public void initRoleInfo(RoleAttribute attribute)
    {
        switch (attribute.type)
        {
            case RoleType.player:
                roleInfo = new Player();
                roleInfo.initWithData(this);
                roleInfo.attribute = attribute;
                break;
            case RoleType.staff:
                roleInfo = new Staff();
                roleInfo.initWithData(this);
                roleInfo.attribute = attribute;
                break;
        }
    }


    /// <summary>
    /// Per physics tick it runs at most one state branch (lazing, day work or night work), then
    /// facing, path following and arrival detection. Lazing wins over working because it is tested
    /// first. The hero-training path returns early, which also skips facing, SetDestination and
    /// arrival checks for that tick.
    /// </summary>
    protected void FixedUpdate()
    {
        if (isLazying)
        {
            // Inside FixedUpdate Time.deltaTime yields the fixed timestep, so every timer in this
            // method advances by fixed steps.
            lazyTime += Time.deltaTime;
            // With lazyMaxTime of 1 hour and, say, eachHourTime of 30, lazing ends after 30
            // accumulated seconds.
            if (lazyTime >= lazyMaxTime * ClubController.eachHourTime)
            {
                endDesert();
            }
        }
        else if (isWorking && !isTriggerRandomEventIng && !ClubController.timeStop)
        {
            // Only players fidget; the reroll comes first so each fidget is followed by a fresh 10
            // to 20 second wait.
            if (roleInfo.attribute.type == RoleType.player)
            {
                workActionTime -= Time.deltaTime;
                if (workActionTime <= 0)
                {
                    randomWorkActionTime();
                    randomWorkAction();
                }
            }

            bool triggerRandomEvent = false;

            //学新英雄
            if (roleInfo.attribute.trainHeroId != 0)
            {
                roleInfo.attribute.trainHeroTime += Time.deltaTime;
                // Progress is elapsed over total, e.g. 3 of 12 seconds gives 0.25;
                // setTrainHeroPercent clamps it and finishes training once it reaches 1.
                setTrainHeroPercent(roleInfo.attribute.trainHeroTime / roleInfo.attribute.trainHeroAllTime);
                return;
            }
            else
            {
                // workTime of exactly 0 marks the start of a work cycle: roll the crit, show or
                // hide its effect and arm desertion. The increment below moves workTime off 0, so
                // this runs once until workTime is set back to 0.
                if (roleInfo.attribute.workTime == 0)
                {
                    checkWorkIsCrit();
                    showWorkCritEffect(roleInfo.attribute.workCrit);
                    willDesert = true;
                }

                // Records whether workTime was already past one hour before this tick's increment,
                // so the event trigger below fires only on the crossing tick.
                if (roleInfo.attribute.workTime > ClubController.eachHourTime)
                {
                    triggerRandomEvent = true;
                }

                roleInfo.attribute.workTime += Time.deltaTime;

                // Only staff show the bar; see setWorkProgress.
                setWorkProgress(roleInfo.attribute.workTime / roleInfo.attribute.workOnceTime);
                // Cycle complete. A deserting player skips chat and trainOnce here. If workTime is
                // still at or past workOnceTime after endDesert, this branch runs again with
                // willDesert cleared, and checkDesert cannot succeed a second time.
                if (roleInfo.attribute.workTime >= roleInfo.attribute.workOnceTime)
                {
                    if (roleInfo.attribute.type == RoleType.player)
                    {

                        if (!checkDesert())
                        {
                            checkChat();
                            roleInfo.trainOnce();
                        }
                        showWorkCritEffect(false);
                    }
                    else
                    {
                        roleInfo.workOnce();
                    }
                }

                // Fires only on the tick where workTime crosses eachHourTime. With eachHourTime
                // 60: at 59.99 the flag above stays false, the increment gives 60.01, and the
                // event triggers. On the next tick the flag is true, so it does not repeat.
                if (ClubController.roleTriggerRandomEvent && !triggerRandomEvent && roleInfo.attribute.type == RoleType.player && roleInfo.attribute.workTime > ClubController.eachHourTime)
                {
                    RandomEventManage.triggerRandomEvent(this);
                }
            }
        }
        else if (isNightWorking && !ClubController.timeStop)
        {
            // Night jobs use their own timer and once-duration fields, separate from the day
            // workTime.
            roleInfo.attribute.nightWorkTime += Time.deltaTime;

            setWorkProgress(roleInfo.attribute.nightWorkTime / roleInfo.attribute.nightWorkOnceTime);
            if (roleInfo.attribute.nightWorkTime >= roleInfo.attribute.nightWorkOnceTime)
            {
                night_work_config config = NightWorkManage.getNightWorkConfigByType(currentWork);
                // The timer is reset before the reward is granted, so each completed period counts
                // once.
                roleInfo.attribute.nightWorkTime = 0;
                if (config != null)
                {
                    roleInfo.nightWorkOnce(config);
                    // Shared equipment rotates its users: every role on this job, this one
                    // included, decrements workSeq, wrapping 0 to currentPeople, and walks to its
                    // new slot. With three users at seq 1, 2 and 3 they become 3, 1 and 2. The
                    // front user moves to the back and the others step forward.
                    if (config.currentPeople > 1)
                    {
                        // Stops this role's night timer; arriveDestination restarts it only for
                        // whoever lands at seq 1.
                        isNightWorking = false;
                        setWorkProgressVisible(false);

                        foreach (RoleAnimation role in ClubController.singleton.roleList)
                        {
                            if (role.currentWork == currentWork)
                            {
                                role.roleInfo.attribute.workSeq--;
                                if (role.roleInfo.attribute.workSeq == 0)
                                {
                                    role.roleInfo.attribute.workSeq = config.currentPeople;
                                }
                                // work_pos holds the unoffset base position, so gotoWork can
                                // recompute each slot from the new seq.
                                role.gotoWork(currentWork, role.roleInfo.attribute.work_pos, role.roleInfo.attribute.workSeq);
                            }
                        }
                    }
                }
                else if (currentWork == workType.Webcast)
                {
                    roleInfo.webCastOnce();
                }

            }

        }
        // Facing follows horizontal movement since the last tick; the 0.005 threshold keeps tiny
        // jitter from flipping the sprite.
        if (transform.position.x > currentPos.x)
        {
            if (transform.position.x - currentPos.x > 0.005f)
            {
                setForward(ForwardType.Right);
            }
        }
        else if (transform.position.x < currentPos.x)
        {
            if (transform.position.x - currentPos.x < -0.005f)
            {
                setForward(ForwardType.Left);
            }
        }

        currentPos = transform.position;
        // The destination is pushed every tick, so changes to the destination field take effect on
        // the next FixedUpdate without any other call.
        navMeshAgent.SetDestination(destination);

        // The walk animation is forced while the countdown is above 1 or when a stopped role finds
        // distance left again.
        if ((!isRunning && Mathf.Abs(navMeshAgent.remainingDistance) > 0.001f) || delayJudgeArrive > 1)
        {
            isRunning = true;
            changeAnimation(ActionType.walk);
        }

        delayJudgeArrive--;

        // Arrival needs every condition at once: walking, an agent remainingDistance of exactly 0,
        // the countdown below 0, and the body within 0.1 of destination.
        if (isRunning &&
            Mathf.Abs(navMeshAgent.remainingDistance) == 0 &&
            delayJudgeArrive < 0 && Vector3.Distance(transform.position, destination) < 0.1f)
        {
            isRunning = false;
            //arrived destination
            arriveDestination();
        }
    }

    public void setPause(bool _isPause)
    {
    }

    /// <summary>
    /// After a random 3 to 6 second wait, restarts the arrival countdown, plays the walk animation
    /// and slows the agent to 0.5. The four pool-table x checks and the fall-through all end the
    /// coroutine.
    /// </summary>
    IEnumerator changePlace()
    {
        float time = UnityEngine.Random.Range(3f, 6f);
        yield return new WaitForSeconds(time);

        delayJudgeArrive = 5;
        changeAnimation(ActionType.walk);
        navMeshAgent.speed = 0.5f;
        if (Mathf.Abs(transform.position.x - ClubController.poolTablePosList[0].position.x) < 0.1f)
        {
            yield break;
        }
        if (Mathf.Abs(transform.position.x - ClubController.poolTablePosList[1].position.x) < 0.1f)
        {
            yield break;
        }
        if (Mathf.Abs(transform.position.x - ClubController.poolTablePosList[2].position.x) < 0.1f)
        {
            yield break;
        }
        if (Mathf.Abs(transform.position.x - ClubController.poolTablePosList[3].position.x) < 0.1f)
        {
            yield break;
        }
    }

    /// <summary>
    /// Acts only when the pending action differs from the current one. It gives the agent a random
    /// speed in [1.8, 2.2], restarts the arrival countdown and commits the action. A new
    /// destination with the same action type therefore keeps the old speed and countdown. For idle,
    /// only jobs other than Free and LifeGuidance switch animation right away.
    /// </summary>
    void checkAction()
    {
        if (willActionType != currentActionType)
        {
            navMeshAgent.speed = UnityEngine.Random.Range(1.8f, 2.2f);
            delayJudgeArrive = 5;
            currentActionType = willActionType;
            switch (willActionType)
            {
                case ActionType.idle:
                    if (currentWork == workType.Free)
                    {
                    }
                    else if (currentWork == workType.LifeGuidance)
                    {

                    }
                    else
                    {
                        changeAnimation(ActionType.idle);
                    }
                    break;
                default:
                    break;
            }

        }
    }

    /// <summary>
    /// Mirrors the role by negating the x scale of its own transform. Children then need
    /// compensating values to keep reading correctly.
    /// </summary>
    void setForward(ForwardType forwardType)
    {
        if (forwardType == ForwardType.Left)
        {
            transform.localScale = new Vector3(-modelScale, modelScale, 1);
            if (chatAnimatorRoot)
            {
                // 2.2222 times the parent's 0.45 is about 1, and the sign flips together with the
                // parent's. The bubble's net x scale therefore stays near +1 and its text is never
                // mirrored.
                chatAnimatorRoot.localScale = new Vector3(-2.22220f, 2.22222f, 1f);
            }
            if (roleInfo.attribute.type == RoleType.player)
            {
                // Local x of +0.8 under a parent x scale of -0.45 lands at world offset -0.36.
                // Facing right, -0.8 under +0.45 gives the same -0.36, so the tips stay on one
                // side of the body either way. Players must have both tip objects assigned.
                vitalityTipGO.transform.localPosition = new Vector3(0.8f, vitalityTipGO.transform.localPosition.y, vitalityTipGO.transform.localPosition.z);
                spiritTipGO.transform.localPosition = new Vector3(0.8f, spiritTipGO.transform.localPosition.y, spiritTipGO.transform.localPosition.z);
            }
        }
        else if (forwardType == ForwardType.Right)
        {
            transform.localScale = new Vector3(modelScale, modelScale, 1);
            if (chatAnimatorRoot)
            {
                chatAnimatorRoot.localScale = new Vector3(2.22220f, 2.22222f, 1f);
            }
            if (roleInfo.attribute.type == RoleType.player)
            {
                vitalityTipGO.transform.localPosition = new Vector3(-0.8f, vitalityTipGO.transform.localPosition.y, vitalityTipGO.transform.localPosition.z);
                spiritTipGO.transform.localPosition = new Vector3(-0.8f, spiritTipGO.transform.localPosition.y, spiritTipGO.transform.localPosition.z);
            }
        }
    }

    /// <summary>
    /// The parameter shadows the component's own transform property, so transform inside this
    /// method is the target, not this role.
    /// </summary>
    public void setDestinationTransform(Transform transform)
    {
        destinationTransform = transform;
        destination = transform.position;
    }

    public void setDestination(Vector3 pos)
    {
        destination = pos;
    }

    /// <summary>
    /// Rolls the day-work crit and stores it in workCrit, where FixedUpdate and changeAnimation
    /// read it for the effect. Players add global skill 43 to their own skill 102. Staff use only
    /// their skill 131. The sum goes to CommonManage.isRandomHit.
    /// </summary>
    public void checkWorkIsCrit()
    {
        if (roleInfo.attribute.type == RoleType.player)
        {
            float crit = SkillManage.getSkillValue(43, null) + SkillManage.getSkillValue(102, roleInfo.attribute);
            // If skill 102 reports -1 the chance is forced to 0, whatever skill 43 contributes.
            if (SkillManage.getSkillValue(102, roleInfo.attribute) == -1)
            {
                crit = 0;
            }
            bool isCrit = CommonManage.isRandomHit(crit);
            if (isCrit)
            {
                roleInfo.attribute.workCrit = true;
            }
            else
            {
                roleInfo.attribute.workCrit = false;
            }
        }
        else
        {
            float crit = SkillManage.getSkillValue(131, roleInfo.attribute);
            bool isCrit = CommonManage.isRandomHit(crit);
            if (isCrit)
            {
                roleInfo.attribute.workCrit = true;
            }
            else
            {
                roleInfo.attribute.workCrit = false;
            }
        }
    }

    /// <summary>
    /// Like the player day-work roll, using skills 33 and 103. The result goes into nightWorkCrit,
    /// which the leisure and fitness checks also overwrite, so the last roll wins when gotoWork and
    /// arriveDestination show the burst.
    /// </summary>
    public bool checkWebcastIsCrit()
    {
        float crit = SkillManage.getSkillValue(33, null) + SkillManage.getSkillValue(103, roleInfo.attribute);
        if (SkillManage.getSkillValue(103, roleInfo.attribute) == -1)
        {
            crit = 0;
        }
        bool isCrit = CommonManage.isRandomHit(crit);
        if (isCrit)
        {
            roleInfo.attribute.nightWorkCrit = true;
        }
        else
        {
            roleInfo.attribute.nightWorkCrit = false;
        }
        return roleInfo.attribute.nightWorkCrit;
    }

    public bool checkLeisureIsCrit()
    {
        float crit = SkillManage.getSkillValue(134, roleInfo.attribute);
        bool isCrit = CommonManage.isRandomHit(crit);
        if (isCrit)
        {
            roleInfo.attribute.nightWorkCrit = true;
        }
        else
        {
            roleInfo.attribute.nightWorkCrit = false;
        }
        return roleInfo.attribute.nightWorkCrit;
    }

    public bool checkFitnessIsCrit()
    {
        float crit = SkillManage.getSkillValue(135, roleInfo.attribute);
        bool isCrit = CommonManage.isRandomHit(crit);
        if (isCrit)
        {
            roleInfo.attribute.nightWorkCrit = true;
        }
        else
        {
            roleInfo.attribute.nightWorkCrit = false;
        }
        return roleInfo.attribute.nightWorkCrit;
    }

    public bool checkSpecialTrainingIsCrit(RoleAttribute staff_attribute)
    {
        // Mixes three sources: skill 44 of the coaching staff member, the player's skill 86 and
        // global skill 137. A -1 from skill 86 zeroes the chance.
        float crit = SkillManage.getSkillValue(44, staff_attribute) + SkillManage.getSkillValue(86, roleInfo.attribute) + SkillManage.getSkillValue(137, null);
        if (SkillManage.getSkillValue(86, roleInfo.attribute) == -1)
        {
            crit = 0;
        }
        bool isCrit = CommonManage.isRandomHit(crit);
        if (isCrit)
        {
            roleInfo.attribute.specialTrainingCrit = true;
        }
        else
        {
            roleInfo.attribute.specialTrainingCrit = false;
        }
        return roleInfo.attribute.specialTrainingCrit;
    }

    /// <summary>
    /// Besides the burst, a crit plays the skeleton at double speed; passing false restores normal
    /// speed.
    /// </summary>
    public void showWorkCritEffect(bool flag)
    {
        showBurstEffect(flag);

        if (flag)
        {
            skeletonAnimation.timeScale = 2f;
        }
        else
        {
            skeletonAnimation.timeScale = 1f;
        }
    }

    /// <summary>
    /// The prefab is loaded from Resources and instantiated only on the first true call. SetParent
    /// with worldPositionStays false keeps the prefab's local offset relative to the role. A false
    /// call before any creation does nothing.
    /// </summary>
    public void showBurstEffect(bool flag)
    {
        if (flag)
        {
            if (critEffect == null)
            {
                GameObject tempTarget = Resources.Load<GameObject>("Animation/Burst");
                critEffect = Instantiate(tempTarget);
                critEffect.transform.SetParent(transform, false);
            }
            critEffect.SetActive(true);
        }
        else
        {
            if (critEffect != null)
            {
                critEffect.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Assigns a job. It cancels any running random event, sets a queue-adjusted destination, and
    /// cleans up when leaving Free or Webcast. It then records job, base position and seq in the
    /// attribute, picks the pending action and usually a fixed destination, and ends with
    /// checkAction. Fixed destinations from the switch override targetPos. Only the equipment jobs,
    /// and SpecialTraining for players, keep the caller's position.
    /// </summary>
    public void gotoWork(workType work, Vector3 targetPos = default(Vector3), int seq = 1)
    {
        if (isTriggerRandomEventIng)
        {
            endRandomEventAnimation();
            RandomEventManage.cancelRandomEvent();
        }

        // A targetPos of (0,0,0) equals the default and counts as no target, leaving the current
        // destination unchanged.
        if (targetPos != default(Vector3))
        {
            setDestination(targetPos);
            if (seq > 1)
            {
                // Queued users stand to the left of the spot. Seq 2 is offset by -0.6 in x and
                // 0.01 in z, seq 3 by -0.8 and 0.02. Seq 1 stands exactly on targetPos.
                setDestination(targetPos + new Vector3(-0.4f + -0.2f * (seq - 1), 0, 0.01f * (seq - 1)));
            }
        }
        // Leaving Free stops day work and hides its progress, crit effect and hero-training
        // indicator.
        if (currentWork == workType.Free && work != workType.Free)
        {
            isWorking = false;
            setWorkProgressVisible(false);
            showWorkCritEffect(false);
            if (heroTrainProgressGO && heroTrainProgressGO.activeSelf)
            {
                heroTrainProgressGO.SetActive(false);
            }
        }
        if (currentWork == workType.Webcast && work != workType.Webcast)
        {
            webcastSpriteRenderer.gameObject.SetActive(false);
        }
        currentWork = work;
        roleInfo.attribute.work_type = work;
        // Stores the caller's position before the seq offset, which the night-work rotation in
        // FixedUpdate depends on.
        roleInfo.attribute.work_pos = targetPos;
        roleInfo.attribute.workSeq = seq;

        switch (currentWork)
        {
            case workType.Free:
                willActionType = ActionType.sitdown;
                if (roleInfo.attribute.type == RoleType.player)
                {
                    // The same trainPosId indexes trainPosList for players and officePosList for
                    // staff.
                    setDestinationTransform(ClubController.trainPosList[roleInfo.attribute.trainPosId].transform);
                }
                else
                {
                    setDestinationTransform(ClubController.officePosList[roleInfo.attribute.trainPosId].transform);
                }
                break;
            case workType.BusinessActivity:
                willActionType = ActionType.idle;
                setDestinationTransform(ClubController.busTransform);
                break;
            case workType.Sponsor:
                willActionType = ActionType.sit_phone;
                setDestinationTransform(ClubController.officePosList[roleInfo.attribute.officePosId].transform);
                break;
            case workType.SpecialTraining:

                willActionType = ActionType.idle;
                if (roleInfo.attribute.type == RoleType.staff)
                {
                    // Staff coaching goes to the last meeting-room transform; players keep the
                    // caller's position.
                    setDestinationTransform(ClubController.meetingRoomTransformList[ClubController.meetingRoomTransformList.Count - 1]);
                }
                break;
            case workType.TacticalResearch:
                willActionType = ActionType.idle;
                setDestinationTransform(ClubController.officePosList[roleInfo.attribute.officePosId].transform);
                break;
            case workType.LifeGuidance:
                willActionType = ActionType.sit_talk;
                if (roleInfo.attribute.type == RoleType.player)
                {
                    setDestinationTransform(ClubController.guidanceTransformList[0]);
                }
                else
                {
                    setDestinationTransform(ClubController.guidanceTransformList[1]);
                }
                break;
            case workType.TeamContact:
                willActionType = ActionType.idle;
                setDestinationTransform(ClubController.outRoomTransform);
                break;
            case workType.PunchingBag:
                // Equipment jobs set no destination here and rely on targetPos from the caller.
                willActionType = ActionType.boxing;
                break;
            case workType.Treadmill:
                willActionType = ActionType.run;
                break;
            case workType.TVGame:
                willActionType = ActionType.sit_play;
                break;
            case workType.PoolTable:
                willActionType = ActionType.snooker;
                break;
            case workType.Dumbbell:
                willActionType = ActionType.dumbbells;
                break;
            case workType.Dartboard:
                willActionType = ActionType.darts;
                break;
            case workType.Sleep:
                willActionType = ActionType.idle;
                setDestinationTransform(ClubController.bedTransformList[0]);
                break;
            case workType.leave:
                willActionType = ActionType.idle;
                setDestinationTransform(ClubController.outRoomTransform);
                break;
            case workType.Match:
                willActionType = ActionType.idle;
                setDestinationTransform(ClubController.busTransform);
                break;
            case workType.Webcast:
                willActionType = ActionType.sitdown;
                if (roleInfo.attribute.type == RoleType.player)
                {
                    setDestinationTransform(ClubController.trainPosList[roleInfo.attribute.trainPosId].transform);
                }
                else
                {
                    setDestinationTransform(ClubController.officePosList[roleInfo.attribute.trainPosId].transform);
                }
                // The burst appears as soon as the job is assigned, based on the most recent
                // night-work crit roll.
                showBurstEffect(roleInfo.attribute.nightWorkCrit);
                break;
            case workType.UpgradeTalent:
                willActionType = ActionType.idle;
                setDestinationTransform(ClubController.outRoomTransform);
                break;
        }

        checkAction();
    }

    /// <summary>
    /// Called once per confirmed arrival. Queued roles (seq other than 1) only idle facing right
    /// and return, so they get no job pose, no night timer and no chat check. The front role gets
    /// its job pose and facing, may start night work and crit effects, then checks chat.
    /// </summary>
    protected void arriveDestination()
    {
        if (roleInfo.attribute.workSeq != 1)
        {
            setForward(ForwardType.Right);
            changeAnimation(ActionType.idle);
            return;
        }
        switch (currentWork)
        {
            case workType.Free:
                setForward(ForwardType.Right);
                changeAnimation(ActionType.sitdown);
                // Resetting currentActionType to idle makes a later gotoWork(Free), whose action
                // is sitdown, differ again, so checkAction restarts the speed and countdown.
                currentActionType = ActionType.idle;
                break;
            case workType.BusinessActivity:
                changeAnimation(ActionType.idle);
                // Each boarding role asks the club to check whether the bus can leave.
                ClubController.checkBusGo();
                break;
            case workType.Sponsor:
                changeAnimation(ActionType.sit_phone);
                break;
            case workType.SpecialTraining:
                if (roleInfo.attribute.type == RoleType.player)
                {
                    changeAnimation(ActionType.sit_work);
                    setForward(ForwardType.Right);
                }
                else
                {
                    changeAnimation(ActionType.coach_teach2);
                    setForward(ForwardType.Right);
                }
                break;
            case workType.TacticalResearch:
                changeAnimation(ActionType.sit_research);
                setForward(ForwardType.Right);
                break;
            case workType.LifeGuidance:
                changeAnimation(ActionType.sit_talk);
                if (roleInfo.attribute.type == RoleType.player)
                {
                    setForward(ForwardType.Left);
                }
                else
                {
                    setForward(ForwardType.Right);
                }
                break;
            case workType.TeamContact:
                changeAnimation(ActionType.idle);
                break;
            case workType.Dartboard:
                setForward(ForwardType.Right);
                changeAnimation(ActionType.darts);
                // Equipment with its own skeleton starts that prop's looping "play" clip on track
                // 0.
                ClubController.dartsObject.AnimationState.SetAnimation(0, "play", true);
                break;
            case workType.Dumbbell:
                setForward(ForwardType.Right);
                changeAnimation(ActionType.dumbbells);
                break;
            case workType.PunchingBag:
                setForward(ForwardType.Right);
                changeAnimation(ActionType.boxing);
                ClubController.sandbagsObject.AnimationState.SetAnimation(0, "play", true);
                break;
            case workType.PoolTable:
                // Facing depends on which of the four table slots the role is within 0.1 of in x;
                // if none matches, the previous facing is kept.
                if (Mathf.Abs(transform.position.x - ClubController.poolTablePosList[0].position.x) < 0.1f)
                {
                    setForward(ForwardType.Right);
                }
                else if (Mathf.Abs(transform.position.x - ClubController.poolTablePosList[1].position.x) < 0.1f)
                {
                    setForward(ForwardType.Left);
                }
                else if (Mathf.Abs(transform.position.x - ClubController.poolTablePosList[2].position.x) < 0.1f)
                {
                    setForward(ForwardType.Right);
                }
                else if (Mathf.Abs(transform.position.x - ClubController.poolTablePosList[3].position.x) < 0.1f)
                {
                    setForward(ForwardType.Left);
                }
                changeAnimation(ActionType.snooker);
                break;
            case workType.Treadmill:
                setForward(ForwardType.Right);
                changeAnimation(ActionType.run);
                break;
            case workType.TVGame:
                if (roleInfo.attribute.type == RoleType.player)
                {
                    setForward(ForwardType.Right);
                }
                else
                {
                    setForward(ForwardType.Right);
                }
                changeAnimation(ActionType.sit_play);
                break;
            case workType.leave:
                changeAnimation(ActionType.idle);
                break;
            case workType.Sleep:
                setForward(ForwardType.Right);
                changeAnimation(ActionType.sleep);
                break;
            case workType.Match:
                changeAnimation(ActionType.idle);
                ClubController.checkBusGo();
                break;
            case workType.Webcast:
                setForward(ForwardType.Right);
                changeAnimation(ActionType.sitdown);
                webcastSpriteRenderer.gameObject.SetActive(true);
                // Icons are indexed from webcastId - 1, so webcastId 1 selects the first sprite.
                webcastSpriteRenderer2.sprite = UIController.singleton.webcastIconSprites[roleInfo.attribute.webcastId - 1];
                webcastAnimator.Play("LiveIcon", 0, 0);
                break;
            case workType.UpgradeTalent:
                changeAnimation(ActionType.idle);
                break;
            default:
                break;
        }
        // Only these jobs start the night timer, and only for the front role; the burst reflects
        // the crit already rolled into nightWorkCrit.
        if (currentWork == workType.Dartboard || currentWork == workType.Dumbbell
        || currentWork == workType.TVGame || currentWork == workType.PunchingBag
        || currentWork == workType.PoolTable || currentWork == workType.Treadmill
        || currentWork == workType.Webcast)
        {
            isNightWorking = true;
            showBurstEffect(roleInfo.attribute.nightWorkCrit);
        }
        if (roleInfo.attribute.type == RoleType.player && currentWork == workType.SpecialTraining)
        {
            // The player's crit roll uses the staff member currently assigned to SpecialTraining.
            RoleAnimation staffRole = ClubController.singleton.getStaffByWorkType(workType.SpecialTraining);
            checkSpecialTrainingIsCrit(staffRole.roleInfo.attribute);
            showBurstEffect(roleInfo.attribute.specialTrainingCrit);
        }

        checkChat();
    }

    private void checkChat()
    {
        RoleManage.checkChat(this, currentWork);
    }

    /// <summary>
    /// Blink handler. A negative face index means the face slot was set to "empty" by changeAvatar,
    /// so nothing is swapped. Otherwise the event's string form picks the closed or open variant.
    /// With woman and face 2 the closed path is "woman/face/2/&lt;currentFaceType&gt;/close".
    /// </summary>
    void HandleEvent(Spine.TrackEntry trackEntry, Spine.Event e)
    {
        if (roleInfo.attribute.roleAvatar.face < 0)
        {
            return;
        }
        if (e.ToString() == "close")
        {
            skeletonAnimation.Skeleton.SetAttachment("face", roleInfo.attribute.gender.ToString() + "/face/" + roleInfo.attribute.roleAvatar.face + "/" + currentFaceType.ToString() + "/close");
        }else if (e.ToString() == "open")
        {
            skeletonAnimation.Skeleton.SetAttachment("face", roleInfo.attribute.gender.ToString() + "/face/" + roleInfo.attribute.roleAvatar.face + "/" + currentFaceType.ToString() + "/open");
        }
    }

    /// <summary>
    /// Setting the flag pauses the day-work branch of FixedUpdate until endRandomEventAnimation or
    /// gotoWork clears it.
    /// </summary>
    public void startRandomEventAnimation()
    {
        isTriggerRandomEventIng = true;
        randomEventAnimator.gameObject.SetActive(true);
        randomEventAnimator.Play("EventDialogueIcon", 0, 0);
    }

    public void endRandomEventAnimation()
    {
        isTriggerRandomEventIng = false;
        // Only the ending clip is played; the icon object stays active.
        randomEventAnimator.Play("EventDialogueIconEnd", 0, 0);
    }

    /// <summary>
    /// Plays actionType on track 0, looked up by the enum's name, so ActionType names must match
    /// the skeleton's animations. One-shot clips get a looping follow-up queued to start after
    /// them.
    /// </summary>
    public void changeAnimation(ActionType actionType)
    {
        // Players lose the headset on every animation except the seated fidgets; sitdown puts it
        // back below.
        if (roleInfo.attribute.type == RoleType.player && actionType != ActionType.sit_random1 && actionType != ActionType.sit_random2 && actionType != ActionType.sit_random3)
        {
            setHeadSetStatus(false);
        }
        bool loop = true;
        if (actionType == ActionType.pushdoor
        || actionType == ActionType.sitdown
        || actionType == ActionType.sit_random1
        || actionType == ActionType.sit_random2
        || actionType == ActionType.sit_random3
        )
        {
            loop = false;
        }
        skeletonAnimation.AnimationState.SetAnimation(0, actionType.ToString(), loop);

        if (actionType == ActionType.sitdown)
        {
            if (roleInfo.attribute.type == RoleType.player)
            {
                skeletonAnimation.AnimationState.AddAnimation(0, ActionType.sit_train.ToString(), true, 0f);
                setHeadSetStatus(true);
            }
            else
            {
                skeletonAnimation.AnimationState.AddAnimation(0, ActionType.sit_work.ToString(), true, 0f);
            }
        }
        else if (actionType == ActionType.sit_random1
        || actionType == ActionType.sit_random2
        || actionType == ActionType.sit_random3
        )
        {
            skeletonAnimation.AnimationState.AddAnimation(0, ActionType.sit_train.ToString(), true, 0f);
        }
        else if (actionType == ActionType.lazy2_click)
        {
            skeletonAnimation.AnimationState.AddAnimation(0, ActionType.sit_train.ToString(), true, 0f);
        }

        // Sitting down at the Free spot is what starts day work: isWorking (if autoWorking), the
        // progress bubble and the crit effect from the last roll.
        if (actionType == ActionType.sitdown &&
            currentWork == workType.Free)
        {
            if (autoWorking)
            {
                isWorking = true;
            }
            setWorkProgressVisible(true);
            showWorkCritEffect(roleInfo.attribute.workCrit);
        }
    }

    /// <summary>
    /// Stores the expression and immediately shows its open-eye face, so later blink events use the
    /// new expression.
    /// </summary>
    void changeFace(FaceType faceType)
    {
        currentFaceType = faceType;
        skeletonAnimation.Skeleton.SetAttachment("face", roleInfo.attribute.gender.ToString() + "/face/" + roleInfo.attribute.roleAvatar.face + "/" + currentFaceType.ToString() + "/open");
    }

    /// <summary>
    /// Rebuilds every avatar slot from roleAvatar indices. Optional parts fall back to "empty" when
    /// the index is negative. Hairback, arm sleeves and skirt are probed with GetAttachment because
    /// not every hair or cloth has them. With hair 3 and gender man, "man/hair/3" and "man/hair/3b"
    /// are used. A hair of -1 gives "empty" for hair, and the probe for "man/hair/-1b" finds
    /// nothing.
    /// </summary>
    public void changeAvatar()
    {
        RoleAttribute attribute = roleInfo.attribute;
        string genderStr = attribute.gender.ToString();


        // 头发
        if (attribute.roleAvatar.hair >= 0)
        {
            skeletonAnimation.Skeleton.SetAttachment("hair", genderStr + "/hair/" + attribute.roleAvatar.hair);
        }
        else
        {
            skeletonAnimation.Skeleton.SetAttachment("hair", "empty");
        }
        // 头发背部
        if (skeletonAnimation.Skeleton.GetAttachment("hairback", genderStr + "/hair/" + attribute.roleAvatar.hair + "b") != null)
        {
            skeletonAnimation.Skeleton.SetAttachment("hairback", genderStr + "/hair/" + attribute.roleAvatar.hair + "b");
            // The hairback slot is tinted only when an attachment exists; the main hair slot is
            // tinted further below regardless.
            skeletonAnimation.Skeleton.FindSlot("hairback").SetColor(attribute.roleAvatar.hairColor);
        }
        else
        {
            skeletonAnimation.Skeleton.SetAttachment("hairback", "empty");
        }

        // 脸
        if (attribute.roleAvatar.face >= 0)
        {
            skeletonAnimation.Skeleton.SetAttachment("face", attribute.gender.ToString() + "/face/" + attribute.roleAvatar.face + "/" + currentFaceType.ToString() + "/open");
        }
        else
        {
            skeletonAnimation.Skeleton.SetAttachment("face", "empty");
        }

        // 头
        skeletonAnimation.Skeleton.SetAttachment("head", genderStr + "/head/" + attribute.roleAvatar.head);
        // 身体
        skeletonAnimation.Skeleton.SetAttachment("cloth", genderStr + "/cloth/" + attribute.roleAvatar.cloth + "/cloth");

        // 眼镜
        if (attribute.roleAvatar.glass >= 0)
        {
            skeletonAnimation.Skeleton.SetAttachment("glass", genderStr + "/glass/" + attribute.roleAvatar.glass);
        }
        else
        {
            skeletonAnimation.Skeleton.SetAttachment("glass", "empty");
        }

        // 眼镜
        if (attribute.roleAvatar.glass1 >= 0)
        {
            skeletonAnimation.Skeleton.SetAttachment("glass1", genderStr + "/glass/" + attribute.roleAvatar.glass1);
        }
        else
        {
            skeletonAnimation.Skeleton.SetAttachment("glass1", "empty");
        }

        // 衣服左手臂
        if (skeletonAnimation.Skeleton.GetAttachment("CLarm", genderStr + "/cloth/" + attribute.roleAvatar.cloth + "/CLarm") != null)
        {
            skeletonAnimation.Skeleton.SetAttachment("CLarm", genderStr + "/cloth/" + attribute.roleAvatar.cloth + "/CLarm");
        }
        else
        {
            skeletonAnimation.Skeleton.SetAttachment("CLarm", "empty");
        }
        // 衣服右手臂
        if (skeletonAnimation.Skeleton.GetAttachment("CRarm", genderStr + "/cloth/" + attribute.roleAvatar.cloth + "/CRarm") != null)
        {
            skeletonAnimation.Skeleton.SetAttachment("CRarm", genderStr + "/cloth/" + attribute.roleAvatar.cloth + "/CRarm");
        }
        else
        {
            skeletonAnimation.Skeleton.SetAttachment("CRarm", "empty");
        }
        // 裤子
        skeletonAnimation.Skeleton.SetAttachment("PLleg", genderStr + "/pants/" + attribute.roleAvatar.pants);
        skeletonAnimation.Skeleton.SetAttachment("PRleg", genderStr + "/pants/" + attribute.roleAvatar.pants);
        // 设置颜色
        skeletonAnimation.Skeleton.FindSlot("head").SetColor(attribute.roleAvatar.skinColor);
        skeletonAnimation.Skeleton.FindSlot("body").SetColor(attribute.roleAvatar.skinColor);
        skeletonAnimation.Skeleton.FindSlot("Larm").SetColor(attribute.roleAvatar.skinColor);
        skeletonAnimation.Skeleton.FindSlot("Rarm").SetColor(attribute.roleAvatar.skinColor);
        // 右腿
        skeletonAnimation.Skeleton.FindSlot("Rleg").SetColor(attribute.roleAvatar.skinColor);
        // 左脚
        skeletonAnimation.Skeleton.FindSlot("Ldatui").SetColor(attribute.roleAvatar.skinColor);
        // 右脚
        skeletonAnimation.Skeleton.FindSlot("Rdatui").SetColor(attribute.roleAvatar.skinColor);

        skeletonAnimation.Skeleton.FindSlot("hair").SetColor(attribute.roleAvatar.hairColor);
        skeletonAnimation.Skeleton.FindSlot("cloth").SetColor(attribute.roleAvatar.clothColor);
        skeletonAnimation.Skeleton.FindSlot("CLarm").SetColor(attribute.roleAvatar.clothColor);
        skeletonAnimation.Skeleton.FindSlot("CRarm").SetColor(attribute.roleAvatar.clothColor);
        skeletonAnimation.Skeleton.FindSlot("PLleg").SetColor(attribute.roleAvatar.pantsColor);
        skeletonAnimation.Skeleton.FindSlot("PRleg").SetColor(attribute.roleAvatar.pantsColor);
        // 身体
        if (attribute.gender == RoleGender.woman)
        {
            if (skeletonAnimation.Skeleton.GetAttachment("skirt", genderStr + "/skirt/" + attribute.roleAvatar.pants) != null)
            {
                // The skirt reuses the pants index, e.g. pants 4 looks up "woman/skirt/4".
                skeletonAnimation.Skeleton.SetAttachment("skirt", genderStr + "/skirt/" + attribute.roleAvatar.pants);
            }
            else
            {
                skeletonAnimation.Skeleton.SetAttachment("skirt", "empty");
            }

            skeletonAnimation.Skeleton.FindSlot("skirt").SetColor(attribute.roleAvatar.skirtColor);
        }
    }

    /// <summary>
    /// Translate adds the office position vector to the current position rather than moving to it,
    /// then the role is sent to Free work. False sends the role out with leave.
    /// </summary>
    public void setWork(bool isWork)
    {
        if (isWork)
        {
            transform.Translate(ClubController.officePosList[roleInfo.attribute.trainPosId].transform.position);
            gotoWork(workType.Free);
        }
        else
        {
            willActionType = ActionType.idle;
            gotoWork(workType.leave);
        }
    }

    public void setHeadSetStatus(bool isShow)
    {
        if (isShow)
        {
            // The headset uses the same "man/headset/0" attachments whatever the role's gender;
            // null clears both slots.
            skeletonAnimation.Skeleton.SetAttachment("headset", "man/headset/0");
            skeletonAnimation.Skeleton.SetAttachment("headsetback", "man/headset/0b");
        }
        else
        {
            skeletonAnimation.Skeleton.SetAttachment("headset", null);
            skeletonAnimation.Skeleton.SetAttachment("headsetback", null);
        }
    }

    public void createWorkProgress()
    {
    }

    /// <summary>
    /// Every show or hide also rerolls the fidget timer, so toggling the progress delays the next
    /// fidget by 10 to 20 seconds. Only staff have the bubble.
    /// </summary>
    public void setWorkProgressVisible(bool visible)
    {
        randomWorkActionTime();
        if (roleInfo.attribute.type == RoleType.staff)
        {
            workProgressBubble.gameObject.SetActive(visible);
        }
    }

    public void setWorkProgress(float percent)
    {
        if (roleInfo.attribute.type == RoleType.staff)
        {
            // Progress scales the bar's x directly, e.g. 0.5 shows half width; the value is used
            // as given.
            workProgressBar.transform.localScale = new Vector3(percent, 1, 1);
        }
    }

    public void randomWorkActionTime()
    {
        workActionTime = UnityEngine.Random.Range(10f, 20f);
    }

    public void randomWorkAction()
    {
        // The integer overload of Random.Range excludes its maximum, so this yields 1 to 3 and
        // parses to sit_random1, sit_random2 or sit_random3.
        int randomIndex = UnityEngine.Random.Range(1, 4);
        ActionType type = (ActionType)Enum.Parse(typeof(ActionType), "sit_random" + randomIndex);
        changeAnimation(type);
    }

    public void remove()
    {
        // Unity's Destroy removes the object at the end of the current frame, so code later in
        // this frame still sees it.
        GameObject.Destroy(gameObject);
    }

    /// <summary>
    /// Adds skill values 62 and 63 to this role's vitality and spirit. Skill 60, if nonzero, goes
    /// to every other player in the club list. Mathf.RoundToInt rounds halves to even: 2.5 becomes
    /// 2 and 3.5 becomes 4.
    /// </summary>
    public void recoverAttribute()
    {
        int vitality = Mathf.RoundToInt(SkillManage.getSkillValue(62, roleInfo.attribute));
        int spirit = Mathf.RoundToInt(SkillManage.getSkillValue(63, roleInfo.attribute));
        roleInfo.attribute.addVitality(vitality, 0);
        roleInfo.attribute.addSpirit(spirit, 0);

        int eachVitalAndSpirit = Mathf.RoundToInt(SkillManage.getSkillValue(60, roleInfo.attribute));
        if (eachVitalAndSpirit != 0)
        {
            foreach (RoleAttribute item in ClubController.singleton.playerList)
            {
                if (item != roleInfo.attribute)
                {
                    item.addVitality(eachVitalAndSpirit, 0);
                    item.addSpirit(eachVitalAndSpirit, 0);
                }
            }
        }
    }

    public void settleOneDay()
    {
        RoleAttribute attribute = roleInfo.attribute;
        // Every role counts the day; only players recover and track days without a new habit.
        attribute.day++;
        if (attribute.type == RoleType.player)
        {
            recoverAttribute();
            if (attribute.dayNewHabitCount == 0)
            {
                attribute.noNewHabitDays++;
            }
            // The daily habit count is reset after it is checked, so the streak grows only on days
            // that ended at zero.
            attribute.dayNewHabitCount = 0;
        }
    }

    public void setPosition(Transform move_transform, ActionType actionType = ActionType.idle)
    {
        // Setting destination to the warp point keeps FixedUpdate from walking the agent back to
        // the old target.
        destination = move_transform.position;
        navMeshAgent.Warp(move_transform.position);
        changeAnimation(actionType);
    }

    /// <summary>
    /// Warps without touching destination, so on the next FixedUpdate the agent heads back to the
    /// previous destination.
    /// </summary>
    public void setPosition(Vector3 pos)
    {
        navMeshAgent.Warp(pos);
    }

    private ActionType desertActionType
    {
        get
        {
            // Integer Range(1, 3) yields 1 or 2, parsed to lazy1 or lazy2.
            int lazyIndex = UnityEngine.Random.Range(1, 3);
            ActionType action = (ActionType)Enum.Parse(typeof(ActionType), "lazy" + lazyIndex);
            return action;
        }
    }

    public bool checkDesert()
    {
        // Desertion needs an armed role and a roll below the configured desertion_probability;
        // with 0.1, about one armed cycle in ten deserts.
        float randomValue = UnityEngine.Random.Range(0f, 1f);
        if (willDesert && randomValue < ConfigManage.otherNode["desertion_probability"].AsFloat)
        {
            startDesert();
            return true;
        }
        return false;
    }

    public void startDesert()
    {
        willDesert = false;
        isLazying = true;
        // Entering lazing makes FixedUpdate run its lazing branch and skip work until endDesert.
        changeAnimation(ActionType.lazy2);
    }

    public void endDesert()
    {
        isLazying = false;
        lazyTime = 0;
        // Only at the Free spot does the role play lazy2_click, which changeAnimation follows with
        // the seated train loop.
        if (currentWork == workType.Free)
        {
            changeAnimation(ActionType.lazy2_click);
        }
    }

    /// <summary>
    /// Only one player chat bubble shows at a time across the club: if any player's bubble is
    /// already active, nothing happens. Staff bubbles are not checked. The child objects "New
    /// Sprite", "New Sprite (1)" and "New Text" must exist. The bubble hides itself six seconds
    /// later.
    /// </summary>
    public void startChat(string str)
    {
        foreach (RoleAnimation item in ClubController.singleton.roleList)
        {
            if (item.roleInfo.attribute.type == RoleType.player)
            {
                if (item.chatAnimator.gameObject.activeSelf)
                {
                    return;
                }
            }
        }
        chatAnimator.gameObject.SetActive(true);
        if (ConfigManage.isChineseLanguage())
        {
            chatAnimator.transform.Find("New Sprite").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("UI/Panel_dialogue1_1");
            chatAnimator.transform.Find("New Sprite (1)").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("UI/Panel_dialogue1_2");
        }
        else
        {
            chatAnimator.transform.Find("New Sprite").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("UI/Panel_dialogue1_1_1");
            chatAnimator.transform.Find("New Sprite (1)").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("UI/Panel_dialogue1_2_1");
        }
        chatAnimator.transform.Find("New Text").GetComponent<TextMesh>().text = str;
        chatAnimator.Play("TrainingDialogue1", 0, 0);
        StartCoroutine(CommonManage.DelayToInvokeDo(() =>
        {
            chatAnimator.gameObject.SetActive(false);
        }, 6f));
    }

    /// <summary>
    /// Picks a weighted night item. When vitality or spirit is below night_auto_action, only items
    /// 2 and 3 compete, with weights 100 - vitality and 100 - spirit. Vitality 30 and spirit 80
    /// give 70 and 20. Otherwise items 0, 2 and 3 each start at 25 and item 1 is skipped.
    /// </summary>
    public void doRandomNightWork()
    {
        int minVitality = ConfigManage.otherNode["night_auto_action"].AsInt;
        List<id_weight> idWeights = new List<id_weight>();
        if (roleInfo.attribute.vitality < minVitality || roleInfo.attribute.spirit < minVitality)
        {         
            id_weight idWeight = new id_weight(2, 100 - roleInfo.attribute.vitality);
            idWeights.Add(idWeight);

            id_weight idWeight2 = new id_weight(3, 100 - roleInfo.attribute.spirit);
            idWeights.Add(idWeight2);            
        }
        else
        {
            for (int i = 0; i < 4; i++)
            {
                if (i == 1)
                {
                    continue;
                }
                int value = 25;
                int ignoreWeight = 0;
                if (i == 2 && roleInfo.attribute.vitality > 50)
                {
                    // Above 50, item 2 loses 5 per started 10 points. Vitality 80 gives (80-50)/10
                    // = 3, a cut of 15 and weight 10. Vitality 100 gives weight 0. Item 3 uses
                    // spirit the same way.
                    ignoreWeight = Mathf.CeilToInt((roleInfo.attribute.vitality - 50) / 10) * 5;
                }
                else
                if (i == 3 && roleInfo.attribute.spirit > 50)
                {
                    ignoreWeight = Mathf.CeilToInt((roleInfo.attribute.spirit - 50) / 10) * 5;
                }
                value = value - ignoreWeight;
                id_weight idWeight = new id_weight(i, value);
                idWeights.Add(idWeight);
            }
        }
        int randomIndex1 = CommonManage.getRandomId(idWeights);
        nightWorkItem randomNightWorkItem = (nightWorkItem)randomIndex1;
        workType randomNightWorkItemType = NightWorkManage.randomNightWorkItem(randomNightWorkItem);
        // A role with a webcast channel turns item 0 into a webcast; any other item uses the
        // mapped work type.
        if (roleInfo.attribute.webcastId > 0 && (int)randomNightWorkItem == 0)
        {
            NightWorkManage.startNightWork(this, workType.Webcast);
        }
        else
        {
            NightWorkManage.startNightWork(this, randomNightWorkItemType);
        }
    }

    /// <summary>
    /// Players only, by evening plan. Train webcasts if a channel exists, else trains at the Free
    /// spot. Leisure rests at the Free spot only at full vitality, else draws a fitness item. Yule
    /// does the same with spirit, drawing a leisure item.
    /// </summary>
    public void doPlannedNightWork()
    {
        RoleAttribute attribute = roleInfo.attribute;
        if (attribute.type != RoleType.player)
        {
            return;
        }
        if (attribute.eveningPlan == eveningPlanType.train)
        {
            if (attribute.webcastId > 0)
            {
                NightWorkManage.startNightWork(this, workType.Webcast);
            }
            else
            {
                NightWorkManage.startNightWork(this, workType.Free);
            }
        }
        else if (attribute.eveningPlan == eveningPlanType.leisure)
        {
            if (attribute.vitality == 100)
            {
                NightWorkManage.startNightWork(this, workType.Free);
            }
            else
            {
                NightWorkManage.startNightWork(this, NightWorkManage.randomNightWorkItem(nightWorkItem.fitness));
            }
        }
        else if (attribute.eveningPlan == eveningPlanType.yule)
        {
            if (attribute.spirit == 100)
            {
                NightWorkManage.startNightWork(this, workType.Free);
            }
            else
            {
                NightWorkManage.startNightWork(this, NightWorkManage.randomNightWorkItem(nightWorkItem.leisure));
            }
        }
    }

    /// <summary>
    /// The planned step runs first; the random step follows unless isArrangeNightWork is true by
    /// the time the planned step returns.
    /// </summary>
    public void doNightWorkAfterWork()
    {
        //判断计算夜间工作
        doPlannedNightWork();
        if (!isArrangeNightWork)
        {
            doRandomNightWork();
        }
    }

    public void doWorkAfterDispatch()
    {
        // The flag is cleared before deciding, so the random night job is skipped only if the
        // planned step sets it again.
        isArrangeNightWork = false;
        if (ClubController.singleton.isNightTime())
        {
            doNightWorkAfterWork();
        }
        else
        {
            gotoWork(workType.Free);
        }
    }

    /// <summary>
    /// Tips change only when a value differs from the last one seen, and 40 or less shows the tip.
    /// The spirit tip sits at y 1.4 when the vitality tip is visible, and at 1.8 otherwise. Its
    /// height is recomputed only when spirit changes.
    /// </summary>
    public void updateVitalitySpiritTips()
    {
        if (roleInfo.attribute.type != RoleType.player)
        {
            return;
        }
        if (roleInfo.attribute.vitality != checkLastVitality)
        {
            checkLastVitality = roleInfo.attribute.vitality;
            if (roleInfo.attribute.vitality <= 40)
            {
                vitalityTipGO.SetActive(true);
            }
            else
            {
                vitalityTipGO.SetActive(false);
            }
        }
        if (roleInfo.attribute.spirit != checkLastSpirit)
        {
            checkLastSpirit = roleInfo.attribute.spirit;
            if (roleInfo.attribute.spirit <= 40)
            {
                spiritTipGO.SetActive(true);
                if (vitalityTipGO.activeSelf)
                {
                    spiritTipGO.transform.localPosition = new Vector3(spiritTipGO.transform.localPosition.x, 1.4f, spiritTipGO.transform.localPosition.z);
                }
                else
                {
                    spiritTipGO.transform.localPosition = new Vector3(spiritTipGO.transform.localPosition.x, 1.8f, spiritTipGO.transform.localPosition.z);
                }
            }
            else
            {
                spiritTipGO.SetActive(false);
            }
        }
    }

    public void startTrainHero(int heroId, float trainTime, int option)
    {
        // Lazing must end first because FixedUpdate checks isLazying before the work branch that
        // advances hero training.
        if (isLazying)
        {
            endDesert();
        }
        roleInfo.attribute.trainHeroId = heroId;
        roleInfo.attribute.lastTrainHeroId = heroId;
        ClubController.singleton.lastTrainHeroPlayerId = roleInfo.attribute.roleid;
        roleInfo.attribute.trainHeroOption = option;
        // Time restarts at 0 and the total is stored, so FixedUpdate's ratio runs from 0 to 1 over
        // trainTime seconds.
        roleInfo.attribute.trainHeroTime = 0;
        roleInfo.attribute.trainHeroAllTime = trainTime;
        heroTrainSpriteRenderer.sprite = HeroInfo.getBattleHeroHead(heroId);        
    }
    //英雄训练中
    private void setTrainHeroPercent(float p)
    {
        // The first progress tick shows the indicator and sets the hero head.
        if (!heroTrainProgressGO.activeSelf)
        {
            heroTrainProgressGO.SetActive(true);
            heroTrainSpriteRenderer.sprite = HeroInfo.getBattleHeroHead(roleInfo.attribute.trainHeroId);
        }
        if (p > 1)
        {
            p = 1;
        }
        //p是0-1的值
        heroTrainProgressRenderer.GetPropertyBlock(heroTrainMaterial);
        // The cutoff falls as progress rises, e.g. p 0.25 gives _Cutoff 0.75.
        heroTrainMaterial.SetFloat("_Cutoff", 1 - p);
        heroTrainProgressRenderer.SetPropertyBlock(heroTrainMaterial);
        // The clamp above turns any overshoot into exactly 1, so training ends on the first tick
        // at or past the total time.
        if (p == 1)
        {
            endTrainHero(roleInfo.attribute.trainHeroId);
        }
    }
    //英雄训练结束
    public void endTrainHero(int heroId)
    {
        // Shows a two-second popup parented to the UI bubble layer that follows the role 1.2 units
        // up. It records trainHeroOption in the first empty proficiency slot. Filling slot 5, 10
        // or 15 raises proficiency to 2, 3 or 4 and opens the upgrade panel. If slots 0 to 4 are
        // filled, this call fills slot 5 and proficiency becomes 2. If no slot is 0, nothing is
        // recorded.
        heroTrainProgressGO.SetActive(false);
        GameObject Lvupll = Instantiate(Resources.Load<GameObject>("Prefabs/UI/widget/hero_train_progress"));
        Lvupll.transform.SetParent(UIController.singleton.bubble, false);
        Lvupll.GetComponent<UIFollow>().setFollowObject(gameObject, new Vector3(0, 1.2f, 0), true);
        Lvupll.transform.Find("root/root/head").GetComponent<UnityEngine.UI.Image>().sprite = HeroInfo.getBattleHeroHead(heroId);
        Lvupll.transform.Find("root").GetComponent<Animator>().Play("Hero_trainProgressLevelUp", 0, 0);
        Destroy(Lvupll, 2f);
        for (int i = 0; i < roleInfo.attribute.getHeroProficiency(heroId).attributeList.Count; i++)
        {
            if (roleInfo.attribute.getHeroProficiency(heroId).attributeList[i] == 0)
            {
                roleInfo.attribute.getHeroProficiency(heroId).attributeList[i] = roleInfo.attribute.trainHeroOption;
                if (i == 5 || i == 10 || i == 15)
                {
                    switch (i)
                    {
                        case 5:
                            roleInfo.attribute.getHeroProficiency(heroId).proficiency = 2;
                            break;
                        case 10:
                            roleInfo.attribute.getHeroProficiency(heroId).proficiency = 3;
                            break;
                        case 15:
                            roleInfo.attribute.getHeroProficiency(heroId).proficiency = 4;
                            break;
                    }                    
                    // The panel reads trainHeroId, so the resets below must stay after this loop.
                    UIController.singleton.showNode(UI_NODE.UI_HeroPoolUpgrade).GetComponent<UI_HeroPoolUpgrade>().initData(roleInfo.attribute,roleInfo.attribute.trainHeroId,roleInfo.attribute.getHeroProficiency(heroId).proficiency); 
                }
                break;
            }
        }
        // A zero trainHeroId returns FixedUpdate to normal Free work on the next tick.
        roleInfo.attribute.trainHeroId = 0;
        roleInfo.attribute.trainHeroTime = 0;
        roleInfo.attribute.trainHeroOption = 0;
    }
}
