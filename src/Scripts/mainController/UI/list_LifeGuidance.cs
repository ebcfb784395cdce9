/*
 * Shows one habit row in the life-guidance list, with its name, description, icons and
 * manage-point cost. On click it either refuses with a tip when the good-habit lock limit is
 * reached, or stores the habit as clubController.lastCommunicateHabit and tells UI_LifeGuidance
 * the choice is made.
 */
using UnityEngine;
using UnityEngine.UI;

public class list_LifeGuidance : UI_Base 
{
    private RoleHabit habit;
    public habit_config attribute;
    public Image iconImage;
    public Image icon1Image;
    public Text nameText;
    public Text descText;
    public Text consumeManageCountText;
    private UI_LifeGuidance ui_LifeGuidance;
    private RoleAttribute roleAttribute;
    public bool canSelected = true;

    /// <summary>
    /// 初始化数据
    /// </summary>
    public void initWithData(RoleAttribute _roleAttribute, RoleHabit _habit,UI_LifeGuidance _ui)
    {
        habit = _habit;
        ui_LifeGuidance = _ui;
        roleAttribute = _roleAttribute;

        int lockCount = HabitManage.getGoodHabitLockedCount(roleAttribute.habitList);
        // The config depends on how many good habits the role already has locked, so the row
        // reflects the lock count at build time.
        attribute = HabitManage.getHabitConfig(habit, lockCount);

        nameText.text = attribute.getShowName();
        descText.text = HabitManage.getHabitDesc(habit);

        RoleAnimation staff = clubController.getWillWorkStaff();
        // Cost = consume_manage_count × level^0.6 × (1 + skill value), rounded. Skill 112 is read
        // from the staff stored by getWillWorkStaff, so that staff must already be set. For
        // example, count 10 at level 32 (32^0.6 = 8) with skills of 0.25 gives 100.
        float skillValue = SkillManage.getSkillValue(112, staff.roleInfo.attribute) + SkillManage.getSkillValue(24, null);
        int consumePower = Mathf.RoundToInt(attribute.consume_manage_count * Mathf.Pow(roleAttribute.level, 0.6f) * (1 + skillValue));

        consumeManageCountText.text = consumePower.ToString();


        if (attribute.isGood)
        {
            GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/Panel9_3_2");
        }

        iconImage.gameObject.SetActive(false);
        icon1Image.gameObject.SetActive(false);
        // Both icons start hidden, and icon1 is shown only for habits that are not good.
        if(attribute.file_icon != null)
        {
            iconImage.gameObject.SetActive(true);
            iconImage.sprite = attribute.file_icon;
        }
        if(attribute.file_icon1 != null && attribute.isGood == false)
        {
            icon1Image.gameObject.SetActive(true);
            icon1Image.sprite = attribute.file_icon1;
        }
    }

    public void onClick()
    {
        if(canSelected == false)
        {
            return;
        }
        // A good habit that is not locked is refused once the locked count has reached
        // lockGoodHabitCount. Tip 38 shows at exactly two locked; otherwise tip 28 shows for a
        // limit of 0 and tip 37 for a limit of 1.
        if(attribute.isGood == true && attribute.isLock == false && HabitManage.getGoodHabitLockedCount(roleAttribute.habitList) >= HabitManage.lockGoodHabitCount)
        {
            if(HabitManage.getGoodHabitLockedCount(roleAttribute.habitList) == 2)
            {
                TipsManage.showDisappearTips(38);
            }
            else
            {
                if (HabitManage.lockGoodHabitCount == 0)
                {
                    TipsManage.showDisappearTips(28);
                }
                else if (HabitManage.lockGoodHabitCount == 1)
                {
                    TipsManage.showDisappearTips(37);
                }
            }
            return;
        }
        clubController.lastCommunicateHabit = habit;
        ui_LifeGuidance.showSelectComplete();
    }
}
