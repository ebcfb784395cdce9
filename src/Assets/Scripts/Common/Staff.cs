/*
 * A staff role whose work cycle turns one randomly chosen entry of its work_points into a club
 * ability gain. workOnce resets the work timer and sets the next cycle's length from the staff
 * type's configured hours and skill values. It then picks a point type, doubles the amount on a
 * critical state, adds per-type skill bonuses, applies the result to the club controller and shows
 * it. The action-record overrides keep only sit-down time, stored as office time.
 */
using UnityEngine;
using System.Collections.Generic;

public class Staff : BaseRole
{
    public override void initWithData(RoleAnimation ani)
    {
        base.initWithData(ani);
    }

    #region 员工上班做事

    /// <summary>
    /// 上班做一次事
    /// </summary>
    public override void workOnce()
    {
        StaffTypeConfig config = CommonManage.getStaffTypeConfig(attribute.staffType);

        //助理，教练和领袖特有的技能加成
        float skillAdd = 0;
        switch (attribute.staffType)
        {
            case RoleStaffType.assistant:
                skillAdd = SkillManage.getSkillValue(142);
                break;
            case RoleStaffType.coach:
                skillAdd = SkillManage.getSkillValue(143);
                break;
            case RoleStaffType.leader:
                skillAdd = SkillManage.getSkillValue(144);
                break;
        }

        attribute.workTime = 0;
        // Cycle length is hour length × configured hours × (1 − skill 4 + type bonus); for example
        // 10 × 2 × (1 − 0.1 + 0) = 18.
        attribute.workOnceTime = ClubController.eachHourTime * config.workTime * (1 - SkillManage.getSkillValue(4) + skillAdd);

        //伴随的效果随机
        List<int> pointList = new List<int>();
        // Keys are point types and values the base amounts; if the result has no entries, the list
        // stays empty and indexing it throws.
        Dictionary<int, int> dic = CommonManage.splitString(attribute.work_points);
        foreach (var item in dic)
        {
            pointList.Add(item.Key);
        }
        // Random.Range with int bounds excludes the upper bound, so each key has an equal chance.
        int randomPoint = pointList[Random.Range(0, pointList.Count)];

        //暴击状态下的work效果加成
        int addNumber = dic[randomPoint];
        if (attribute.workCrit)
        {
            // Doubling happens before the skill bonus, so the bonus is not doubled: base 3 with
            // bonus 2 gives 8 on a crit.
            addNumber *= 2;
        }

        // Point types 1, 2 and 3 go to organization, guide and manage ability; any other key adds
        // nothing but is still shown.
        switch (randomPoint)
        {
            case 1:
                switch (attribute.staffType)
                {
                    case RoleStaffType.assistant:
                        addNumber += (int)SkillManage.getSkillValue(5);
                        break;
                    case RoleStaffType.leader:
                        addNumber += (int)SkillManage.getSkillValue(10);
                        break;
                }
                clubController.addOrganizationAbility(addNumber);
                break;
            case 2:
                switch (attribute.staffType)
                {
                    case RoleStaffType.assistant:
                        addNumber += (int)SkillManage.getSkillValue(6);
                        break;
                    case RoleStaffType.coach:
                        addNumber += (int)SkillManage.getSkillValue(7);
                        break;
                }
                clubController.addGuideAbility(addNumber);
                break;
            case 3:
                switch (attribute.staffType)
                {
                    case RoleStaffType.coach:
                        addNumber += (int)SkillManage.getSkillValue(8);
                        break;
                    case RoleStaffType.leader:
                        addNumber += (int)SkillManage.getSkillValue(9);
                        break;
                }
                clubController.addManageAbility(addNumber);
                break;
        }
        //显示结果
        if (attribute.workCrit)
        {
            // A crit is shown as two popups of half the total each, using integer division, with
            // the second shown half a second later via the role animation's coroutine.
            showAddWorkPoint(randomPoint, addNumber / 2, 1);
            roleAnimation.StartCoroutine(CommonManage.DelayToInvokeDo(() =>
            {
                showAddWorkPoint(randomPoint, addNumber / 2, 2);
            }, 0.5f));
        }
        else
        {
            showAddWorkPoint(randomPoint, addNumber, 0);
        }

        uiController.uitop.updateAttributeShow();
    }

    #endregion

    #region 俱乐部员工闲置时间统计

    public override void setActionRecordTime(ActionType type, float tm)
    {
        if (type == ActionType.sitdown)
        {
            // Only sit-down time is recorded; other action types are ignored.
            attribute.officeTime = tm;
        }
    }

    public override float getActionRecordTime(ActionType type)
    {
        float tm = 0;
        if (type == ActionType.sitdown)
        {
            // Any other type reads back as 0.
            tm = attribute.officeTime;
        }
        return tm;
    }

    #endregion
}
