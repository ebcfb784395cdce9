/*
 * Builds the aims panel. Start loads the list_aims1 widget prefab and fills the panel's "Image"
 * child with one list_aims widget per entry of AimsManage.aimsList, then fires the OpenTask guide
 * event and clears the NewRewardAims red point. Each widget is initialised with its aims_config
 * and this panel as owner. checkRefreshCount passes the call on to every widget kept in
 * all_aims_list.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using LitJson;
using DG.Tweening;

public class UI_AIMS : UI_Base {
    public Button closeButton;

    Transform content;

    GameObject list_aims_widget;

    List<list_aims> all_aims_list = new List<list_aims>();

    /// <summary>
    /// When true, closing the panel also fires the GetEquipment guide event.
    /// </summary>
    public bool triggerEquipmentGuide = false;

    #region initUI
    public override void Start()
    {
        base.Start();

        showGrayFloor();

        EventTriggerListener.Get(closeButton.gameObject).onClick = onClose;

        list_aims_widget = (GameObject)Resources.Load("Prefabs/UI/widget/list_aims1");

        // 取得背景框
        content = transform.Find("Image");

        showAimsList();

        GuideManage.triggerEvent(GuideEvent.OpenTask);

        RedPointManage.clearRedPoint(redPointType.NewRewardAims);
    }
    #endregion

    void onClose(GameObject go, UnityEngine.EventSystems.PointerEventData eventData)
    {
        DestroyUI();

        // The equipment guide event fires only after the panel has been destroyed.
        if(triggerEquipmentGuide)
        {
            GuideManage.triggerEvent(GuideEvent.GetEquipment);
        }
    }


    private void showAimsList()
    {
        // An empty list opens the aims system first, so the loop below reads the list only after
        // that call.
        if(AimsManage.aimsList.Count == 0)
        {
            AimsManage.openAimsSystem();
        }
        
        int t = 0;
        foreach (aims_config aims_id in AimsManage.aimsList)
        {
            t++;
            GameObject node_obj = Instantiate(list_aims_widget);
            list_aims list = node_obj.GetComponent<list_aims>();
            
            list.transform.SetParent(content.transform);

            // Only the first three widgets get fixed slots, 330 units apart on one row (x = -330,
            // 0, 330). A fourth or later widget keeps whatever position it had after SetParent.
            if(t == 1)
            {
                list.transform.localPosition = new Vector3(-330, -28, 0);
            }
            else if(t == 2)
            {
                list.transform.localPosition = new Vector3(0, -28, 0);
            }
            else if(t == 3)
            {
                list.transform.localPosition = new Vector3(330, -28, 0);
            }

            list.initWithData(aims_id, this);

            all_aims_list.Add(list);
        }

    }

    /// <summary>
    /// The list is empty until showAimsList has run in Start.
    /// </summary>
    public void checkRefreshCount()
    {
        foreach(list_aims li in all_aims_list)
        {
            li.checkRefreshCount();
        }
    }


}
