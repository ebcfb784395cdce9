/*
 * Tracks, for each player, how far each master has taught them toward a talent upgrade, and
 * applies that upgrade. The records live in ClubController.singleton.roleUpgradeTalentList,
 * exposed by the property below, so every change here goes straight into that shared list.
 * addUpgradeTalentPercent raises progress with a cap of 100, and isCanUpgradeTalent gates a pair
 * by battle position and the allowed talent levels. doUpgradeTalent copies the master's talent
 * level and consume id to the player while keeping the player's trained attribute totals.
 * createMasterConsume reads learning costs from the negotiate config and scales two of them by
 * skill values.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

[System.Serializable]
public class RoleUpgradeTalent
{
    public int roleId = 0;//玩家ID
    /// <summary>
    /// Stays 0 until setPlayerUpgradeTalentLastMasterId is called for this player.
    /// </summary>
    public int lastUpgradeMasterId = 0;//最后一次升级师父的ID
    /// <summary>
    /// Holds one progress entry per master, and addUpgradeTalentPercent adds an entry only when
    /// none exists for that master.
    /// </summary>
    public List<MasterUpgradeTalent> MasterList = new List<MasterUpgradeTalent>();//师父的学习升级过程
 
}

[System.Serializable]
public class MasterUpgradeTalent
{    
    public int roleId = 0;//师父队员ID
    /// <summary>
    /// addUpgradeTalentPercent clamps only the top end of this value, at 100.
    /// </summary>
    public int progress = 0;//升级百分比进度
}

[System.Serializable]
public class MasterConsumeConfig {
    public int wp2 = 0;//二级热情消耗
    public int wp3 = 0;//三级热情消耗
    public int money = 0;//金钱消耗
    public float time = 0f;//时间消耗
}
public static class UpgradeTalentManage
{
    public static List<RoleUpgradeTalent> roleUpgradeTalentList
    {
        get
        {
            // Returns the club's list itself, so records added here are stored in ClubController.
            return ClubController.singleton.roleUpgradeTalentList;
        }
    }

    /// <summary>
    /// 获取师父的升级进度百分比 playerId 是徒弟的ID , masterId是师父的ID 
    /// </summary>
    /// <param name="playerId"></param>
    /// <param name="masterId"></param>
    public static int getUpgradeTalentPercent(int playerId, int masterId)
    {
        foreach(RoleUpgradeTalent _rut in roleUpgradeTalentList)
        {
            if(_rut.roleId == playerId)
            {
                foreach(MasterUpgradeTalent _mut in _rut.MasterList)
                {
                    if(_mut.roleId == masterId)
                    {
                        return _mut.progress;
                    }
                }
            }
        }
        // 0 when either the player record or the master entry is missing.
        return 0;
    }
    /// <summary>
    /// 获取对应的徒弟记录
    /// </summary>
    /// <param name="playerId"></param>
    /// <returns></returns>
    public static RoleUpgradeTalent getPlayerUpgradeTalent(int playerId)
    {
        foreach (RoleUpgradeTalent _rut in roleUpgradeTalentList)
        {
            if (_rut.roleId == playerId)
            {
                return _rut;
            }
        }
        // Creates and stores a record on the first lookup, so this getter never returns null but
        // can grow the shared list. The last-master setter and getter both rely on this.
        RoleUpgradeTalent rut = new RoleUpgradeTalent();
        rut.roleId = playerId;
        roleUpgradeTalentList.Add(rut);
        return rut;
    }
	// 设置最后一次玩家学习的师父ID
    public static void setPlayerUpgradeTalentLastMasterId(int playerId, int masterId)
    {
        RoleUpgradeTalent rut = getPlayerUpgradeTalent(playerId);
        rut.lastUpgradeMasterId = masterId;        
    }

    // 返回最后一次玩家学习的师父ID
    public static int getPlayerUpgradeTalentLastMasterId(int playerId)
    {
        RoleUpgradeTalent rut = getPlayerUpgradeTalent(playerId);
        return rut.lastUpgradeMasterId;    
    }
    /// <summary>
    /// 获取师父的升级对应的徒弟记录
    /// </summary>
    /// <param>playerId 徒弟的ID</param>
    /// <param>masterId 师父的ID</param>
	public static MasterUpgradeTalent getMasterUpgradeTalent(int playerId, int masterId)
    {
        foreach (RoleUpgradeTalent _rut in roleUpgradeTalentList)
        {
            if (_rut.roleId == playerId)
            {
                foreach (MasterUpgradeTalent _mut in _rut.MasterList)
                {
                    // 找到辅助模块
                    if (_mut.roleId == masterId)
                    {
                        return _mut;
                    }
                }
            }
        }
        // Unlike getPlayerUpgradeTalent, this lookup creates nothing and returns null when the
        // entry is missing.
        return null;
    }

    /// <summary>
    /// 创建消耗
    /// </summary>
    /// <param name="roleId"></param>
    /// <returns></returns>
    public static MasterConsumeConfig createMasterConsume(int roleId) {
        MasterConsumeConfig masterConsumeConfig = new MasterConsumeConfig();
        JSONNode json = NegotiateManage.getNegotiateNode(roleId);
        // The workpoint fields are 'a-b' strings, and only the number after the first '-' is used,
        // so '2-30' yields 30.
        masterConsumeConfig.wp2 = int.Parse(json["learn_workpoints_2_expend"].ToString().Split('-')[1]);
        // wp3 and money are scaled by 1 plus a skill value and then rounded, so 30 with a skill
        // value of 0.2 gives 36. wp2 and time are taken unscaled.
        masterConsumeConfig.wp3 = Mathf.RoundToInt(int.Parse(json["learn_workpoints_3_expend"].ToString().Split('-')[1]) * (1+SkillManage.getSkillValue(47)));
        masterConsumeConfig.money = Mathf.RoundToInt(json["learn_price_expend"].AsInt * (1 + SkillManage.getSkillValue(113)));
        masterConsumeConfig.time = json["learn_time_expend"].AsFloat;
        return masterConsumeConfig;
    } 

    /// <summary>
    /// 添加师父升级进度      playerId徒弟ID ，masterId师父ID
    /// </summary>
    public static int addUpgradeTalentPercent(int playerId, int masterId, int add)
    {
        MasterUpgradeTalent _mut = getMasterUpgradeTalent(playerId, masterId);
        // When the entry is missing, the player record and master entry are found or created in
        // turn, so the first call for a new pair still stores its progress.
        if (_mut == null)
        {
            RoleUpgradeTalent _rut = null;
            foreach (RoleUpgradeTalent t in roleUpgradeTalentList)
            {
                if (t.roleId == playerId)
                {
                    _rut = t;
                    break;
                }
            }
            if (_rut == null)
            {
                _rut = new RoleUpgradeTalent();
                _rut.roleId = playerId;
                roleUpgradeTalentList.Add(_rut);
            }
            foreach (MasterUpgradeTalent t in _rut.MasterList)
            {
                if (t.roleId == masterId)
                {
                    _mut = t;
                    break;
                }
            }
            if (_mut == null)
            {
                _mut = new MasterUpgradeTalent();
                _mut.roleId = masterId;
                _rut.MasterList.Add(_mut);
			}
			
			
        }
        _mut.progress += add;
        // Only the upper end is clamped: 90 + 25 gives 100.
        if (_mut.progress > 100)
        {
            _mut.progress = 100;
        }
        return _mut.progress;
    }
    /// <summary>
    /// 升级天赋
    /// </summary>
    /// <param name="roleId"></param>
    /// <param name="masterId"></param>
    /// <param name="isReplaceTalent">是否替换战术</param>
    public static void doUpgradeTalent(int roleId, int masterId, bool isReplaceTalent)
    {
        RoleAttribute player = ClubController.singleton.getRoleAttributeByRoleId(roleId, RoleType.player);
        RoleAttribute master = ClubController.singleton.getRoleAttributeByRoleId(masterId, RoleType.player); 
        // 如果拥有战术替换
        if (isReplaceTalent) {
            // Only the first tactic slot is replaced.
            player.tacticsList[0] = master.tacticsList[0];
        }
        
        // The old totals, base plus trained points, are taken before talentLevel and the consume
        // id change, then compared with the base values read afterwards.
        List<float> oldPlayerAtt = player.getLevelAttributeList(0);
        // 赋予老点数
        for (int i = 0; i < 4; i++)
        {
            oldPlayerAtt[i] += player.attTrainList[i];
        }

        player.talentLevel = master.talentLevel;
        player.setMasterConsumeId(master.masterConsumeId);
        
        List<float> newPlayerAtt = player.getLevelAttributeList(0);
        
        // 赋予学习点数
        for (int i = 0; i < 4; i++)
        {
            // Trained points become whatever the new base falls short of the old total, so none of
            // the first four attribute totals drops. For example, an old base of 50 plus 8 trained
            // gives 58; a new base of 55 leaves 3 trained, while a new base of 60 resets trained
            // to 0.
            if (newPlayerAtt[i] >= oldPlayerAtt[i]) {
                player.attTrainList[i] = 0;
            }else{
                player.attTrainList[i] = oldPlayerAtt[i] - newPlayerAtt[i];
            }
        }
    }
    /// <summary>
    /// 只是检测是否相应的条件和师徒之间的关系
    /// </summary>
    public static bool isCanUpgradeTalent(int playerId, int masterId)
    {
        RoleAttribute player = ClubController.singleton.getRoleAttributeByRoleId(playerId, RoleType.player);
        RoleAttribute master = ClubController.singleton.getRoleAttributeByRoleId(masterId, RoleType.player);
        // If either id is unknown, a tip is shown and the check fails before the attribute
        // overload runs.
        if (player == null || master == null)
        {
            TipsManage.showDisappearTips("升级天赋-未知道对应的队员!", 1.5f);
            return false;
        }
        return isCanUpgradeTalent(player, master);
    }

    /// <summary>
    /// 只是检测是否相应的条件和师徒之间的关系
    /// </summary>
    public static bool isCanUpgradeTalent(RoleAttribute playerAttribute, RoleAttribute masterAttribute)
    {
        // 目前不处理职位不一样的情况
        if (playerAttribute.battlePosId != masterAttribute.battlePosId)
        {
            TipsManage.showDisappearTips("升级天赋-对应的战斗位置不一致!", 1.5f);
            return false;
        }

        // upgradeTalentConfig maps the player's current talent level to the talent levels it may
        // move to, and the master's talent level must be one of them.
        List<int> _talentList = CommonManage.upgradeTalentConfig[playerAttribute.talentLevel];

        if (!_talentList.Contains(masterAttribute.talentLevel))
        {
            TipsManage.showDisappearTips("升级天赋-不在对应的升级天赋列表等级里!", 1.5f);
            return false;
        }
        return true;
    }


}
