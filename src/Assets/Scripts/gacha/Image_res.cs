/*
 * Shows either an item sprite (type 1) or an equipment sprite over a background chosen by its star
 * count (type 2). Other types change nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class Image_res : UI_Base
{
	public Image itemImage;

	public Image equipmentBGImage;

	public Image equipmentImage;

	public void initWithData(int type, int id)
	{
		if (type == 1)
		{
			itemImage.gameObject.SetActive(true);
			equipmentBGImage.gameObject.SetActive(false);
			itemImage.sprite = ResManage.getItemSprite(id);
		}
		else if (type == 2)
		{
			itemImage.gameObject.SetActive(false);
			equipmentBGImage.gameObject.SetActive(true);
			// The background depends on the equipment's "peripheral_stars" config value.
			equipmentBGImage.sprite = ResManage.getEquipmentBGSprite(ItemManage.getEquipmentConfig(id)["peripheral_stars"].AsInt);
			equipmentImage.sprite = ResManage.getEquipmentSprite(id);
		}
	}
}
