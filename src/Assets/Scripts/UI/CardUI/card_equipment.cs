/*
 * Shows one warehouse equipment card and handles selling it. initWithData fills the name,
 * attribute rows, quality background and name outline from the equipment's JSON node, and keeps
 * the equipment and the list-refresh callback. onClickSell opens the sell panel, which reports
 * back through sellCallBack. After a sale the card sends up a copy of itself when stock remains;
 * otherwise it plays its own exit animation and then asks the owning list to refresh.
 */
using DG.Tweening;
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class card_equipment : UI_Base
{
    public Text equipment_name;
    public Image equipmentImage;
    public Image equipmentBG;
    public Button sellButton;
    public Animator ui_animator;

    private wareHouseEquipment equipmentInfo;

    private System.Action refreshList;

    private int leftCount;

    //初始化装备卡片
    public void initWithData(wareHouseEquipment equipment, System.Action action = null,bool isShowAnimation = false)
    {
        if (!isShowAnimation)
        {
            // Removes the Animator unless the card should animate in.
            Destroy(GetComponent<Animator>());
        }
        equipmentInfo = equipment;
        refreshList = action;
        JSONNode nodeData = equipment.node;
        equipment_name.text = CommonManage.getLanguageByID(nodeData["L_peripheral"], string.Empty);
        //按顺序展示装备属性
        Dictionary<int, float> functionList = CommonManage.splitStringToIntFloat(nodeData["peripheral_function"]);
        int count = functionList.Count;
        int i = 1;
        foreach (KeyValuePair<int, float> keyValue in functionList)
        {
            // Rows are chosen by total and position: two attributes fill attribute2_1 and
            // attribute2_2, and three fill attribute3_1 to attribute3_3.
            Transform uiTrans = transform.Find("card_equipment/card_equipment/attribute" + count + "_" + i);
            uiTrans.gameObject.SetActive(true);
            uiTrans.Find("attribute_icon").GetComponent<attribute_icon>().initWithData(keyValue.Key);
            uiTrans.Find("Text").GetComponent<Text>().text = "+" + keyValue.Value;
            i++;
        }

        //展示品质
        equipmentBG.sprite = ResManage.equipmentCardBGSpriteDic[nodeData["peripheral_stars"].AsInt];
        equipmentImage.sprite = ResManage.getEquipmentSprite(nodeData);

        //设置名字颜色
        equipment_name.GetComponent<CircleOutline>().effectColor = ResManage.getLevelOuterColor(nodeData["peripheral_stars"].AsInt);
    }

    //设置装备可以出售
    public void setCanBeSell()
    {
        sellButton.gameObject.SetActive(true);
    }

    //点击出售
    public void onClickSell()
    {
        if (!UI_Warehouse.canClickSell) return;

        GameObject sellObj = uiController.showNode(UI_NODE.UI_Sell);
        sellObj.GetComponent<UI_Sell>().initWithData(equipmentInfo, sellCallBack);
    }

    public void sellCallBack(int type)
    {
        AudioCenter.playSound("sell1");
        // Stock is re-read after the sale to choose between the two effects below.
        leftCount = ItemManage.getItemCount(equipmentInfo.id, itemType.equipment);

        if (leftCount > 0)
        {
            //还有物品，播放特效
            GameObject roleObj = Instantiate(Resources.Load<GameObject>("Prefabs/UI/widget/card/card_equipment"));
            roleObj.GetComponent<card_equipment>().initWithData(equipmentInfo);
            // SetParent keeps world position by default, so moving the copy to the canvas leaves
            // it at this card's spot.
            roleObj.transform.position = transform.position;
            roleObj.transform.DOLocalMoveY(60, 0.3f).SetUpdate(true);
            roleObj.transform.SetParent(uiController.canvas);
            // The timers run on clubController, so they do not depend on this card staying alive.
            clubController.StartCoroutine(
                CommonManage.DelayToInvokeDoUnscaleTime(() =>
                {
                    Destroy(roleObj);
                }
                , 1.0f)
            );
            clubController.StartCoroutine(
                CommonManage.DelayToInvokeDoUnscaleTime(() =>
                {
                    roleObj.GetComponent<card_equipment>().ui_animator.Play("Card_equipment");
                }
                , 0.3f)
            );
        }
        else
        {
            //没有物品，删除
            sellButton.gameObject.SetActive(false);
            ui_animator.Play("Card_equipment");

            clubController.StartCoroutine(
                CommonManage.DelayToInvokeDoUnscaleTime(() =>
                {
                    // refreshList is the action given to initWithData, called once the 0.8 s exit
                    // delay ends.
                    refreshList();
                }
                , 0.8f)
            );
        }
    }
}
