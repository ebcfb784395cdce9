/*
 * Confirms the sale of one or all units of either a warehouse equipment entry or a resource item.
 * One of the two initWithData overloads must run first: it reads sale_price, sets the unit count
 * and fills the labels. onClickSell then removes the items through ItemManage, pays the club,
 * reports through the callback and closes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using LitJson;

public class UI_Sell : UI_Base
{
    /// <summary>
    /// Unit sale price, read from the item's sale_price entry.
    /// </summary>
    private int price = 1;
    /// <summary>
    /// Units available; for equipment it comes from the inventory, for items from the passed count.
    /// Selling all uses it.
    /// </summary>
    private int allCount = 1;

    public Text equipment_name;
    public Text equipment_count;
    public Text equipment_one_price;
    public Text equipment_all_price;

    /// <summary>
    /// Set only by the equipment overload; onClickSell takes the equipment path whenever it is
    /// non-null.
    /// </summary>
    private wareHouseEquipment equipmentInfo = null;
    private int item_id;
    private int item_count;

    public Button closeButton;

    private System.Action<int> callBack;

    public override void Start()
    {
        base.Start();
        showGrayFloor();

        EventTriggerListener.Get(closeButton.gameObject).onClick = onClose;
    }

    public void initWithData(wareHouseEquipment equipment, System.Action<int> action)
    {
        // 此处需要注意的是 wareHouse里面的id在有模块化的时候会进行更改,所以进行修改
        this.equipmentInfo = equipment;
        JSONNode equipmentNode = equipment.node;

        price = equipmentNode["sale_price"].AsInt;
        allCount = ItemManage.getItemCount(equipment.id, itemType.equipment);

        equipment_name.text = CommonManage.getLanguageByIDAndReplace("UI_words_41", (price + CommonManage.quantifier), CommonManage.getLanguageByID((string)equipmentNode["L_peripheral"]));
        equipment_count.text = "(" + CommonManage.getLanguageByIDAndReplace("UI_words_42", (allCount.ToString())) + ")";
        equipment_one_price.text = price + CommonManage.quantifier;
        // The total is units times price, e.g. 4 units at 25 shows 100 plus the quantifier.
        equipment_all_price.text = (allCount * price) + CommonManage.quantifier;

        callBack = action;
    }

    public void initWithData(int itemId, int itemCount, System.Action<int> action)
    {
        // 此处需要注意的是 wareHouse里面的id在有模块化的时候会进行更改,所以进行修改
        this.item_id = itemId;
        this.item_count = itemCount;

        JSONNode itemNode = ItemManage.itemList[item_id];

        price = itemNode["sale_price"].AsInt;
        allCount = itemCount;

        equipment_name.text = CommonManage.getLanguageByIDAndReplace("UI_words_41", (price + CommonManage.quantifier), (CommonManage.getLanguageByID((string)itemNode["L_item_name"])));
        equipment_count.text = "(" + CommonManage.getLanguageByIDAndReplace("UI_words_42", (allCount.ToString())) + ")";
        equipment_one_price.text = price + CommonManage.quantifier;
        equipment_all_price.text = (allCount * price) + CommonManage.quantifier;

        callBack = action;
    }

    /// <summary>
    /// Hides the base onClose so it can be bound as the close button listener; it only forwards the
    /// call.
    /// </summary>
    public new void onClose(GameObject go, PointerEventData eventData)
    {
        base.onClose(go, eventData);
    }

    public void onClickSell(int type)
    {
        // type 0 sells allCount units, any other value sells one.
        int count = 1;
        if ( type == 0 )    // 0 = all
        {
            count = allCount;
        }
        int retuenValue = 0;

        if (equipmentInfo != null)
        {
            // For equipment, count is also reported to AimsManage by peripheral_type below; types
            // other than 1, 2 and 3 report nothing.
            retuenValue = ItemManage.reduceItem(equipmentInfo.id, itemType.equipment, count);   // sell 

            // 如果是皮肤类型的装备 专属成就相关
            switch (equipmentInfo.node["peripheral_type"].AsInt)
            {
                case 1:
                    AimsManage.tryDoneAims(21, count); //任务类型21，出售饰品次数
                    break;

                case 2:
                    AimsManage.tryDoneAims(22, count); //任务类型22，出售拍照壁纸次数
                    break;

                case 3:
                    AimsManage.tryDoneAims(23, count); //任务类型23，出售建筑外观次数
                    break;
            }

        }
        else if (item_id > 0)
        {
            retuenValue = ItemManage.reduceItem(item_id, itemType.res, count);   // sell 

        }

        // A return of -1 from reduceItem means no payment and no callback, though the window still
        // closes.
        if( retuenValue != -1)
        {
            // Pays count × price, e.g. selling all 3 units at 50 adds 150.
            clubController.addMoney(count * price);
            this.allCount -= count;
            if (retuenValue == 0)
            {
                // A return of 0 turns off UI_Warehouse.canClickSell.
                UI_Warehouse.canClickSell = false;
            }
            if (callBack != null)
            {
                // The callback gets the same type, so the caller knows whether all or one unit was
                // sold.
                callBack(type);
            }
        }

        onClose(null, null);
    }
}
