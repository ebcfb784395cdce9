/*
 * Shows one tactic row built from a JSON config node: its icon, its name, a description with
 * filled-in values, the attribute requirement, the research cost, the allowed battle positions and
 * the research percent. When a UI_TacticalResearch is given and the percent is below 100, the row
 * is clickable. A click stores the tactic id in clubController.lastTacticId and asks the screen to
 * show its selection. In view mode, or once complete, the row cannot be clicked. showAddPercent
 * animates the bar from an old percent to a new one.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using DG.Tweening;
using System.Globalization;

public class list_TacticalResearch : UI_Base 
{
	
	//-----------技能名称-----------------
	public Image skillIconImage;
	public Text nameText;
	public Text descText;
    public Text currentPercentText;
	public Text consumePointsText;
	public Text requireAttributeText;
	public attribute_icon attributeIcon;

	//-----------适用位置-----------------
	public Image[] battlePosImageList;
	
	//------------技能解锁情况------------
    public Image percentImage;
	public GameObject completedObj;
	public GameObject notCompletedObj;

    //如果是解锁界面还要有部分元素
    public GameObject percentShow2;
    public Text percentImage_left;
    public Text workPointConsume;
	
	/// <summary>
	/// This is null for a view-only list, and initWithData then disables clicks so onClick never
	/// uses it.
	/// </summary>
	private UI_TacticalResearch ui_TacticalResearch;
	private JSONNode node;
    private int percent;
    public int consumePoints;

    private bool canClick = true;
	
	public void initWithData(JSONNode _node,UI_TacticalResearch _ui_TacticalResearch)
	{
		node = _node;
		ui_TacticalResearch = _ui_TacticalResearch;
       
		percent  = TacticManage.getTacticPercent(node["tactic_id"].AsInt);
		skillIconImage.sprite = ResManage.getTacticImage(node["tactic_icon"].AsInt);
        nameText.text = CommonManage.getLanguageByID(node["L_tactic_name"],string.Empty);
        descText.text = replaceDescString(CommonManage.getLanguageByID(node["L_tactic_ability"],string.Empty), node["tactic_ability_s"]);
        
		consumePoints = Mathf.RoundToInt(node["tactic_points"].AsInt);

		// stats_require holds an attribute id and a value joined by '-'. For example, 3-50 shows
		// attribute icon 3 and the text 50.
		string[] requireAttribute = node["stats_require"].ToString().Split(new char[]{'-'});
        attributeIcon.initWithData(int.Parse(requireAttribute[0]));
        requireAttributeText.text = requireAttribute[1];




        consumePointsText.text = consumePoints.ToString();
		
		currentPercentText.text = percent.ToString() + "%";
        percentImage.fillAmount = percent / 100f;

        if(percent == 100 || ui_TacticalResearch == null)  //已满或者为查看界面
        {
			completedObj.SetActive(true);
			notCompletedObj.SetActive(false);
            setCanClick(false);
            if(percentShow2 != null)
            {
                percentShow2.SetActive(false);
            }
		}
        else
        {
            //如果是解锁界面，则会出来一部分按银
            if (percentShow2 != null)
            {
                // In the unlock layout, percentShow2 takes the place of the plain bar's parent.
                // The work-point cost is the second part of workpoints_expend × (1 + skill 38 of
                // the staff about to work), so 20 with a skill of 0.5 gives 30.
                percentImage.transform.parent.gameObject.SetActive(false);
                percentShow2.SetActive(true);
                percentImage_left.text = percent + "%";

                RoleAttribute attribute = clubController.getWillWorkStaff().roleInfo.attribute;
                string[] time_tmpStr = node["workpoints_expend"].ToString().Split(new char[] { '-' });
                int trainPoints = Mathf.RoundToInt(int.Parse(time_tmpStr[1]) * (1 + SkillManage.getSkillValue(38, attribute)));
                workPointConsume.text = trainPoints.ToString();
            }
        }

		// tactic_role_limit lists positions separated by '_'. An empty value hides both position
		// images, and a single entry hides the second image.
		string[] BattlePosList = node["tactic_role_limit"].ToString().Split(new char[]{'_'});
		if(node["tactic_role_limit"].ToString() == string.Empty)  //适用场景为所有场景
		{
			battlePosImageList[0].gameObject.SetActive(false);
            battlePosImageList[1].gameObject.SetActive(false);
		}
        else
        {
            battlePosImageList[0].gameObject.SetActive(true);
            battlePosImageList[1].gameObject.SetActive(true);
            int i = 0;
            foreach (string str in BattlePosList)
            {
                ResManage.setBattlePosImage(str ,battlePosImageList[i]);
                i++;
            }           
        }
        if (BattlePosList.Length < 2)
        {
            battlePosImageList[1].gameObject.SetActive(false);
        }
        RedPointManage.checkGORedPoint(transform, redPointType.UnlockTactics, new Vector3(0,180,0), node["tactic_id"].AsInt);
    }

    public void setCanClick(bool flag)
    {
        canClick = flag;
    }

    public void onClick()
    {
        if(canClick == false)
        {
            return;
        }
        // This is reached only in selection mode, because initWithData disables clicks when
        // ui_TacticalResearch is null or the tactic is complete.
        clubController.lastTacticId = node["tactic_id"].AsInt;
        ui_TacticalResearch.showSelectObject(true);
    }

    /// <summary>
    /// Fills {s1}, {s2} and so on in order from the '_'-separated values in replace_str, parsed
    /// with the invariant culture. Values above 1 are shown as their absolute value, and values up
    /// to 1 are multiplied by 100 as fractions. For example, '+{s1}% for {s2}' with '0.5_3' becomes
    /// '+50% for 3'.
    /// </summary>
    public static string replaceDescString(string desc_str, string replace_str)
    {
        string result = desc_str;
        string[] replace_list = replace_str.Split('_');
        int num = 1;

        foreach(string str in replace_list)
        {
            int baseValue = 100;
            if (float.Parse(str, CultureInfo.InvariantCulture) > 1)
            {
                baseValue = 1;
            }
            float value = Mathf.Abs(float.Parse(str, CultureInfo.InvariantCulture) * baseValue);
            result = result.Replace("{s" + num + "}",value.ToString());
            num ++;
        }
        return result;
    }

    /// <summary>
    /// Tweens the fill from oldDegree/100 to newDegree/100, capped at 1, over one second after a
    /// 0.5 second delay. SetUpdate(true) keeps the tween running while Time.timeScale is 0. For
    /// example, 40 to 130 animates from 0.4 to 1.0.
    /// </summary>
    public void showAddPercent(int oldDegree, int newDegree)
    {
        float expPercent1 = (float)oldDegree / 100;
        float expPercent2 = (float)newDegree / 100;
        if(expPercent2 > 1)
        {
            expPercent2 = 1;
        }
        DOTween.To(() => expPercent1, x => expPercent1 = x, expPercent2, 1).SetUpdate(true).OnUpdate(delegate
        {
            setPencent(expPercent1);
        }).SetDelay(0.5f);
    }

    /// <summary>
    /// The parameter hides the percent field, so the field keeps the value read in initWithData.
    /// Reaching 1 plays the completion sound and swaps in the completed state.
    /// </summary>
    private void setPencent(float percent)
    {
        percentImage.fillAmount = percent;
        currentPercentText.text = Mathf.RoundToInt(percent * 100).ToString() + "%";
        if (percent >= 1)
        {
            AudioCenter.playSound("perfect");
            completedObj.SetActive(true);
            notCompletedObj.SetActive(false);
        }
    }
}
