/*
 * Loads manager gift config rows into typed objects on first use and tracks which gift ids are
 * active. Points left are the club's managerSkillPoint minus the activation_cost of every active
 * id, recomputed on each query. An id can be activated only if not yet active and its cost fits
 * what is left. Adding points raises a red point when some skill becomes affordable and the
 * UnlockManagerSkill guide is done.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System.Reflection;
using DG.Tweening;

/// <summary>
/// Property names match config column names, since the static constructor fills each property by
/// reflection from the column of the same name.
/// </summary>
public class Json_manager_gift
{
    public int gift_id { get; set; }
    public string gift_name { get; set; }
    public string L_manager_gift_name { get; set; }
    public string L_manager_gift_effect { get; set; }
    public int gift_type { get; set; }
    public int pre_gift_id { get; set; }
    public string gift_des { get; set; }
    public string gift_effect { get; set; }
    public int skill_id { get; set; }
    public float p1 { get; set; }
    public int activation_cost { get; set; }
}

public static class ManagerSkillManage
{
    //key:id, value:json内容
    private static Dictionary<int, Json_manager_gift> managerSkillDic = new Dictionary<int, Json_manager_gift>();

    //list:已激活的skill
    private static List<int> managerSkillActivateList = new List<int>();
    
    //===================
    static ManagerSkillManage()
    {
        //载入config
        for(int i=ConfigManage.Data["manager_gift"].Count-1;i>=0;i--)
        {
            // Rows are read from last to first; a repeated gift_id makes Add throw during type
            // initialization.
            JSONNode node = ConfigManage.Data["manager_gift"][i];
            
            Json_manager_gift mgift = new Json_manager_gift();
            PropertyInfo[] info = mgift.GetType().GetProperties();
            foreach (PropertyInfo property in info)
            {
                // int and float properties use AsInt and AsFloat; any other property gets the
                // node's ToString().
                if (property.PropertyType == typeof(int))
                {
                    property.SetValue(mgift, node[property.Name].AsInt, null);
                }
                else if(property.PropertyType == typeof(float))
                {
                    property.SetValue(mgift, node[property.Name].AsFloat, null);
                }
                else
                {
                    property.SetValue(mgift, node[property.Name].ToString(), null);
                }
            }
            
            managerSkillDic.Add(mgift.gift_id, mgift);
        }
    }
    
    
    public static List<int> createManagerSkillActivateList()
    {
        // Cleared in place, returning the shared list.
        managerSkillActivateList.Clear();
        return managerSkillActivateList;
    }
    
    public static List<int> getManagerSkillActivateList()
    {
        return managerSkillActivateList;
    }
    public static void setManagerSkillActivateList(List<int> list)
    {
        // Later activations append to the passed list.
        managerSkillActivateList = list;
    }
    
    public static bool isActivateSkill(int id)
    {
        return managerSkillActivateList.Contains(id);
    }
    
    public static Json_manager_gift getManagerSkill(int id)
    {
        return managerSkillDic[id];
    }
    
    //激活技能
    public static bool activateSkill(int id)
    {
        // Calls canActivateSkill with tips on, so a refused activation shows a tip.
        if(canActivateSkill(id))
        {
            managerSkillActivateList.Add(id);
            return true;
        }
        return false;
    }
    
    public static bool canActivateSkill(int id, bool isTips=true)
    {
        if(isActivateSkill(id))
        {
            if(isTips)TipsManage.showDisappearTips(CommonManage.getLanguage("已经激活"), 1.5f);
            return false;
        }
        Json_manager_gift config = getManagerSkill(id);
        // With 5 points and 3 already spent, 2 remain, so a cost-3 skill is refused with tip 44.
        if(config.activation_cost > getLeftManagerSkillPoint())
        {
            if(isTips)TipsManage.showDisappearTips(44, "", "", true, 1.5f);
            return false;
        }
        return true;
    }
    
    //可用的管理点数
    public static int getLeftManagerSkillPoint()
    {
        int costPoint = 0;
        foreach(int sid in managerSkillActivateList)
        {
            // Every active id must exist in managerSkillDic, or the lookup throws.
            costPoint += managerSkillDic[sid].activation_cost;
        }
        return ClubController.singleton.managerSkillPoint - costPoint;
    }
    
    //是否可以激活任意一个技能
    public static bool isCanActivateAnySkill()
    {
        foreach(var node in managerSkillDic)
        {
            // Checked without tips; true as soon as any inactive skill fits the remaining points.
            if(canActivateSkill(node.Key, false))
            {
                return true;
            }
        }
        return false;
    }
    
    //增加管理点数
    public static void addManagerSkillPoint(int point)
    {
        ClubController.singleton.managerSkillPoint += point;
        if(isCanActivateAnySkill() && GuideManage.isDoneGuide(GuideEvent.UnlockManagerSkill))
        {
            RedPointManage.addNewRedPoint(redPointType.NewManagerSkill, 1);
        }
    }
}
