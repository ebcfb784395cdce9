/// <summary>
/// 红点种类
/// </summary>
public enum redPointType
{
    UnlockBusinessActivities,
    UnlockSponsor,
    UnlockSpecialTraining,
    UnlockTactics,
    UnlockPlayer,
    NewUnlockUpgradeTalent,
    UnlockCupMatch,
    UnlockLeaguMatch,
    NewRecruitPlayer,
    NewRecruitStaff,
    UnlockRoom,
    NewCanUseItem,
    UnlockWebcast,
    NewManagerSkill,
    NewRewardAims,
    NewUnlockHero,
    UnlockEquipment
}
