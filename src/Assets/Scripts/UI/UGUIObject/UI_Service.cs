/*
 * Asks whether to pay for maintenance of a night-life activity's worn equipment. initWithData
 * stores the activity id and shows its endurance and cost from NightWorkManage; submit compares
 * club money with that cost before restoring endurance, refreshing the service state and closing.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;


/// <summary>
/// 夜生活维修界面
/// </summary>
public class UI_Service : UI_Base
{
    /// <summary>
    /// 旧的百分比
    /// </summary>
    public Text oldPercentText;
    /// <summary>
    /// 提示文字
    /// </summary>
    public Text tipsText;
    /// <summary>
    /// 金额数值
    /// </summary>
    public Text moneyText;

    int activityId;
    /// <summary>
    /// Cost fixed when the window opens; submit checks the club's money against this value.
    /// </summary>
    int needMoney;

    public override void Start()
    {
        base.Start();
        showGrayFloor();
    }
    /// <summary>
    /// 初始化自己，将数据赋值进去
    /// </summary>
    /// <param name="id"></param>
    public void initWithData(int id)
    {
        activityId = id;

        night_work_config config = NightWorkManage.getNightWorkConfig(activityId);

        oldPercentText.text = NightWorkManage.getActivityEquipmentEndurance(activityId) + "%";

        needMoney = NightWorkManage.getEquipmentServiceMoney(activityId);
        tipsText.text =  CommonManage.getLanguageByID(config.nameId) + "的耐久度较低，功能效果将会减弱，是否对其进行保养？";
        moneyText.text = needMoney + CommonManage.quantifier;
    }
    /// <summary>
    /// 提交
    /// </summary>
    public void submit()
    {
        //钱不够的时候
        if(clubController.Money<needMoney)
        {
            // With too little money the window stays open and only a short tip appears.
            TipsManage.showDisappearTips(2,"","",true, 1.5f);

            return;
        }

        NightWorkManage.recoverActivityEquipmentEndurance(activityId);

        TipsManage.showDisappearTips(CommonManage.getLanguage("维修成功,耐久度恢复到100%"),1.5f);

        // The service state is refreshed after endurance is restored and before the window closes.
        NightWorkManage.refreshService();
        DestroyUI();

    }
}
