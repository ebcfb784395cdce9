/*
 * Binds one roster row to a RoleAttribute and passes clicks on to whichever of three panels it was
 * given. The role and talent panels come through initWithData and the hero-pool panel through
 * setUI_HeroPool. select and unSelect only swap the background sprite and the nickname outline
 * color, so the owner must call them to keep the highlight in step with clicks.
 */
using UnityEngine;
using UnityEngine.UI;

public class list_player_10 : UI_Base
{
    public Text nicknameText;
    public Image posImage;
    public Text levelText;
    public Image talentImage;
    public Transform player_head;
    public Image bgImage;
    public Sprite selectSprite;
    public Sprite unSelectSprite;

    public RoleAttribute attribute;
    private UI_Role ui_Role;
    private UI_UpgradeTalent ui_UpgradeTalent;
    private UI_HeroPool ui_HeroPool;
    private System.Action<int> refreshList;

    /// <summary>
    /// Outline colors that select and unSelect apply to the nickname's CircleOutline.
    /// </summary>
    Color32 selectColor = new Color32(200, 127, 0, 255);
    Color32 unSelectColor = new Color32(7, 145, 210, 255);

    public void initWithData(RoleAttribute _attribute, UI_Role _ui_Role, UI_UpgradeTalent ui_UpgradeTalent = null)
    {
        attribute = _attribute;
        ui_Role = _ui_Role;
        this.ui_UpgradeTalent = ui_UpgradeTalent; 
        player_head.GetComponent<player_head>().initWithData(attribute);
        nicknameText.text = attribute.nickname;
        levelText.text = CommonManage.getLevelString(attribute.level);

        ResManage.setBattlePosImage(attribute.battlePosId, posImage);
        talentImage.sprite = ResManage.getLevelSprite(attribute.talentLevel);
        
        // Attaches the new-recruit red point for this roleid at a fixed local offset, scaled to
        // 0.8.
        RedPointManage.checkGORedPoint(transform, redPointType.NewRecruitPlayer, new Vector3(105,31,0), attribute.roleid, 0.8f);
    }

    public void setUI_HeroPool(UI_HeroPool ui_HeroPool)
    {
        this.ui_HeroPool = ui_HeroPool;
    }

    public void select()
    {
        bgImage.sprite = selectSprite;
        nicknameText.GetComponent<CircleOutline>().effectColor = selectColor;
    }

    public void unSelect()
    {
        bgImage.sprite = unSelectSprite;
        nicknameText.GetComponent<CircleOutline>().effectColor = unSelectColor;
    }

    /// <summary>
    /// Each attached panel is checked on its own. A panel reloads only when its current selection
    /// is a different RoleAttribute reference, so clicking the already selected row does no work.
    /// </summary>
    public void onClick()
    {
        if (ui_Role != null && attribute != ui_Role.attribute)
        {
            ui_Role.initData(attribute);
        }
        if (ui_UpgradeTalent != null && attribute != ui_UpgradeTalent.currentSelectPlayerAttribute)
        {
            ui_UpgradeTalent.showMasterListByPlayer(attribute);
        }
        if (ui_HeroPool != null && attribute != ui_HeroPool.getCurrentSelectPlayerAttribute())
        {

            ui_HeroPool.showHeroPoolByPlayer(attribute); 

           
        }
    }

    public void refresh(bool t)
    {
        if (t)
        {
            refreshList(0);

        }
    }


    /// <summary>
    /// Rewrites only the level label from the stored attribute, for when the level changes and the
    /// rest of the row stays bound.
    /// </summary>
    public void updateLevel()
    {
        levelText.text = CommonManage.getLevelString(attribute.level);
    }
    
}
