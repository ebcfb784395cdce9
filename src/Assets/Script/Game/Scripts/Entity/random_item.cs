/*
 * Shows one randomItem as a UI slot: a frame, an optional icon and a count label. Type 1 uses the
 * item's own sprite as the frame. Type 2 draws a quality frame chosen by the equipment's star
 * rating and puts the equipment sprite in the icon on top. For any other type, the frame and icon
 * keep whatever they showed before, and only the count label is updated.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class random_item : MonoBehaviour {
	public Image frameImage;
	public Image iconIamge;
	public Text itemCountText;
    public Image countBGImage;//道具数量背景框
	private randomItem item;

    public void initWithData(randomItem item) {
	    this.item = item;
		//道具
        if (item.type == 1) {
            frameImage.sprite = getItemSprite(item);
            frameImage.SetNativeSize();
            // The item sprite replaces the frame here, so the separate icon would only duplicate
            // it.
            iconIamge.gameObject.SetActive(false);
		}
		else if (item.type == 2) {
            int stars = ItemManage.getEquipmentConfig(item.id)["peripheral_stars"].AsInt;
            // Stars index the quality sprites from 1, so a 1-star piece uses the first sprite.
            frameImage.sprite = UIController.singleton.equipmentQualitySprites[stars - 1];
			frameImage.SetNativeSize();
			iconIamge.gameObject.SetActive(true);
		    iconIamge.sprite = getItemSprite(item);
		    iconIamge.SetNativeSize();
		}

	    // A count of 1 or less hides the label. The background image is optional and is
	    // null-checked before each use.
	    if (item.finalCount > 1) {
	        if (countBGImage) {
	            countBGImage.gameObject.SetActive(true);
	        }
	        itemCountText.gameObject.SetActive(true);
            itemCountText.text = item.finalCount.ToString();
        } else {
	        if (countBGImage) {
	            countBGImage.gameObject.SetActive(false);
	        }
	        itemCountText.gameObject.SetActive(false);
        }
	}

	/// <summary>
	/// Returns null for any type other than 1 or 2.
	/// </summary>
	Sprite getItemSprite(randomItem item) {
		Sprite sp=null;
		//道具
		if (item.type == 1) {
			sp = ResManage.getItemSprite(item.id);
		} else if (item.type == 2) {
			sp = ResManage.getEquipmentSprite(item.id);
		}
		return sp;
	}

}
