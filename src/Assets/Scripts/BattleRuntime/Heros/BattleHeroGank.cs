/*
 * Organises gank support from allied jungle units. HeroFight.checkFight calls callGank on a unit
 * whose fight looks unfavourable. callGank splits the battle group by team, and setGankGroup
 * filters allied jungle units, scores each alone with countRealIncome and starts the best positive
 * one via startGank. On the chosen helper, update then runs each frame in gank state: it refreshes
 * a speed buff, rolls perceive rings as distance to the target shrinks, decides once whether
 * jingya triggers, and enters the fight in range. The caller's callGankFlag blocks further calls
 * until no helper is still ganking.
 */
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using DG.Tweening;

[System.Serializable]
public class HeroGank
{
    private BattlePlayer player;
    /// <summary>
    /// The enemy being ganked; together with the gank state it drives update's gank branch, and
    /// stopGank clears it.
    /// </summary>
    public BattlePlayer gankTarget;
    /// <summary>
    /// Group handed over by callGank, or by startGank on a helper.
    /// </summary>
    private List<BattlePlayer> battleGroup = new List<BattlePlayer>();
    public BattlePlayer battleGroupTarget;

    #region 感知
    /// <summary>
    /// One slot per perceive ring (outer, middle, inner): 0 not yet rolled, 1 rolled and missed, 2
    /// perceived. startGank resets all three.
    /// </summary>
    private List<int> perceiveList = new List<int>();
    /// <summary>
    /// Ring bounds are multiples of the target's view_radius, from outer to inner.
    /// </summary>
    private float perceiveRound1 = 1.5f;
    private float perceiveRound2 = 1.25f; 
    private float perceiveRound3 = 1f;
    #endregion

    /// <summary>
    /// Decided once per gank; once it is nonzero, checkGankTargetJingya does nothing.
    /// </summary>
    private int isTriggerJingya = 0;//0初始化，1触发，2未触发
    /// <summary>
    /// callGank fills ourGroup and enemyGroup by team from the battle group; the income estimates
    /// read them.
    /// </summary>
    private List<BattlePlayer> ourGroup = new List<BattlePlayer> ();
    private List<BattlePlayer> enemyGroup = new List<BattlePlayer>();
    /// <summary>
    /// Set on the calling unit while its helpers gank. It blocks new calls from that unit and keeps
    /// that unit from being picked as a helper.
    /// </summary>
    private bool callGankFlag;
    private List<BattlePlayer> gankGroup = new List<BattlePlayer>();
    /// <summary>
    /// While false, callGank returns at once.
    /// </summary>
    private bool testGankSwitch = true;

    //Gank寻路技能
    private int killMonsterNumBeforeNextGank;
    /// <summary>
    /// Used by setGankGroup so that strategy-1 helpers never gank the same target twice in a row.
    /// </summary>
    private BattlePlayer lastGankTarget;
    /// <summary>
    /// Countdown for reapplying the gank speed buff.
    /// </summary>
    private float gankBuffTime;

    public HeroGank(BattlePlayer _player)
    {
        player = _player;
        // Three slots for the three perceive rings, all starting at 0.
        perceiveList.Add(0);
        perceiveList.Add(0);
        perceiveList.Add(0);


        // Blue units swap the sprite on the root/fanwei child of gankRangeCircle to
        // gankFanweiRedSprite.
        if (player.team_type == teamType.blue)
        {
            player.gankRangeCircle.transform.Find("root/fanwei").GetComponent<SpriteRenderer>().sprite = player.gankFanweiRedSprite;
        }
    }

    /// <summary>
    /// Gank损失收益系数
    /// </summary>
    private float gankIncomeMultiple
    {
        get
        {
            // Chosen like HeroFight.fightValue: blue uses the 1-based supportStrategy, and red
            // always uses index 1.
            if (player.team_type == teamType.blue)
            {
                return BattleManage.strategyGankValues[BattleManage.singleton.supportStrategy - 1];
            }
            else
            {
                return BattleManage.strategyGankValues[1];
            }
        }
    }

    public void update()
    {
        //Gank状态
        if (player.state == fsmState.gank && gankTarget != null)
        {
            // Every 0.2 s a +0.1 move-speed buff lasting 0.3 s is added, so consecutive buffs
            // overlap and the boost stays on.
            gankBuffTime -= Time.deltaTime;
            if (gankBuffTime < 0)
            {
                gankBuffTime = 0.2f;
                player.battleBuff.addBuff(BattleBuff.gankBuffId, BuffType.MoveSpeed, 0.1f, 0.3f, false);
            }

            // Perceive runs before the jingya check, so a ring success in a frame rules out jingya
            // in that same frame.
            bool isContinue = checkContinueGankTarget();
            if (isContinue)
            {
                player.battleEffect.showGankArrow(gankTarget);
                //感知状态 技能 Buff
                checkGankTargetPerceive();
                //检测敬畏是否触发
                checkGankTargetJingya();
                //可以战斗就战斗
                checkFightGankTarget();
            }
            else
            {
                // A target that went home or died ends the gank with the helper idle.
                player.changeState(fsmState.idle);
            }
        }
        else
        {
            player.battleEffect.unShowGankArrow();
        }

        //支援者都不在Gank状态时，解除发起标记
        if (callGankFlag)
        {
            // The flag clears once no gankGroup member is in gank state; an empty group clears it
            // at the next update.
            bool isAnyGanking = false;
            foreach (BattlePlayer p in gankGroup)
            {
                if (p.state == fsmState.gank)
                {
                    isAnyGanking = true;
                }
            }
            if (isAnyGanking == false)
            {
                callGankFlag = false;
            }
        }
    }

    #region 发起Gank
    

    public void callGank(List<BattlePlayer> _battleGroup, BattlePlayer _battleGroupTarget)
    {
        if (testGankSwitch == false)
        {
            return;
        }

        if (callGankFlag)//目前已经有其他人支持，暂时不做支持
        {
            return;
        }
        // Stores the caller's list object, not a copy.
        battleGroup = _battleGroup;
        battleGroupTarget = _battleGroupTarget;
        ourGroup.Clear();
        enemyGroup.Clear();
        foreach (BattlePlayer p in battleGroup)
        {
            if (p.team_type == player.team_type)
            {
                ourGroup.Add(p);
            }
            else
            {
                enemyGroup.Add(p);
            }
        }
        //开始 寻找弹举支援者
        setGankGroup();
    }

    /// <summary>
    /// 计算最大Gank收益，匹配目标战斗范围内，与目标战斗范围附近3距离单位内赏金的 最大值的Gank
    /// </summary>
    public void setGankGroup()
    {
        List<BattlePlayer> gankTargetGroup = new List<BattlePlayer>();

        // Starts empty, so a call that finds no helper leaves callGankFlag unset.
        gankGroup.Clear();
        
        //匹配战斗范围内的目标
        foreach (BattlePlayer p in BattleManage.singleton.allHeros)
        {
            //筛选
            if (p.level < 3)
            {
                continue;//首都3级开放Gank
            }
            if (p == player)
            {
                continue;//自己不算
            }
            if (p.isAlive() == false)
            {
                continue;//未存活
            }
            if (p.team_type != player.team_type)
            {
                continue;//不是队友
            }
            if (p.isJungle() == false)
            {
                continue;//不是野怪就不能支援Gank
            }
            if (p.heroJungle.isInJungleStatus() == false)
            {
                continue;//不处于野区非游走
            }
            if (p.isFreeStatus() == false)
            {
                continue;//不处于Free状态(采集)
            }
            if (p.heroGank.callGankFlag)
            {
                continue;//正在Gank别人的野怪
            }
            // The two distance tests keep a ring between target.view_radius × 1.5 and 2.5 units. A
            // view_radius of 1.5 allows 2.25 to 2.5; a view_radius of 5/3 or more leaves no valid
            // distance.
            if (Vector2.Distance(p.pos, battleGroupTarget.pos) > 2.5f)
            {
                continue;//野怪和Gank目标距离要在战斗范围*2.5内 1_小野怪向对方打1.58，对方也向其靠近一段距离，总距离缩短一共为1.58+3=4.58  再×0.5=2.29单位向小怪靠近
                //1_小野怪向对方打1.7，对方也向其靠近一段距离，总距离缩短一共为1.7+3=4.7  再×0.5=2.35单位刚好是视野边缘
            }
            if (Vector2.Distance(p.pos, battleGroupTarget.pos) < battleGroupTarget.view_radius * 1.5f)
            {
                continue;//Gank目标向野怪靠近走了，不能小于本身的视野
            }
            //计算需要几次猎杀专属野怪
            if (p.getSelfSupportStrategy() == 3)
            {
                if (p.heroGank.killMonsterNumBeforeNextGank < 2)
                {
                    continue;//至少要杀掉2个专属猎杀才能再次Gank
                }
            }
            else if (p.getSelfSupportStrategy() == 2)
            {
                if (p.heroGank.killMonsterNumBeforeNextGank < 1)
                {
                    continue;//至少要杀掉1个专属猎杀才能再次Gank
                }
            }
            else if (p.getSelfSupportStrategy() == 1)
            {
                if (p.heroGank.lastGankTarget == battleGroupTarget)//和上一次Gank目标不能一样
                {
                    continue;
                }
            }

            gankTargetGroup.Add (p);
        }
    
        //遍历最大收益
        float gankMax = 0;
        // gankMax starts at 0, so only positive income is chosen, and strict > keeps the first of
        // equal scores. Each candidate is scored alone, so gankGroup holds at most one unit.
        foreach (BattlePlayer p in gankTargetGroup)
        {
            List<BattlePlayer> oneGankGroup = new List<BattlePlayer>();
            oneGankGroup.Add (p);
            float gankValue = countRealIncome(oneGankGroup);
            if (gankValue > gankMax)
            {
                gankMax = gankValue;
                gankGroup = oneGankGroup;
            }
        }
        if (gankGroup.Count > 0)
        {
            // The flag goes on the calling unit, not on the helper.
            callGankFlag = true;
            foreach (BattlePlayer p in gankGroup)
            {
                BattleTools.debugLog(p.gameObject.name + " 最大 Gank 收益=" + gankMax, logType.BattleGank);
                // Each helper receives gankGroup itself as its battleGroup.
                p.heroGank.startGank(gankGroup, battleGroupTarget);
            }
        }
    }

    /// <summary>
    /// 计算Gank损失收益（目前只有野怪会去Gank）
    /// </summary>
    /// <param name="one"></param>
    /// <returns></returns>
    public float countOneLossIncome(BattlePlayer one)
    {
        // Loss rate for a jungle unit is its best monster's bounty per second of walking plus
        // killing. For example, bounty 60 with 4 s of moving and 2 s of killing gives 10.
        if (one.isJungle())
        {
            BattlePlayer bp = one.maxValueMonsterTarget;
            if (bp == null || bp.isDie )
            {
                bp = one.heroJungle.getMaxValueMonster();
            }
            if (bp != null)
            {
                //损失=野怪赏金 / (时间)
                float bountyLoss = bp.slayer_bonus;
                float timeMove = one._battleMove.getMoveTime(bp.transform.position);
                float timeKill = bp.blood / BattleManage.calculateDamage(one, bp, damageType.common).damage;
                return bountyLoss / (timeMove + timeKill);
            }
        }
        else
        {
            // Non-jungle units use a fixed rate of 10; a jungle unit with no monster found returns
            // 0.
            return 10;
        }
        return 0;
    }
    /// <summary>
    /// 计算Gank操作的收益
    /// </summary>
    /// <param name="oneGankGroup"></param>
    /// <returns></returns>
    public float countRealIncome(List<BattlePlayer> oneGankGroup)
    {
        if (oneGankGroup.Count == 0)
        {
            return 0;
        }
        //赏金收益
        float bountyIncome = enemyGroup.Count * BattleManage.hero_slayer_bonus;
        //我方击杀敌方战斗单位需要的时间
        float averageDieTime = getAceEnemyTime(oneGankGroup);
        //提高Gank成功率的系数 既为有收益又有一定的风险(理由：一个回城装备即可弥补收益)
        float gankSuccessValue = 0.5f;
        //Gank带来的损失
        float lossIncome = 0;
        foreach (BattlePlayer p in oneGankGroup)
        {
            //走到Gank地方的时间 单人的，放到循环内计算
            float moveTime = p._battleMove.getMoveTime(player.transform.position);
            //支援者直接损失的收益
            float allLossIncome = (moveTime * 2 + averageDieTime) * countOneLossIncome(p);
            lossIncome += allLossIncome;
        }

        //Gank收益
        BattleTools.debugLog("敌方总赏金=" + bountyIncome + " Gank损失收益=" + gankIncomeMultiple * lossIncome, logType.BattleGank);
        // Example: 200 × 0.5 = 100, minus multiple 1 × (5 × 2 + 4) × 5 = 70, gives 30.
        float incomeValue = bountyIncome * gankSuccessValue - gankIncomeMultiple * lossIncome;
        return incomeValue;
    }

    /// <summary>
    /// 求双方趋近值时 其他人的伤害并不是100% 而是一个估值 这个估值需要根据不同的单位单独算
    /// </summary>
    /// <returns></returns>
    public float getAceEnemyTime(List<BattlePlayer> oneGankGroup)
    {
        Stopwatch w = new Stopwatch();

        float aceEnemyTime = 0;

        float allAttack = 0;

        //友军投入时间
        foreach (BattlePlayer p in ourGroup)
        {
            // Each unit's damage is averaged over the enemies; 100 and 60 against two enemies give
            // 80.
            int count = 0;
            float oneAttack = 0;
            foreach (BattlePlayer p2 in enemyGroup)
            {
                oneAttack += BattleManage.calculateDamage(p, p2, damageType.common).damage;
                count++;
            }
            oneAttack /= count;
            allAttack += oneAttack;
        }
        foreach (BattlePlayer p in oneGankGroup)
        {
            int count = 0;
            float oneAttack = 0;
            foreach (BattlePlayer p2 in enemyGroup)
            {
                oneAttack += BattleManage.calculateDamage(p, p2, damageType.common).damage;
                count++;
            }
            oneAttack /= count;
            allAttack += oneAttack;
        }

        //敌方需要击杀的时间
        float allBlood = 0;
        foreach (BattlePlayer p in enemyGroup)
        {
            allBlood += p.blood;
        }
        // Time to wipe is total enemy health over the summed averaged damage of allies and
        // helpers.
        aceEnemyTime = allBlood / allAttack;
        return aceEnemyTime;
    }

    /// <summary>
    /// 计算敌方撤退时间(走到遗迹/光球的时间)
    /// </summary>
    /// <returns></returns>
    public float getEnemyRetreatTime()
    {
        // Averages each enemy's walking time to its own nearest tower.
        int count = 0;
        float allRetreatTime = 0;
        foreach (BattlePlayer p in enemyGroup)
        {
            allRetreatTime += p._battleMove.getMoveTime(p.battleAttackWay.getSelfNearestTower().transform.position);
            count++;
        }
        float averageRetreatTime = allRetreatTime / count;
        return averageRetreatTime;
    }

    /// <summary>
    /// 野怪Gank 普通英雄不会做偷袭触发等操作
    /// </summary>
    /// <param name="gankTarget"></param>
    public void startGank(List<BattlePlayer> _battleGroup, BattlePlayer _gankTarget)
    {
        //清除杀死野怪数量
        clearKillMonsterNumBeforeNextGank();

        //设置上一次Gank的目标
        lastGankTarget = _gankTarget;

        // Per-gank state is reset so results from a previous gank do not carry over.
        isTriggerJingya = 0;
        perceiveList[0] = 0;
        perceiveList[1] = 0;
        perceiveList[2] = 0;
        battleGroup = _battleGroup;
        gankTarget = _gankTarget;
        BattleTools.debugLog(player.gameObject.name + " 开始Gank " + gankTarget.gameObject.name, logType.BattleGank);

        player.battleEffect.showGankText();
        // Entering gank state with gankTarget set starts update's gank branch.
        player.changeState(fsmState.gank);
    }

    /// <summary>
    /// 杀死野怪数量+1
    /// </summary>
    public void addKillMonsterNumBeforeNextGank()
    {
        // Counts kills since the last gank; startGank sets it back to 0.
        killMonsterNumBeforeNextGank++;
    }

    /// <summary>
    /// 清除杀死野怓数量
    /// </summary>
    public void clearKillMonsterNumBeforeNextGank()
    {
        killMonsterNumBeforeNextGank = 0;
    }

    /// <summary>
    /// 继续追击目标限制
    /// </summary>
    /// <returns></returns>
    private bool checkContinueGankTarget()
    {
        // Home state or death ends the chase.
        if (gankTarget.state == fsmState.home || gankTarget.isDie)
        {
            return false;
        }
        return true; 
    }

    /// <summary>
    /// 检测目标作用在自己身上的 感知情况
    /// </summary>
    /// <returns></returns>
    private void checkGankTargetPerceive()
    {
        //根据距离得到
        float distance = Vector2.Distance(gankTarget.pos, player.pos);
        //计算一共拥有多少个感知(敌人视野/距离自己多少)
        float ganPerceiveNumber = distance / gankTarget.view_radius;
        // Distance over the target's view_radius picks the ring. With view_radius 2 and distance
        // 2.8 the value is 1.4, which is ring 1; at 1.5 or more no ring applies.
        int perceiveType = 0;
        if (ganPerceiveNumber <= perceiveRound1 && ganPerceiveNumber > perceiveRound2)
        {
            perceiveType = 1;
        }
        else if (ganPerceiveNumber <= perceiveRound2 && ganPerceiveNumber > perceiveRound3)
        {
            perceiveType = 2;
        }
        else if (ganPerceiveNumber <= perceiveRound3)
        {
            perceiveType = 3;
        }
        //首次判断感知
        if (perceiveType > 0 && perceiveList[perceiveType - 1] == 0)
        {
            //判断第一次感知is true
            bool perceive = BattleMath.isPerceive(perceiveType, player, gankTarget);
            // Each ring is rolled only once per gank; a hit shows the target's alert effect and
            // informs its skills.
            if (perceive)
            {
                gankTarget.battleEffect.showJingtiEffect();
                perceiveList[perceiveType - 1] = 2;
                //技能影响
                gankTarget.tacticSkill.perceiveGank();
            }
            else
            {
                perceiveList[perceiveType - 1] = 1;
            }
            // checkGankRetreat is evaluated first, on every ring roll even when perception fails,
            // so a miss can still send the helper into retreat. It also sets the helper's
            // potential target.
            if (!checkGankRetreat() && perceive)
            {
                player.heroFight.intoFightStatus(true);
            }
        }
    }

    /// <summary>
    /// 战斗 
    /// </summary>
    /// <returns></returns>
    private void checkFightGankTarget()
    {
        //进入了战斗范围，就开始战斗
        if (player.isTargetInRange(gankTarget, 0.8f * player.view_radius))
        {
            // Fighting starts within 0.8 of the helper's own view_radius.
            player.heroFight.intoFightStatus(true);
            if (isTriggerJingya == 1)
            {
                //敬畏状态下，目标强制进入战斗
                gankTarget.heroFight.intoFightStatus(false);
            }
        }
    }

    /// <summary>
    /// 检测Gank是否成功 
    /// </summary>
    /// <param name="gankTarget"></param>
    private void checkGankTargetJingya()
    {
        // Checked only until the outcome is set.
        if (isTriggerJingya > 0)//要进入战斗的时候解除Gank状态
        {
            return;
        }
        bool flag = false;
        foreach (int i in perceiveList)
        {
            if (i == 2)
            {
                flag = true;
                break;
            }
        }
        // Any perceived ring rules out jingya for this gank.
        if (flag == true)
        {
            //开始战斗
            isTriggerJingya = 2;
            return;
        }

        //未被感知到，进入目标视野即触发敬畏
        float distance = Vector2.Distance(gankTarget.pos, player.pos);
        // Reaching the target's view_radius unperceived triggers jingya exactly once.
        if (distance <= gankTarget.view_radius)
        {
            //触发敬畏
            isTriggerJingya = 1;
            gankSuccessTrigger();
        }
    }

    /// <summary>
    /// Base duration is 8 s, scaled by the target's skill rate; a rate of 0.25 gives 10 s. In
    /// HeroFight the jingya buff counts the target's attack as 0 and skips its retreat slowdown.
    /// </summary>
    private void triggerGankTargetJingya()
    {
        gankTarget.jingYaEffect.gameObject.SetActive(true);
        gankTarget.jingYaEffect.transform.Find("root").GetComponent<Animator>().Play("Battle_Effect_jingya1", 0, 0);
        //Gank成功的时候
        float t = 8f;
        //敬畏技能影响
        t *= (1 + gankTarget.tacticSkill.getFloatValue(SkillValueType.jingyaTimeRate, null, player));

        gankTarget.battleBuff.addBuff(BattleBuff.jingyaId, BuffType.MoveSpeed, -0.6f, t);

        //Gank触发敬畏,目标撤退
        gankTarget.changeState(fsmState.retreat);
    }

    /// <summary>
    /// gank停止
    /// </summary>
    public void stopGank()
    {
        // Clearing gankTarget stops update's gank branch even if the state stays gank.
        player.battleEffect.unShowGankArrow();
        gankTarget = null;
    }

    /// <summary>
    /// Gank过程中是否撤退
    /// </summary>
    /// <returns></returns>
    public bool checkGankRetreat()
    {
        BattleTools.debugLog(player.gameObject.name + " Gank 过程中 检测是否放弃Gank!!!!! ", logType.BattleGank);
        // Side effect: the helper's potential target becomes the gank target, which the counts
        // below rely on.
        player.potentialAttackTarget = gankTarget;

        //3 * 3对比
        List<BattlePlayer> myAttackTarget = new List<BattlePlayer>();
        // Counts alive units of either team in allHeros.
        foreach (BattlePlayer bp in BattleManage.singleton.allHeros)
        {
            if (bp.isAlive() && bp.potentialAttackTarget == player)
            {
                myAttackTarget.Add(bp);
            }
        }
        float dieTime1 = BattleMath.getDieTime(player, myAttackTarget);
        myAttackTarget.Clear();

        foreach (BattlePlayer bp in BattleManage.singleton.allHeros)
        {
            if (bp.isAlive() && bp.potentialAttackTarget == player.potentialAttackTarget)
            {
                myAttackTarget.Add(bp);
            }
        }
        float dieTime2 = BattleMath.getDieTime(player.potentialAttackTarget, myAttackTarget);
        BattleTools.debugLog(player.gameObject.name + " Gank撤退检测 我死亡时间：" + dieTime1 + "," + player.potentialAttackTarget.gameObject.name + " 死亡时间：" + dieTime2 + "=>" + dieTime1 / dieTime2 + "  retreatValue:" + player.heroFight.retreatValue, logType.BattleGank);
        //Gank发起损失收益进行撤退判断
        if (dieTime1 / dieTime2 < player.heroFight.retreatValue)
        {
            // Same test as HeroFight.checkRetreat; 2 s against 5 s gives 0.4, which retreats when
            // retreatValue is above 0.4.
            player.changeState(fsmState.retreat);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Gank成功数值结算
    /// </summary>
    private void gankSuccessTrigger()
    {
        //触发敬畏
        triggerGankTargetJingya();
        //目标所在路的外塔已被摧毁，则离开野区状态
        BattlePlayer battlePlayer = BattleManage.singleton.getStructureByType(gankTarget.team_type, structureType.outerTower, gankTarget.attack_way_type);
        // If the target's outer tower on its lane exists and is destroyed, the helper leaves
        // jungle status for that lane.
        if (battlePlayer && !battlePlayer.isAlive())
        {
            player.heroJungle.outJungleStatus(gankTarget.attack_way_type);
        }
    }
    #endregion
}
