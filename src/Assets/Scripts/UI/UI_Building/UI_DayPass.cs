/*
 * Shows the day-transition screen: it fills in the new day of the week and week number, frees
 * unused assets, and destroys its parent object 6.5 seconds after Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_DayPass : UI_Base
{
    public Text Day1Text;

    public Text Season1Text;

    public Text Day2Text;

    public Text Season2Text;

    int showDay;

    int showSeason;

    public UI_DayPass()
    {
        
    }

    public override void Start()
    {
        base.Start();

        Day2Text.text = uiController.uitop.getDayOfWeekString();
        // The week number is Day / 7 rounded up, e.g. day 8 gives week 2.
        Season2Text.text = CommonManage.getLanguageByIDAndReplace("UI_words_163", Mathf.CeilToInt(clubController.Day / 7f).ToString());

        CommonManage.FreeUnusedAssets();

        // The parent is destroyed, not only this object, which removes the whole transition.
        Destroy(gameObject.transform.parent.gameObject, 6.5f);   
    }


    /// <summary>
    /// 存放之前设定动画前的天数与周数
    /// </summary>
    /// <param name="day"></param>
    /// <param name="season"></param>
    public void setDaySeason(int day,int season)
    {
        showDay = day;
        showSeason = season;
    }
}
