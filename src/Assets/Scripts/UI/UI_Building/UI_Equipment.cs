/*
 * Lists the equipment a role can put into one slot: the currently equipped item sits at the top,
 * followed by a scrollable column of warehouse items of the same type. Closing destroys the panel
 * and then passes true to the callback, if setCallBack supplied one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_Equipment : UI_Base {
	public Text equipmentTypeText;

	private list_equipment selfEquipment;
	public GameObject equipmentWidget;
	public GameObject listContent;
    System.Action<bool> callBack;
    public UI_Equipment()
    {

	}

	public override void Start () {
		base.Start ();
        showGrayFloor();
	}

	public void onClose(){
        DestroyUI ();
        if (callBack != null)
        {
            callBack(true);
        }
	}

    public void setCallBack(System.Action<bool> action)
    {
        callBack = action;
    }

	public void showEquipmentList(RoleAttribute attribute,EquipmentType type){

		GameObject equipmentObj=Instantiate (Resources.Load ("Prefabs/UI/widget/list_equipment")) as GameObject;
		equipmentObj.transform.SetParent (this.transform,false);

		selfEquipment = equipmentObj.GetComponent<list_equipment>();
        // Equipment types count from 1 while slots count from 0, e.g. type 1 reads
        // equipmentList[0].
        int equipId =attribute.equipmentList[(int)type-1];
        wareHouseEquipment w = ItemManage.createWarehouseEquipmentById(equipId,attribute.roleid);
        selfEquipment.initWithData(w,attribute,this);

		List<wareHouseEquipment> list=ItemManage.getWarehouseEquipmentList ((int)type,true,attribute.roleid, "desc");
		Vector2 v=listContent.GetComponent<RectTransform> ().sizeDelta;

		int idex = 0;
		float height = equipmentWidget.GetComponent<RectTransform> ().rect.height;

		float space = 10;


		// The content is at least as tall as its current height, or rows × (height + 10); e.g. 5
		// rows of 100 need 550.
		float theContentHeight =  Mathf.Max(v.y,(height+space)*list.Count);


		listContent.GetComponent<RectTransform> ().sizeDelta = new Vector2 (v.x,theContentHeight);
		// The content is shifted down by half its height.
		listContent.transform.localPosition=new Vector3(0,-theContentHeight/2,0);

		foreach (wareHouseEquipment equip in list) 
		{
			GameObject newEquipment = Instantiate (equipmentWidget);
			newEquipment.GetComponent<RectTransform> ().anchorMin = new Vector2 (0.5f, 1);
			newEquipment.GetComponent<RectTransform> ().anchorMax = new Vector2 (0.5f, 1);
			newEquipment.GetComponent<list_equipment> ().initWithData (equip,attribute,this);
            // Rows are anchored to the top centre, so row idex centres at -height/2 - idex ×
            // (height + 10), e.g. row 2 of height 100 sits at -260.
            newEquipment.transform.localPosition=new Vector3(0,-height / 2 - idex * (height + space), 0);
            newEquipment.transform.SetParent(listContent.transform, false);//必须放在laocalposition下面，不然下面两行会导致anchor归零，移动位置
			idex+=1;
		}



	}
}
