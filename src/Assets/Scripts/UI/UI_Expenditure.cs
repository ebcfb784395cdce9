/*
 * Shows the daily expense statement and charges it. In Start, initWithData deducts staff salaries
 * plus room maintenance from the club's money and shows the money before and after; player
 * salaries are only shown against the salary cap. checkOverspendpProtect then either grants a
 * rising compensation in a dialogue when money has gone negative, or closes at once. Either way it
 * leads to onClose, which destroys the panel and starts the morning event check.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;
using LitJson;
using System;

public class UI_Expenditure : UI_Base
{
    //关闭按钮
    public Button closeButton;

    //当前薪资总额
    public Text salaryCapText;
    //旧的资金
    public Text oldMoneyText;
    //新的资金
    public Text newMoneyText;
    //员工工资
    public Text staffSalaryText;
    //房间维护费
    public Text roomSalaryText;

    //工资单
    public Transform expenditureTransform;
    //预算透支保护
    public GameObject overspendpProtectGO;

    public override void Start()
    {
        base.Start();
        showGrayFloor();

        initWithData();
    }

    //初始化数据
    public void initWithData()
    {
        //选手工资
        int playerSalary = RoomManage.getPlayerSalary();
        //员工工资
        int staffSalary = RoomManage.getStaffSalary();
        //房间工资
        int roomSalary = RoomManage.getRoomMaintenanceMoney();

        //总工资
        int totalSalary = staffSalary + roomSalary;

        //当前薪资总额
        salaryCapText.text = playerSalary + CommonManage.quantifier + @"/" + clubController.salaryCap + CommonManage.quantifier;
        //旧的资金
        oldMoneyText.text = clubController.Money + CommonManage.quantifier;
        //支出的员工薪资
        staffSalaryText.text = "-" + staffSalary + CommonManage.quantifier;
        roomSalaryText.text = "-" + roomSalary + CommonManage.quantifier;

        // The charge happens when the panel starts, because initWithData runs from Start, and
        // player salary is not part of it. For example, staff 300 and rooms 200 take 500 off the
        // money.
        clubController.addMoney(-totalSalary);
        var newMoney = clubController.Money;

        //新的资金
        newMoneyText.text = newMoney + CommonManage.quantifier;
    }

    //点击按钮
    public void onClose()
    {
        DestroyUI();
        clubController.checkMorningEvent();
    }

    //检查预算透支保护
    public void checkOverspendpProtect()
    {
        // Compensation is given only while overspendpProtectTime is below 3, and grows with each
        // use: the first grant is 100, the second 200, the third 300.
        if (clubController.Money < 0 && clubController.overspendpProtectTime < 3)
        {
            clubController.overspendpProtectTime++;
            //补偿次数，每次100跑的递增
            int money = 100 * clubController.overspendpProtectTime;
            expenditureTransform.gameObject.SetActive(false);

            List<string> contentList = new List<string>();
            for (int i = 0; i < ConfigManage.Data["event"].Count; ++i)
            {
                var node = ConfigManage.Data["event"][i];
                int eventId2 = node["event_id"].AsInt;
                if (eventId2 == 40)
                {
                    string thisContent = CommonManage.getLanguageByID(node["L_event_des"], string.Empty).ToString().Replace("%s1", money.ToString());
                    contentList.Add(thisContent);
                }
            }

            // The statement is hidden and replaced by a dialogue built from event 40's rows.
            // Closing the dialogue calls onClose, while the money is added right away.
            GameObject eventObject = Instantiate(overspendpProtectGO);
            eventObject.transform.SetParent(transform, false);
            eventObject.GetComponent<EventDialogueGuide>().initData(contentList, onClose);

            clubController.addMoney(money);
        }
        else
        {
            onClose();
        }
    }
}
