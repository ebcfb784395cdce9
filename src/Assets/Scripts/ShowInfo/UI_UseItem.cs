/*
 * Lists the items that can currently be used as a horizontal row of item cards, and closes itself
 * once one is used. initData stores the target attribute and a result callback. Start then builds
 * the list with showList and clears the matching red-point flag. Each card gets refresh, which
 * rebuilds the list, and itemUseCallBack, which closes this window and reports success.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using UnityEngine.UI;
using System;

public class UI_UseItem : UI_Base
{
    public GameObject scrollViewContent;
    public GameObject widgetItem;
    public Button closeButton;
    RoleAttribute attribute;
    Action<bool> useCallBack;

    public override void Start()
    {
        base.Start();
        showGrayFloor(0f);
        EventTriggerListener.Get(closeButton.gameObject).onClick = onClose;
        showList();
        RedPointManage.clearRedPoint(redPointType.NewCanUseItem);
    }

    /// <summary>
    /// Must run before Start builds the list, since every card receives the stored attribute.
    /// </summary>
    public void initData(RoleAttribute _attribute, Action<bool> callback)
    {
        attribute = _attribute;
        useCallBack = callback;
    }

    void showList()
    {
        // Old cards are removed first so that refresh can rebuild the list from scratch.
        CommonManage.removeAllChild(scrollViewContent);
        List<itemTypeCount> itemTypeList = ItemManage.getCanUseItemList();

        int i = 0;

        Vector2 scrolRectSize = this.scrollViewContent.GetComponent<RectTransform>().sizeDelta;

        float needReplacePosX = widgetItem.GetComponent<RectTransform>().rect.width;
        float offPosX = 10f;

        // The content is at least as wide as the view, and otherwise one slot (card width plus 10)
        // per item; five cards 160 wide need 850.
        float width = Mathf.Max(scrolRectSize.x, (needReplacePosX + offPosX) * itemTypeList.Count);

        this.scrollViewContent.GetComponent<RectTransform>().sizeDelta = new Vector2(width, scrolRectSize.y);
        this.scrollViewContent.transform.localPosition = new Vector3(width / 2f, 0f, 0f);

        foreach (itemTypeCount item in itemTypeList)
        {
            int quality = ItemManage.itemList[item.id]["item_quality"].AsInt;

            GameObject widget = GameObject.Instantiate(widgetItem);

            widget.GetComponent<RectTransform>().anchorMin = new Vector2(0f, 0.5f);
            widget.GetComponent<RectTransform>().anchorMax = new Vector2(0f, 0.5f);

            widget.GetComponent<card_item>().initWithData(item.id, item.count, quality, false, refresh);
            widget.GetComponent<card_item>().setCanUseItem(attribute, itemUseCallBack);

            // Cards are anchored at the left middle, so the first card's left edge sits at x 0 and
            // each next card starts one slot further on; with width 160 the centres are 80, 250
            // and 420.
            widget.transform.localPosition = new Vector3((needReplacePosX / 2f) + i * (needReplacePosX + offPosX), 38, 0);
            widget.transform.SetParent(scrollViewContent.transform, false);
            i++;


            RedPointManage.checkGORedPoint(widget.transform, redPointType.NewCanUseItem, new Vector3(92f, 181f, 0), item.id, 1f);
        }
    }

    public void refresh()
    {
        //获得道具的时候调用 这里需要刷新列表
        showList();
    }

    public void itemUseCallBack()
    {
        // The window is destroyed before the caller is told that the item was used.
        this.DestroyUI();
        this.useCallBack(true);
    }

    public void onClose(GameObject go, UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.onClose(go, eventData);
    }
}
