/*
 * Equipment shop panel with tab buttons. Selecting a tab resets the previous button's background
 * sprite and text outline colour, highlights the new one, rebuilds the scroll list from the
 * unlocked equipment of that type, and hides that tab's red point. The list is laid out by hand:
 * the content is resized to fit every row, never below its current height, and each row is
 * anchored at the top centre and stacked with a fixed gap. Start opens tab 1 and clears the
 * unlock-equipment red point.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using UnityEngine.EventSystems;

public class UI_ShopEquipment : UI_Base
{
    public GameObject scrollView;
    public GameObject equipment_sell_prefab;

    public Image[] typeButtonList;
    public Sprite[] BGSprites;
    /// <summary>
    /// Stays zero until the first selectType call; tabs are numbered from 1 and map to
    /// typeButtonList[type - 1].
    /// </summary>
    private int currentSelectType;

    public List<Color32> TextColors=new List<Color32>();
    public List<Color32> TextOuterColors= new List<Color32>();

    public override void Start()
    {
        base.Start();
        showGrayFloor();

        // Index 0 is the outline for unselected tabs and index 1 for the selected one. These are
        // appended, so any entries set in the inspector come first and take those indices.
        TextOuterColors.Add(new Color32(0, 97, 218, 255)); //BG1 BLUE
        TextOuterColors.Add(new Color32(22, 156, 0, 255)); //BG2 GREEN

        // On this first call currentSelectType is 0, so it is forced to 1. Tab 1 is reset and then
        // highlighted, which leaves it selected.
        selectType(1);

		RedPointManage.clearRedPoint(redPointType.UnlockEquipment);
    }

    public void selectType(int type)
    {
        //防止重复点击
        if (type == currentSelectType)
        {
            // Reselecting the current tab does nothing, so the list is not rebuilt.
            return;
        }
        //防止最初的时候currentype为0
        if (currentSelectType == 0)
        {
            currentSelectType = 1;
        }

		typeButtonList[currentSelectType - 1].sprite = BGSprites[0];

		typeButtonList[currentSelectType - 1].transform.Find("Text").GetComponent<CircleOutline>().effectColor = TextOuterColors[0];

		typeButtonList[type - 1].sprite = BGSprites[1];

		typeButtonList[type - 1].transform.Find("Text").GetComponent<CircleOutline>().effectColor = TextOuterColors[1];

        currentSelectType = type;

		showEquipmentList (type);

		RedPointManage.setVisileRedPoint(typeButtonList[currentSelectType - 1].transform,false);
    }

    public void showEquipmentList(int type)
    {
        //1.将scrollView内部的子物体都删掉
        CommonManage.removeAllChild(scrollView);

        //2.确定装备设置按钮的数量
        List<JSONNode> equipmentList = ItemManage.getUnlockShopEquipmentList(type);

        //3.重置scrollView的size大小
        RectTransform rt = scrollView.GetComponent<RectTransform>();
        Vector2 size = rt.sizeDelta;
        float unitHeight = equipment_sell_prefab.GetComponent<RectTransform>().rect.height;
		float interval = 10f;
        // Example: rows 100 high with a 10 gap and 5 items need 550; a view that is already 600
        // tall stays 600.
        float sizeY = Mathf.Max(size.y, (unitHeight + interval) * equipmentList.Count);

        rt.sizeDelta = new Vector2(size.x, sizeY);
        // The content is moved down by half its new height, and the rows below are placed downward
        // from its top edge.
        scrollView.transform.localPosition = new Vector3(0, -sizeY / 2, 0);

        //4.实例化prefab
        int i = 0;
        foreach (JSONNode json in equipmentList)
        {
            GameObject go = Instantiate(equipment_sell_prefab);
            go.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 1);
            go.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 1);

            // Each row is set up only from the entry's peripheral_id.
            go.GetComponent<list_equipment_sell>().initWithData(json["peripheral_id"].AsInt);

            // Row i is centred at -h/2 - i*(h+10), so with h = 100 the rows sit at -50, -160 and
            // -270. The position is set before SetParent with worldPositionStays false, so it is
            // kept as the local position under the scroll view.
            go.transform.localPosition = new Vector3(0, -unitHeight / 2 - i * (unitHeight + interval), 0);
            go.transform.SetParent(scrollView.transform, false);

            i++;
        }
    }

    
}
