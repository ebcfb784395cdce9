/*
 * Builds a horizontally scrolling warehouse list that shows either usable items (type 4, the
 * default) or warehouse equipment of a chosen type. Start, the menu toggles and each card's
 * refresh callback all go through showList, which clears the content object and rebuilds every
 * card from ItemManage data. The layout code sizes the content to fit the cards and places them
 * left to right from its left edge. The static canClickSell flag is shared with other code and is
 * reset to true on every rebuild.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class UI_Warehouse : UI_Base
{
    public Button closeButton;
    public GameObject scrollViewContent;
    public GameObject widgetEquipment;
    public GameObject widgetItem;
    public Toggle[] toggleMenuList;
    /// <summary>
    /// Type 4 selects the item list; any other value is passed to ItemManage as an equipment type.
    /// </summary>
    int current_type = 4;
    public static bool canClickSell = true;//是否销毁物品跳过二次确认
    public override void Start()
    {
        base.Start();
        showGrayFloor(0f);
        EventTriggerListener.Get(closeButton.gameObject).onClick = onClose;
        showList(current_type);
        GuideManage.triggerEvent(GuideEvent.OpenWarehouse);
    }
    public void clickMenu(int num)
    {
        // num is 1-based, so menu 1 maps to toggleMenuList[0]; making it the last sibling draws it
        // above the other toggles.
        toggleMenuList[num-1].transform.SetAsLastSibling();
        showList(num);
    }

    void showList(int equipment_type)
    {
        // Resetting here keeps the skip-confirmation state set while using an earlier list from
        // carrying over into the new one.
        canClickSell = true;
        current_type = equipment_type;
        // Old cards are removed first; otherwise each refresh would add a second set.
        CommonManage.removeAllChild(scrollViewContent);
        //物品
        if(current_type == 4)
        {
            List<itemTypeCount> itemList = ItemManage.getCanUseItemList();
            int index = 0;
            Vector2 sizeDelta = scrollViewContent.GetComponent<RectTransform>().sizeDelta;
            float width = widgetItem.GetComponent<RectTransform>().rect.width;
            float edge = 10f;
            // The content is at least 980 wide, and each card takes its width plus a 10-unit gap:
            // cards 100 wide and 12 items give 1320.
            float totalWidth = Mathf.Max(980, (width + edge) * itemList.Count);
            scrollViewContent.GetComponent<RectTransform>().sizeDelta = new Vector2(totalWidth, sizeDelta.y);
            // With the 980 minimum x is 0; with 1320 it is 660 - 490 = 170.
            scrollViewContent.transform.localPosition = new Vector3(totalWidth/2 - 490f, 0, 0);
            foreach (itemTypeCount item in itemList)
            {
                int quality = ItemManage.itemList[item.id]["item_quality"].AsInt;
                GameObject goItem = Instantiate(widgetItem);
                // Anchoring at the left middle makes the x set below measure from the content's
                // left edge.
                goItem.GetComponent<RectTransform>().anchorMin = new Vector2(0,0.5f);
                goItem.GetComponent<RectTransform>().anchorMax = new Vector2(0,0.5f);
                // refresh is handed to the card as a callback, letting it rebuild this list.
                goItem.GetComponent<card_item>().initWithData(item.id, item.count, quality, false, refresh);
                goItem.GetComponent<card_item>().setCanSellItem();
                // Card centres step by width + 10: with width 100, index 0 sits at 50 and index 2
                // at 270, all at y 38.
                goItem.transform.localPosition = new Vector3(width/2 + index * (width + edge), 38f, 0);
                // Passing false keeps the local position just set, now relative to the content.
                goItem.transform.SetParent(scrollViewContent.transform, false);
                index++;
            }
        }else
        {
            // Same layout as the item branch, using the equipment widget's width.
            List<wareHouseEquipment> equipmentList = ItemManage.getWarehouseEquipmentList(equipment_type);
            int index = 0;
            Vector2 sizeDelta = scrollViewContent.GetComponent<RectTransform>().sizeDelta;
            float width = widgetEquipment.GetComponent<RectTransform>().rect.width;
            float edge = 10f;
            float totalWidth = Mathf.Max(980, (width + edge) * equipmentList.Count);
            scrollViewContent.GetComponent<RectTransform>().sizeDelta = new Vector2(totalWidth, sizeDelta.y);
            scrollViewContent.transform.localPosition = new Vector3(totalWidth/2 - 490f, 0, 0);
            foreach (wareHouseEquipment dbequipment in equipmentList)
            {
                GameObject goEquipment = Instantiate(widgetEquipment);
                goEquipment.GetComponent<RectTransform>().anchorMin = new Vector2(0, 0.5f);
                goEquipment.GetComponent<RectTransform>().anchorMax = new Vector2(0, 0.5f);
                goEquipment.GetComponent<card_equipment>().initWithData(dbequipment,refresh);
                goEquipment.GetComponent<card_equipment>().setCanBeSell();
                goEquipment.transform.localPosition = new Vector3(width/2 + index * (width + edge), 38f, 0);
                goEquipment.transform.SetParent(scrollViewContent.transform, false);
                index++;
            }
        }
    }
    /// <summary>
    /// Rebuilds the current tab; the cards call this.
    /// </summary>
    public void refresh()
    {
        showList(current_type);
    }
}
