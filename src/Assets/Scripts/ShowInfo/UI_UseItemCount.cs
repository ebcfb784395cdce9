/*
 * Lets the player pick how many of one item to use with a slider, and passes that number to a
 * callback. The slider value is the chosen count divided by the held count. initWithData starts it
 * at one, and releasing the slider rounds it and snaps it to a whole count, which is stored in
 * submitUseCount. onClickUse sends that count unless it is zero or less, then closes.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System;
public class UI_UseItemCount : UI_Base {

    public Text item_name;
    public Text item_count_text;
    public Text item_use_count_text;
    public Slider useCountSlider;
    int item_id;
    int item_count;
    public Button closeButton;

    Action<int> callBack;
    /// <summary>
    /// The count sent on use; it changes only when the slider is released, not while dragging.
    /// </summary>
    int submitUseCount = 1;

    public override void Start()
    {
        base.Start();
        showGrayFloor(0f);
        EventTriggerListener.Get(closeButton.gameObject).onClick = onClose;
        EventTriggerListener.Get(useCountSlider.gameObject).onUp = onUpChangeUseItemCount;
    }

    public void initWithData(int itemId ,int itemCount, Action<int> action)
    {
        item_id = itemId;
        item_count = itemCount;

        JSONNode itemData = ItemManage.itemList[item_id];
        item_name.text = CommonManage.getLanguageByIDAndReplace("UI_words_626", CommonManage.getLanguageByID(itemData["L_item_name"], string.Empty), string.Empty);

        item_count_text.text = "(" + CommonManage.getLanguageByIDAndReplace("UI_words_42", item_count.ToString(), string.Empty) + ")";
        useCountSlider.value = (submitUseCount * 1f)/item_count;
        item_use_count_text.text = CommonManage.getLanguageByIDAndReplace("UI_words_627", submitUseCount.ToString(), string.Empty);
        this.callBack = action;
    }


    public void onClose(GameObject go, UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.onClose(go, eventData);
    }

    public void onUpChangeUseItemCount(GameObject go, UnityEngine.EventSystems.PointerEventData eventData)
    {
        // Rounds to a whole count and snaps the slider to it. Holding 8 with the slider at 0.3
        // gives 2.4, so 2, and the slider moves to 0.25. Mathf.RoundToInt rounds halves to the
        // even number, so 2.5 gives 2.
        submitUseCount = Mathf.RoundToInt(useCountSlider.value * item_count);
        useCountSlider.value = (submitUseCount * 1f) / item_count;
        item_use_count_text.text = CommonManage.getLanguageByIDAndReplace("UI_words_627", submitUseCount.ToString(), string.Empty);
    }

    public void onChangeUseCount()
    {
        // Updates only the label while dragging; submitUseCount keeps its value until release.
        int changeValue = Mathf.RoundToInt(useCountSlider.value * item_count);
        item_use_count_text.text = CommonManage.getLanguageByIDAndReplace("UI_words_627", changeValue.ToString(), string.Empty);
    }

    public void onClickUse()
    {
        // A count of zero or less closes the window without calling back.
        if(submitUseCount <=0)
        {
            this.onClose(null, null);
            return;
        }

        if(this.callBack != null)
        {
            this.callBack(submitUseCount);
        }

        this.onClose(null, null);
    }
}
