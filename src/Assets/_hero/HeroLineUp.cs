/*
 * Renders entries from the "lineup" config table, each addressed by a 1-based lineup id.
 * HeroLineUp fills a static description row. HeroLineUpEffectNode parses a lineup's demand string
 * into either an attribute type with a threshold or a pair of hero ids. It starts hidden and is
 * shown or hidden by the matching updateStatus overload. Hovering it shows a HeroLineUpTips popup
 * that it finds or creates under a parent transform and shares with nodes under the same parent.
 * In every class, the lineup_hide, lineup_type and proficiency_effcet fields choose the branches,
 * and lineup_demand is split on '_'.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HeroLineUp : MonoBehaviour
{
    public Image iconImage;
    public Image attributeTypeImage;

    public Text conditionText;
    public Text titleText;

    public Text Point_descText;
    public Text Group_descText1;
    public Text Group_descText2;

    public GameObject pointNode;
    public GameObject proficiencyNode;

    public RoleHero roleHero;

    /// <summary>
    /// Config entry for the current lineup; initData sets it, and the three predicates below read
    /// it.
    /// </summary>
    LitJson.JSONNode node = null;

    Color32 color1 = new Color32(20, 59, 169, 144);
    Color32 color2 = new Color32(00, 30, 155, 255);


    //初始化方法
    public void initData(int id, int num)
    {
        // Lineup ids are 1-based: id 1 reads element 0 of the "lineup" array.
        node = ConfigManage.Data["lineup"][id - 1];

        // Alternates row backgrounds: an odd num gets the translucent color1 and an even num gets
        // color2. In C#, a negative odd num gives -1 here and takes the color2 branch.
        if(num % 2 == 1)
        {
            GetComponent<Image>().color = color1;
        }
        else
        {
            GetComponent<Image>().color = color2;
        }


        //特性的条件
        if (isMore5())
        {
            // A proficiency_effcet of 1 selects the "≥5" label; any other value selects "＜0".
            conditionText.text = "≥5";
        }
        else
        {
            conditionText.text = "＜0";
        }
        //特性的名字
        titleText.text = CommonManage.getLanguageByID(node["L_lineup_name"], "");

        //特性的描述
        if (isActivationByPoints())
        {
            // Point-based lineups show one description plus the attribute icon for the first part
            // of lineup_demand; a demand of "3_5" shows the icon for attribute type 3.
            Point_descText.text = HeroManage.getLineUpEffectDesc(node);
            Point_descText.gameObject.SetActive(true);
            Group_descText1.gameObject.SetActive(false);
            Group_descText2.gameObject.SetActive(false);
            pointNode.gameObject.SetActive(true);
            attributeTypeImage.sprite = HeroInfo.getAttributeTypeSprite(int.Parse(node["lineup_demand"].ToString().Split('_')[0]));
        }
        else
        {
            // Group lineups show the translated demand and the effect description in two separate
            // texts and hide the point node.
            Group_descText1.text = CommonManage.getLanguageByID(node["L_lineup_demand"], "");
            Group_descText2.text = HeroManage.getLineUpEffectDesc(node);
            Point_descText.gameObject.SetActive(false);
            Group_descText1.gameObject.SetActive(true);
            Group_descText2.gameObject.SetActive(true);
            pointNode.gameObject.SetActive(false);
        }

        //相性
        if (isProficiency())
        {
            proficiencyNode.SetActive(true);
            // Ratios are shown as percentages, so an s1 of 0.5 shows "50%".
            proficiencyNode.transform.Find("Text1").GetComponent<Text>().text = node["s1"].AsFloat * 100 + "%";
            proficiencyNode.transform.Find("Text2").GetComponent<Text>().text = node["s2"].AsFloat * 100 + "%";
            proficiencyNode.transform.Find("Text3").GetComponent<Text>().text = node["s3"].AsFloat * 100 + "%";
            proficiencyNode.transform.Find("Text4").GetComponent<Text>().text = node["s4"].AsFloat * 100 + "%";
        }
        else
        {
            proficiencyNode.SetActive(false);
        }
        

    }

    //判断是否是相性的
    bool isProficiency()
    {
        // A nonzero s3 alone marks a lineup as having proficiency values; s1, s2 and s4 are not
        // checked.
        if (node["s3"].AsFloat != 0)
        {
            return true;
        }
        return false;
    }
    
    //判断阵容，如果是5个则显示pos1234，
    bool isMore5()
    {
        if (node["proficiency_effcet"].AsInt == 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    //判断阵容  是否是通过点阵激活的
    bool isActivationByPoints()
    {
        // A lineup_hide of 0 means the lineup is triggered by attribute points; any other value
        // means it is triggered by a pair of heroes.
        if (node["lineup_hide"].AsInt == 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}

//HeroLineUpEffectNode
public class HeroLineUpEffectNode : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Text titleText;

    public GameObject weakenBG;
    public GameObject groupBG;

    /// <summary>
    /// Kept for the unlock checks and for filling the tips popup.
    /// </summary>
    private int lineUpId = 0;

    public GameObject tipsPrefab;

    //Tips位于哪个父结点
    private Transform tipsTransformParent = null;
    /// <summary>
    /// Resolved on the first hover and then reused.
    /// </summary>
    private HeroLineUpTips lineUpTips;

    //关键数据
    public int pointType = 0;
    /// <summary>
    /// pointType above is a 1-based index into the values passed to updateStatus, or 0 when the
    /// lineup is hero-based; pointValue is the threshold, and only 5 and 0 are acted on.
    /// </summary>
    public int pointValue = 0;

    /// <summary>
    /// Set only for hero-based lineups; both ids must be nonzero for the list overload of
    /// updateStatus to act.
    /// </summary>
    public int heroId1 = 0;
    public int heroId2 = 0;

    public RoleHero roleHero;

    public LitJson.JSONNode node;

    Color32 color1 = new Color32(20, 59, 169, 144);
    Color32 color2 = new Color32(00, 30, 155, 255);

    void Start()
    {

    }

    //初始化方法
    public void initData(int id, Transform tipsTransformParent = null)
    {
        lineUpId = id;
        this.tipsTransformParent = tipsTransformParent;

        node = ConfigManage.Data["lineup"][id - 1];

        // A lineup_type of 0 shows weakenBG with a faint dark outline, and 2 shows groupBG with a
        // gold outline. Only the remaining types hide both backgrounds; types 0 and 2 leave the
        // unused background as it was.
        if (node["lineup_type"].AsInt == 0)
        {
            weakenBG.gameObject.SetActive(true);
            titleText.GetComponent<CircleOutline>().effectColor = new Color32(0, 0, 0, 50);
        }
        else if (node["lineup_type"].AsInt == 2)
        {
            groupBG.gameObject.SetActive(true);
            titleText.GetComponent<CircleOutline>().effectColor = new Color32(144, 105, 00, 255);
        }
        else
        {
            weakenBG.gameObject.SetActive(false);  // 效果比较疲软，不加背景
            groupBG.gameObject.SetActive(false);
        }

        //特性的名字
        titleText.text = CommonManage.getLanguageByID(node["L_lineup_name"], "");

        // lineup_demand must hold at least two '_'-separated integers, such as "2_5"; int.Parse
        // throws on anything else.
        string[] temp = node["lineup_demand"].ToString().Split('_');

        //判断每个特性的关键数据
        if (node["lineup_hide"].AsInt == 0)
        {
            //以点阵的方式计算数据
            pointType = int.Parse(temp[0]);
            pointValue = int.Parse(temp[1]);
        }
        else
        {
            //以阵容的方式计算的话
            heroId1 = int.Parse(temp[0]); ;
            heroId2 = int.Parse(temp[1]); ;
        }

        // Nodes start hidden, and one of the updateStatus overloads later decides whether they
        // show.
        this.gameObject.SetActive(false);
    }

    //以点阵为依据，更新自身的状态
    public void updateStatus(float[] values)
    {
        // A zero pointType, as on hero-based lineups, leaves visibility unchanged.
        if (pointType != 0)
        {
            // A threshold of 5 shows the node when the attribute is at least 5; a threshold of 0
            // shows it when the attribute is negative; other thresholds change nothing. Example:
            // pointType 2, pointValue 5 and values {1, 6, 0} give values[1] = 6, so the node
            // shows.
            if (pointValue == 5)
            {
                if (values[pointType - 1] >= pointValue)
                {
                    this.gameObject.SetActive(true);
                }
                else
                {
                    this.gameObject.SetActive(false);
                }
            }
            else if (pointValue == 0)
            {
                if (values[pointType - 1] < pointValue)
                {
                    this.gameObject.SetActive(true);
                }
                else
                {
                    this.gameObject.SetActive(false);
                    
                }
            }
        }
    }

    //以阵容为依据，更新自身的状态
    public bool updateStatus(List<int> heroList, bool canUnlockTrigger = false)
    {
        // Point-based nodes have zero hero ids and fall through to return false.
        if (heroId1 != 0 && heroId2 != 0)
        {
            if (heroList.Contains(heroId1) && heroList.Contains(heroId2))
            {
                // When both heroes are present for the first time and canUnlockTrigger is false,
                // the call returns false and leaves visibility untouched, so the lineup stays
                // locked until a call allows the trigger.
                if(!HeroManage.isUnlockLineUp(lineUpId))
                {
                    if (!canUnlockTrigger)
                    {
                        return false;
                    }
                    // 首次解锁阵容,出动画
                    HeroManage.unlockLineUp(lineUpId);
                    // Marks the new unlock with a red point offset by (40, 25, 0) from this node
                    // and scaled to 80%.
                    Transform animTransform = RedPointManage.showRedPoint(true, transform, new Vector3(40, 25, 0));
                    animTransform.localScale *= 0.8f;
                    this.gameObject.SetActive(true);
                    // Returns true only on this first unlock; a match on an already unlocked
                    // lineup shows the node and returns false.
                    return true;
                }
                this.gameObject.SetActive(true);
            }
            else
            {
                // If either hero is missing, the node is hidden.
                this.gameObject.SetActive(false);
            }
        }
        return false;
    }
    #region 显示隐藏HeroLineNodeTips相关
    public void showLineUpEffectTips(GameObject go, PointerEventData eventData)
    {

        // The popup is looked up once and cached; later hovers only re-initialise and re-position
        // it.
        if (lineUpTips == null)
        {
            if(tipsTransformParent == null)
            {
                // If initData received no parent, the hovered object's own parent is used.
                tipsTransformParent = go.transform.parent;
            }

            // Nodes that share a parent share one popup named "HeroLineUpTips"; the first hover
            // creates it under that name so that later nodes find it.
            Transform go2 = tipsTransformParent.Find("HeroLineUpTips");


            if (go2 == null)
            {
                GameObject go3 = Instantiate(tipsPrefab);
                go3.name = "HeroLineUpTips";
                lineUpTips = go3.GetComponent<HeroLineUpTips>();
                lineUpTips.transform.SetParent(tipsTransformParent, false);
            }
            else
            {
                lineUpTips = go2.GetComponent<HeroLineUpTips>();
            }
        }
        lineUpTips.gameObject.SetActive(true);
        // The popup is placed using this node's world position.
        lineUpTips.initData(lineUpId, this.transform.position);
    }

    public void unShowLineUpEffectTips(GameObject go, PointerEventData eventData)
    {
        // Expects an earlier pointer enter to have set lineUpTips.
        lineUpTips.gameObject.SetActive(false);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // The event data is passed as null because the show and hide methods do not read it.
        showLineUpEffectTips(this.gameObject, null);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        unShowLineUpEffectTips(this.gameObject, null);
    }
    #endregion
}


//HeroLineUpTips
public class HeroLineUpTips : MonoBehaviour
{
    public GameObject groupNode;
    public Text groupDemandText;

    public GameObject pointsNode;

    public Image AttributeTypeImage;
    public Text AttributeTypeText;

    /// <summary>
    /// Needs children named ProficiencyNode, with Text1 to Text4 under it, and Desc under this
    /// transform; the popup ends up 0.8 world units above pos.
    /// </summary>
    public void initData(int lineUpId, Vector3 pos)
    {
        this.gameObject.SetActive(true);
        //确定位置  但是要向上移动一位
        transform.position = pos + new Vector3(0, 0.8f, 0);

        //获取阵容结点数据
        LitJson.JSONNode data = ConfigManage.Data["lineup"][lineUpId - 1];

        //判断是否是相性阵容
        if (data["proficiency_effcet"].AsInt == 1)
        {
            // Here the proficiency node follows proficiency_effcet, whereas HeroLineUp decides by
            // s3.
            transform.Find("ProficiencyNode").gameObject.SetActive(true);
            transform.Find("ProficiencyNode/Text1").GetComponent<Text>().text = data["s1"].AsFloat * 100 + "%";
            transform.Find("ProficiencyNode/Text2").GetComponent<Text>().text = data["s2"].AsFloat * 100 + "%";
            transform.Find("ProficiencyNode/Text3").GetComponent<Text>().text = data["s3"].AsFloat * 100 + "%";
            transform.Find("ProficiencyNode/Text4").GetComponent<Text>().text = data["s4"].AsFloat * 100 + "%";
        }
        else
        {
            transform.Find("ProficiencyNode").gameObject.SetActive(false);
        }

        //判断是阵容UP还是点数UP
        if (data["lineup_type"].AsInt == 2)
        {
            // A lineup_type of 2 is a hero-group lineup and shows its demand text; other types
            // show the attribute icon and the demand.
            groupNode.SetActive(true);
            pointsNode.SetActive(false);

            groupDemandText.text = CommonManage.getLanguageByID(data["L_lineup_demand"], "");
        }
        else
        {
            groupNode.SetActive(false);
            pointsNode.SetActive(true);

            // The first '_' part of lineup_demand is the attribute type, so "4_0" gives 4.
            int num = int.Parse(data["lineup_demand"].ToString().Split('_')[0]);

            //获取属性类型
            AttributeTypeImage.sprite = HeroInfo.getAttributeTypeSprite(num);

            AttributeTypeText.text = CommonManage.getLanguageByID(data["L_lineup_demand"], "");

            // Type 0 lineups are colored red and the other point types green.
            if (data["lineup_type"].AsInt == 0)
            {
                AttributeTypeImage.color = Color.red;
                AttributeTypeText.color = Color.red;
            }
            else
            {
                AttributeTypeImage.color = Color.green;
                AttributeTypeText.color = Color.green;
            }
        }


        //显示描述
        transform.Find("Desc").GetComponent<Text>().text = HeroManage.getLineUpEffectDesc(data);
    }
}
