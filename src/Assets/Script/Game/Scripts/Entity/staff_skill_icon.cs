/*
 * Drives one staff-skill button that has two modes. When a click callback is set, the button only
 * reports clicks to that callback, and showGray can block those clicks. Without a callback, clicks
 * change the shared StaffSkillInfo directly: they toggle the skill in or out of the in-use list,
 * or offer to unlock it for organization points. Hovering shows a shared tips panel, which
 * setTipsObject must supply before any pointer event arrives.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class staff_skill_icon : MonoBehaviour
{
    public Text consumePointText;
    public Image iconImage;
    public Animator animator;

    private GameObject tipsObject;
    public int skillId;
    private StaffSkillInfo skillInfo;
    private int consumePoint;
    private RoleAttribute attribute;
    private bool isUnlockLock;
    private bool isUse;
    private Action<staff_skill_icon> clickCallBack;
    private Text useStaffSkillCountText;
    private bool canClickUse = true;

    /// <summary>
    /// Reads the in-use and unlocked state from the role's StaffSkillInfo and jumps the animator to
    /// the matching end frame (normalized time 1), so no transition plays on first display.
    /// </summary>
    public void initData(int id, RoleAttribute attribute)
    {
        skillId = id;
        skillInfo = attribute.getStaffSkillInfo();
        iconImage.sprite = ResManage.getStaffSkillSprite(id);
        JSONNode json = SkillManage.staffSkillConfigList[skillId];
        consumePoint = json["skill_unlock_price"].AsInt;
        if (consumePointText)
        {
            consumePointText.text = consumePoint.ToString();
        }
        isUse = skillInfo.isUseSkill(skillId);
        isUnlockLock = skillInfo.isUnlockSkill(skillId);
        if (animator)
        {
            if (isUse)
            {
                animator.Play("StaffSkill_select", 0, 1);
            }
            else if (isUnlockLock)
            {
                animator.Play("StaffSkill_lock", 0, 1);
            }
            else
            {
                animator.Play("StaffSkill_lock_S", 0, 1);
            }
        }
        // The same three handlers are assigned again on every call, which replaces rather than
        // stacks them.
        EventTriggerListener.Get(gameObject).onEnter = showTipsInfo;
        EventTriggerListener.Get(gameObject).onExit = unShowTipsInfo;
        EventTriggerListener.Get(gameObject).onClick = onClick;
    }


    public void setTipsObject(GameObject tipsObject)
    {
        this.tipsObject = tipsObject;
    }

    public void setOnClickCallBack(Action<staff_skill_icon> callBack)
    {
        clickCallBack = callBack;
    }

    public void setShowUseStaffSkillCountText(Text text)
    {
        useStaffSkillCountText = text;
    }

    /// <summary>
    /// With a callback set, only canClickUse is checked, so showGray/showNormal matter only in
    /// callback mode.
    /// </summary>
    public void onClick(GameObject go, PointerEventData eventData)
    {
        if (clickCallBack != null)
        {
            if (!canClickUse)
            {
                return;
            }
            clickCallBack(this);
            return;
        }

        if (isUse)
        {
            // The last skill in use cannot be removed, so at least one skill always stays selected
            // through this path.
            if (skillInfo.useStaffSkillList.Count == 1)
            {
                TipsManage.showDisappearTips(56);
                return;
            }
            isUse = false;
            if (skillInfo.useStaffSkillList.Contains(skillId))
            {
                skillInfo.useStaffSkillList.Remove(skillId);
            }
            animator.Play("StaffSkill_lock", 0, 1);
        }
        else if (isUnlockLock && !isUse)
        {
            // A count above 2 means three are already in use, which matches the "/3" shown below.
            if (skillInfo.useStaffSkillList.Count > 2)
            {
                TipsManage.showDisappearTips(57);
                return;
            }
            isUse = true;
            if (!skillInfo.useStaffSkillList.Contains(skillId))
            {
                skillInfo.useStaffSkillList.Add(skillId);
            }
            animator.Play("StaffSkill_select", 0, 0);
        }
        else if (!isUnlockLock)
        {
            // A locked skill asks for confirmation with its unlock price only when
            // isUnlockCondition passes; otherwise it shows a plain notice with no confirm action.
            if (isUnlockCondition())
            {
                TipsManage.showConfirmTips(58, submitUnlock, consumePoint.ToString());
            }
            else
            {
                TipsManage.showConfirmTips(TipsManage.getTipsIdString(59), null);
            }
        }

        // Runs after every branch except the early returns, so the counter also refreshes after an
        // unlock prompt, even though the list has not changed then.
        if (useStaffSkillCountText)
        {
            useStaffSkillCountText.text = skillInfo.useStaffSkillList.Count + "/3";
        }
    }

    //提交解锁请求
    private void submitUnlock(bool t)
    {
        if (consumePoint > ClubController.singleton.OrganizationAbility)
        {
            TipsManage.showDisappearTips(5);
            return;
        }
        ClubController.singleton.addOrganizationAbility(-consumePoint);
        UIController.singleton.uitop.updateAttributeShow();
        animator.Play("StaffSkill_lock", 0, 0);
        isUnlockLock = true;
        if (!skillInfo.unlockStaffSkillList.Contains(skillId))
        {
            skillInfo.unlockStaffSkillList.Add(skillId);
        }
    }

    public void updateTipsInfo()
    {

        JSONNode json = SkillManage.staffSkillConfigList[skillId];
        tipsObject.transform.Find("root/Text_name").GetComponent<Text>().text = CommonManage.getLanguageByID(json["L_staff_skill_name"]);
        tipsObject.transform.Find("root/Text_time").GetComponent<Text>().text = CommonManage.getLanguageByIDAndReplace("UI_words_608", json["staff_skill_time"]);
        Text descText = tipsObject.transform.Find("root/Text_desc").GetComponent<Text>();
        string text = CommonManage.getLanguageByID((string)json["L_staff_skill_des"]);
        string lastDes = "";
        if (clickCallBack == null)
        {
            if (isUse)
            {
                lastDes = "\n" + CommonManage.getLanguageByID("UI_words_610");
            }
            else if (isUnlockLock)
            {
                lastDes = "\n" + CommonManage.getLanguageByID("UI_words_611");
            }
            else
            {
                lastDes = "\n" + CommonManage.getLanguageByID("UI_words_609");
            }
        }
        text += lastDes;

        for (int i = 1; i <= 5; i++)
        {
            float value = Mathf.Abs(json["s" + i].AsFloat);
            string valueText = value.ToString();
            if (Mathf.Abs(value) < 1)
            {
                valueText = (value * 100) + "%";
            }
            text = text.Replace("{s" + i + "}", valueText);
        }
        descText.text = text;
        tipsObject.transform.Find("root").GetComponent<Animator>().Play("StaffSkill_tips", 0, 0);
        // Grows the background to fit the description: 65 units for the fixed rows plus the text's
        // preferred height.
        tipsObject.transform.Find("root/BG").GetComponent<RectTransform>().sizeDelta = new Vector2(170, 65 + descText.preferredHeight);
    }

    public void showTipsInfo(GameObject go, PointerEventData eventData)
    {
        AudioCenter.playSound("tap2");
        tipsObject.gameObject.SetActive(true);
        // Puts the panel 120 units to the left of the hovered icon, in the icon's local space.
        tipsObject.transform.localPosition = go.transform.localPosition + new Vector3(-120, 0, 0);
        updateTipsInfo();
    }

    public void unShowTipsInfo(GameObject go, PointerEventData eventData)
    {
        tipsObject.gameObject.SetActive(false);
    }

    public void showGray()
    {
        canClickUse = false;
        GetComponent<Image>().material = Resources.Load<Material>("Materials/Gray");
    }

    public void showNormal()
    {
        canClickUse = true;
        GetComponent<Image>().material = null;
    }

    //是否可以解锁技能
    private bool isUnlockCondition()
    {
        // Unlocking is gated only by this CompetitionManage check, which is passed 39.
        if (CompetitionManage.isCanSignUpMatch(39))
        {
            return true;
        }



        return false;
    }

}
