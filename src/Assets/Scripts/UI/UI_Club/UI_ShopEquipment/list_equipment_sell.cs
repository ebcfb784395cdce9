/*
 * Shop row for one equipment config entry. initWithData reads the config, works out the price
 * once, and fills name, icon, star background and up to three attribute slots. onClick asks for
 * confirmation with that price, then confirmBuy deducts money, grants one item and records the
 * achievement. It may also advance the equipment guide, which closes the enclosing shop window.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class list_equipment_sell : UI_Base
{
    public Text nameText;
    public Text priceText;
    public Image iconBG;
    public Image iconImage;
    int price;
    int equipmentId;
    public attribute_icon[] attributeIconList;
    public Text[] attributeTextList;
    public GameObject selfObject;
    public GameObject emptyObject;
    public GameObject otherObject;
    public Transform otherHead;
    public Text otherName;
    private JSONNode equipmentNode;
    private RoleAttribute roleAttrubite;
    private UI_Equipment ui_Equipment;
    private int equipment_pos_id;

    public void initWithData(int id)
    {
        equipmentNode = ItemManage.getEquipmentConfig(id);
        nameText.text = CommonManage.getLanguageByID((string)equipmentNode["L_peripheral"]);
        iconImage.sprite = ResManage.getEquipmentSprite(equipmentNode);
        iconBG.sprite = ResManage.equipmentBGSpriteDic[equipmentNode["peripheral_stars"].AsInt];
        // The config buy price is scaled by one plus skill value 108 and rounded, so a buy_price
        // of 200 with a value of 0.1 gives 220. The same field feeds the label and the deduction,
        // so they match.
        price = Mathf.RoundToInt(equipmentNode["buy_price"].AsInt * (1 + SkillManage.getSkillValue(108)));
        equipmentId = equipmentNode["peripheral_id"].AsInt;
        priceText.text = price + CommonManage.quantifier;
        Dictionary<int, float> attributeInfo = CommonManage.splitStringToIntFloat((string)equipmentNode["peripheral_function"]);

        // Attribute entries fill slots in dictionary order, and the config must hold no more
        // entries than the slot arrays. The loop below hides whichever of the first three slots
        // stay empty.
        int i = 0;
        foreach (KeyValuePair<int, float> item in attributeInfo)
        {
            attributeIconList[i].initWithData(item.Key);
            attributeTextList[i].text = "+" + item.Value;
            i += 1;
        }
        for (int index = i; index < 3; index++)
        {
            attributeIconList[index].gameObject.SetActive(false);
            attributeTextList[index].gameObject.SetActive(false);
        }
        RedPointManage.checkGORedPoint(transform, redPointType.UnlockEquipment, new Vector3(315, 30, 0), id);
    }

    public void onClick()
    {
        TipsManage.showConfirmTips(17, confirmBuy, price + CommonManage.quantifier);
    }

    void confirmBuy(bool flag)
    {
        if (flag)
        {
            // Money is checked against the price fixed when the row was built.
            if (clubController.Money >= price)
            {
                clubController.addMoney(-price);
                ItemManage.addItem(equipmentId, itemType.equipment, 1);


                TipsManage.showDisappearTips(41, "", "", false, 1.5f);

                //装备购买成功打点
                AchievementManage.finishAchievementOnce(10);
                if (GuideManage.isNotDoneGuide(GuideEvent.GetEquipment))
                {
                    GuideManage.triggerEvent(GuideEvent.GetEquipment);
                    // Closing the shop relies on this row sitting exactly four levels below the
                    // UI_ShopEquipment object.
                    transform.parent.parent.parent.parent.GetComponent<UI_ShopEquipment>().DestroyUI();
                }
            }
            else
            {
                TipsManage.showDisappearTips(2, "", "", true, 1.5f);
            }
        }
    }
}
