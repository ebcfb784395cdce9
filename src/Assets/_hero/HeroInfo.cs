/*
 * Fills a hero card in the UI from a heroStatus, or from a RoleHero that carries one, and repaints
 * it as the card is selected in a LineupSimulator. initData loads the name, role icon, head
 * sprites and a strengthen/weaken arrow. It then paints one icon and value per attribute, tinting
 * only the attribute named by changeType. select and unSelect redo that tinting for the selection
 * state and report to the simulator, so setSimulator has to be called first for clicks to do
 * anything. The color setters only change fields read by later painting, so they must be called
 * before initData.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

#region HeroInfo
public class HeroInfo : MonoBehaviour
{
    /// <summary>
    /// Shown only when status is nonzero; initData swaps its sprite between two arrow sprites by
    /// the sign of status.
    /// </summary>
    public Image strengthenOrWeaken;                //显示强化或者弱化图标

    public Text heroNameText;                       //显示英雄名称
    public Image headImage;                         //显示大头像
    public Image smallHeadImage;                    //显示小头像
    public Image battlePosImage;                    //显示位置头像
    public Image proficiencyImage;                  //显示相性
    public Image[] attributeTypeImageList;          //显示属性类型
    public Text[] attributeTypeTextList;            //显示属性数值

    /// <summary>
    /// The strengthen and weaken colors start with the outline equal to the fill;
    /// setStrengthenColor and setWeakenColor replace both at once.
    /// </summary>
    private Color strengthenColor = new Color32(12, 255, 00, 255);
    private Color strengthenOutlineColor = new Color32(12, 255, 00, 255);

    private Color weakenColor = new Color32(255, 83, 83, 255);
    private Color weakenOutlineColor = new Color32(255, 83, 83, 255);

    /// <summary>
    /// Fill for attributes not named by changeType; initData and unSelect read it, but select
    /// paints a fixed brown instead.
    /// </summary>
    private Color32 defaultColor = new Color32(255, 255, 255, 255);

    public GameObject selectedBG;       //显示被选中状态

    public heroStatus heroStatus;       //英雄数据
    public RoleHero roleHero;           //英雄数据
    /// <summary>
    /// Replaced with heroStatus.getAttributeList() on each initData, select and unSelect; its
    /// enumeration order decides which image and text slot each attribute lands in.
    /// </summary>
    public Dictionary<int, int> attributeDict = new Dictionary<int, int>(); //变动的属性

    public LineupSimulator simulator;

    //显示英雄擅长信息
    public GameObject ProficiencyStatisticsGO;
    public GameObject ProficiencyStatisticsContent;
    public GameObject ProficiencyStatisticsOneWidget;
    public Text noneTexingTipsText;
    private bool isInitProficiencyStatistics = false;

    /// <summary>
    /// Toggled by onClick through select and unSelect.
    /// </summary>
    public bool isSelected = false;
    public bool isSubmitSelected = false;

    #region 静态方法，方便获取英雄头像
    /// <summary>
    /// The resource path is the hero id appended with no separator, so hero 12 loads
    /// "UI/champion/hero_pic12"; Resources.Load returns null when no sprite exists at that path.
    /// </summary>
    public static Sprite getBigHeroHead(int heroId)
    {
        return Resources.Load<Sprite>("UI/champion/hero_pic" + heroId);
    }

    public static Sprite getSmallHeroHead(int heroId)
    {
        return Resources.Load<Sprite>("UI/champion/head" + heroId);
    }

    /// <summary>
    /// The battle head uses the small head path with "_1" appended, so hero 12 loads
    /// "UI/champion/head12_1".
    /// </summary>
    public static Sprite getBattleHeroHead(int heroId)
    {
        return Resources.Load<Sprite>("UI/champion/head" + heroId + "_1");
    }

    //获取属性类型图标
    public static Sprite getAttributeTypeSprite(int attributeType)
    {
        return Resources.Load<Sprite>("UI/Icon_hero3_" + attributeType);
    }
    #endregion

    /// <summary>
    /// Reads roleHero.heroId before anything else, so roleHero must already refer to a hero; a hero
    /// id of 0 there hides the proficiency icon.
    /// </summary>
    public void initData(heroStatus hero)
    {
        heroStatus = hero;

        if (roleHero.heroId == 0 && proficiencyImage != null)
        {
            proficiencyImage.gameObject.SetActive(false);
        }

        //初始化英雄名字
        if ((bool)heroNameText)
        {
            // The name is looked up in HeroManage.config by hero id and then translated through
            // CommonManage.getLanguageByID.
            heroNameText.text = CommonManage.getLanguageByID(HeroManage.config[hero.heroId]["L_hero_name"], "");
        }

        //初始化战斗位置
        if ((bool)battlePosImage)
        {
            ResManage.setBattlePosImage(HeroManage.config[hero.heroId]["hero_role"], battlePosImage);
        }

        //初始化英雄头像
        if ((bool)headImage)
        {
            headImage.sprite = getBigHeroHead(hero.heroId);
        }

        // As with the other widgets here, a Unity object converts to false when unassigned or
        // destroyed, so any widget left empty in the prefab is skipped.
        if ((bool)smallHeadImage)
        {
            smallHeadImage.sprite = getSmallHeroHead(hero.heroId);
        }

        if ((bool)strengthenOrWeaken)
        {
            // The sign of status picks the arrow: 0 hides it, a positive value shows Arrow10_1 and
            // a negative value shows Arrow10_2.
            if (hero.status == 0)
            {
                strengthenOrWeaken.gameObject.SetActive(false);
            }
            else if (hero.status > 0)
            {
                strengthenOrWeaken.gameObject.SetActive(true);
                strengthenOrWeaken.sprite = Resources.Load<Sprite>("UI/Arrow10_1");
            }
            else if (hero.status < 0)
            {
                strengthenOrWeaken.gameObject.SetActive(true);
                strengthenOrWeaken.sprite = Resources.Load<Sprite>("UI/Arrow10_2");
            }
        }

        // Slots are filled in the dictionary's order, one per entry, so attributeTypeImageList and
        // attributeTypeTextList both need at least as many elements as getAttributeList returns;
        // an empty image list skips the attribute display entirely.
        if (attributeTypeImageList.Length > 0)
        {
            int i = 0;
            attributeDict = hero.getAttributeList();

            //显示头像上的属性
            foreach (KeyValuePair<int, int> kvp in attributeDict)
            {
                attributeTypeImageList[i].sprite = ResManage.getLineUpAttributeTypeSprite(kvp.Key);
                attributeTypeTextList[i].text = kvp.Value.ToString();

                //如果发生的属性的变化的话
                if (hero.status != 0 && hero.changeType == kvp.Key)
                {
                    // Only the entry whose key equals changeType is tinted, and only when status
                    // is nonzero. Example: status 2, changeType 3, attributes {1:40, 3:55} gives
                    // slot 0 defaultColor with outlines off and slot 1 strengthenColor with
                    // outlines on.
                    if (hero.status > 0)
                    {
                        //强化显示绿色
                        attributeTypeImageList[i].color = strengthenColor;
                        attributeTypeTextList[i].color = strengthenColor;

                        // Only the image's CircleOutline is checked; the text in the same slot is
                        // then expected to carry one too.
                        if (attributeTypeImageList[i].GetComponent<CircleOutline>() != null)
                        {
                            attributeTypeImageList[i].GetComponent<CircleOutline>().enabled = true;
                            attributeTypeTextList[i].GetComponent<CircleOutline>().enabled = true;
                            attributeTypeImageList[i].GetComponent<CircleOutline>().effectColor = strengthenOutlineColor;
                            attributeTypeTextList[i].GetComponent<CircleOutline>().effectColor = strengthenOutlineColor;
                        }
                        
                    }
                    else
                    {
                        //弱化显示红色
                        attributeTypeImageList[i].color = weakenColor;
                        attributeTypeTextList[i].color = weakenColor;

                        if (attributeTypeImageList[i].GetComponent<CircleOutline>() != null)
                        {
                            attributeTypeImageList[i].GetComponent<CircleOutline>().enabled = true;
                            attributeTypeTextList[i].GetComponent<CircleOutline>().enabled = true;
                            attributeTypeImageList[i].GetComponent<CircleOutline>().effectColor = weakenOutlineColor;
                            attributeTypeTextList[i].GetComponent<CircleOutline>().effectColor = weakenOutlineColor;
                        }
                        
                    }
                }
                else
                {
                    // Attributes that did not change go back to defaultColor and lose their
                    // outline, which clears any tint left on this card by an earlier hero.
                    attributeTypeImageList[i].color = defaultColor;
                    attributeTypeTextList[i].color = defaultColor;

                    if (attributeTypeImageList[i].GetComponent<CircleOutline>() != null)
                    {
                        attributeTypeImageList[i].GetComponent<CircleOutline>().enabled = false;
                        attributeTypeTextList[i].GetComponent<CircleOutline>().enabled = false;
                    }
                    
                }
                i++;
            }
        }
    }

    public void setDefaultColorBrown()
    {
        // This is the same brown that select uses for unchanged attributes. The setters don't
        // repaint anything; they take effect on the next initData or unSelect.
        defaultColor = new Color32(102, 66, 3, 255);
    }

    public void setDefaultColorWhite()
    {
        defaultColor = new Color32(255, 255, 255, 255);
    }

    public void setDefaultColorGray()
    {
        defaultColor = new Color32(158, 166, 194, 255);
    }

    /// <summary>
    /// Replaces both the fill and the outline used for strengthened attributes; like the default
    /// setters, it repaints nothing until the next paint.
    /// </summary>
    public void setStrengthenColor(Color32 strengthenColor, Color32 strengthenOutlineColor)
    {
        this.strengthenColor = strengthenColor;
        this.strengthenOutlineColor = strengthenOutlineColor;
    }

    public void setWeakenColor(Color32 weakenColor, Color32 weakenOutlineColor)
    {
        this.weakenColor = weakenColor;
        this.weakenOutlineColor = weakenOutlineColor;
    }

    //以hero形式初始化
    public void initData(RoleHero roleHero, bool isBigProficiency = false)
    {
        // Must be assigned before initData(heroStatus) below runs, because that method reads
        // roleHero.heroId.
        this.roleHero = roleHero;
        this.heroStatus = roleHero.heroStatus;

        if ((bool)proficiencyImage)
        {
            //显示英雄对应的相性
            Sprite sp;
            // Big cards use the Icon_hero2_ sprite set and other cards use Icon_hero1_, each
            // suffixed with the proficiency value.
            if (isBigProficiency)
            {
                sp = Resources.Load<Sprite>("UI/Icon_hero2_" + roleHero.proficiency);
            }
            else
            {
                sp = Resources.Load<Sprite>("UI/Icon_hero1_" + roleHero.proficiency);
            }
            
            proficiencyImage.sprite = sp;
        }

        // Runs last, so a hero id of 0 hides the proficiency icon that was just set.
        initData(heroStatus);
    }

    public void setSimulator(LineupSimulator simulator)
    {
        this.simulator = simulator;
    }

    public void onClick()
    {
        // Clicks do nothing until setSimulator has supplied a simulator.
        if (simulator == null)
        {
            return;
        }
        if (isSelected)
        {
            unSelect();
            // Clicking a card that is already selected clears the simulator's selection by passing
            // null.
            simulator.selectOneHero(null);
        }
        else
        {
            select();
        }
    }

    /// <summary>
    /// Unlike initData, this method uses the GetComponent&lt;CircleOutline&gt; results without a
    /// check, so every slot's image and text need that component; selectedBG must also be assigned.
    /// </summary>
    public void select()
    {
        isSelected = true;
        simulator.selectOneHero(this);
        selectedBG.SetActive(true);

        int i = 0;
        attributeDict = heroStatus.getAttributeList();

        foreach (KeyValuePair<int, int> kvp in attributeDict)
        {

            if (heroStatus.status != 0 && heroStatus.changeType == kvp.Key)
            {
                if (heroStatus.status > 0)
                {
                    attributeTypeImageList[i].color = strengthenColor;
                    attributeTypeTextList[i].color = strengthenColor;

                    attributeTypeImageList[i].GetComponent<CircleOutline>().enabled = true;
                    attributeTypeTextList[i].GetComponent<CircleOutline>().enabled = true;
                    attributeTypeImageList[i].GetComponent<CircleOutline>().effectColor = strengthenOutlineColor;
                    attributeTypeTextList[i].GetComponent<CircleOutline>().effectColor = strengthenOutlineColor;
                }
                else
                {
                    attributeTypeImageList[i].color = weakenColor;
                    attributeTypeTextList[i].color = weakenColor;

                    attributeTypeImageList[i].GetComponent<CircleOutline>().enabled = true;
                    attributeTypeTextList[i].GetComponent<CircleOutline>().enabled = true;
                    attributeTypeImageList[i].GetComponent<CircleOutline>().effectColor = weakenOutlineColor;
                    attributeTypeTextList[i].GetComponent<CircleOutline>().effectColor = weakenOutlineColor;
                }
            }
            else
            {
                // Unchanged attributes get a fixed brown here, not defaultColor.
                attributeTypeImageList[i].color = new Color32(102, 66, 03, 255);
                attributeTypeTextList[i].color = new Color32(102, 66, 03, 255);

                attributeTypeImageList[i].GetComponent<CircleOutline>().enabled = false;
                attributeTypeTextList[i].GetComponent<CircleOutline>().enabled = false;
            }


            i++;
        }
    }

    /// <summary>
    /// Restores only the fill colors, using defaultColor for unchanged attributes; outlines stay as
    /// select left them. The simulator is not notified here, because onClick does that itself.
    /// </summary>
    public void unSelect()
    {
        isSelected = false;
        selectedBG.SetActive(false);

        int i = 0;
        attributeDict = heroStatus.getAttributeList();
        foreach (KeyValuePair<int, int> kvp in attributeDict)
        {

            if (heroStatus.status != 0 && heroStatus.changeType == kvp.Key)
            {
                if (heroStatus.status > 0)
                {
                    attributeTypeImageList[i].color = strengthenColor;
                    attributeTypeTextList[i].color = strengthenColor;
                }
                else
                {
                    attributeTypeImageList[i].color = weakenColor;
                    attributeTypeTextList[i].color = weakenColor;
                }
            }
            else
            {
                attributeTypeImageList[i].color = defaultColor;
                attributeTypeTextList[i].color = defaultColor;
            }
            i++;
        }
    }

    //将头像移动到合适的位置
    public void moveHeadImageToSuitableY()
    {
        // The head image's local y comes from the hero's "pic_y" config value; x and z are reset
        // to 0.
        headImage.transform.localPosition = new Vector3(0, HeroManage.config[heroStatus.heroId]["pic_y"].AsFloat, 0);
    }

    //显示被禁用或者被选用的标志
    public void showBanStatus()
    {
        // Needs children named "mask" and "BAN" under this card; nothing in this class hides them
        // again, and showPickStatus does not hide BAN.
        this.transform.Find("mask").gameObject.SetActive(true);
        this.transform.Find("BAN").gameObject.SetActive(true);
    }
    public void showPickStatus()
    {
        this.transform.Find("mask").gameObject.SetActive(true);
        this.transform.Find("PICK").gameObject.SetActive(true);
    }
    #region show胜率时，相关信息
    public void showProficiencyStatistics(RoleAttribute attribute)
    {
        // Removes the widgets from any earlier call before rebuilding the list.
        CommonManage.removeAllChild(ProficiencyStatisticsContent);

        // Keyed by roleHero.heroId, so roleHero must have been set through initData(RoleHero).
        Dictionary<int, float> dict = attribute.getHeroProficiencyDict(roleHero.heroId);

        foreach (int _id in dict.Keys) {
            // Non-negative values get a "+" prefix and negative values keep their own sign: 0.25
            // becomes "+25%", 0 becomes "+0%" and -0.5 becomes "-50%".
            string str = "+" + (dict[_id] * 100) + "%";
            if (dict[_id] < 0)
            {
                str = (dict[_id] * 100) + "%";
            }

            // The widget is cloned once per entry. Each clone is activated and parented with
            // worldPositionStays false, so it lays out in the content's local space.
            GameObject go = Instantiate(ProficiencyStatisticsOneWidget);
            go.gameObject.SetActive(true);
            go.transform.SetParent(ProficiencyStatisticsContent.transform, false);
            go.transform.Find("Text").GetComponent<Text>().text = CompetitionManage.getBuffName(_id);
            go.transform.Find("Text_value").GetComponent<Text>().text = str ;
            go.transform.Find("Image").GetComponent<Image>().sprite = ResManage.getBuffSprite(_id);
        }
        // An empty dictionary hides the whole statistics panel and shows the tip text, if one is
        // assigned.
        if (dict.Count == 0)
        {
            ProficiencyStatisticsGO.gameObject.SetActive(false);
            if ((bool)noneTexingTipsText)
            {
                noneTexingTipsText.gameObject.SetActive(true);
            }
        }
        else
        {
            ProficiencyStatisticsGO.gameObject.SetActive(true);
            if ((bool)noneTexingTipsText)
            {
                noneTexingTipsText.gameObject.SetActive(false);
            }
        }
    }
    #endregion
}
#endregion
