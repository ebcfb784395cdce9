/*
 * Shop popup that dims the background, wires the close button, fills three purchase amounts and
 * plays staggered entry animations when it starts. Each buy button grants a fixed bundle of
 * resources in the chosen amount. Closing the popup asks any linked express-delivery panel to
 * refresh its count.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using UnityEngine.EventSystems;

public class UI_Shop : UI_Base
{
    public UI_ExpressDelivery ui_ExpressDelivery;

    public Button closeButton;
    /// <summary>
    /// Needs at least six entries: index 5 plays the shop light, 0 to 2 pop in, and 3 and 4 are
    /// activated before popping in.
    /// </summary>
    public Animator[] animatorList;

    /// <summary>
    /// Amounts granted per purchase option, indexed by clickBuy's argument: 0 gives 1, 1 gives 5, 2
    /// gives 40. It is filled in Start, so clickBuy must only run after Start.
    /// </summary>
    private List<int> priceItemList = new List<int>();

    public override void Start()
    {
        base.Start();
        showGrayFloor();
        EventTriggerListener.Get(closeButton.gameObject).onClick = onClose;

        priceItemList.Add(1);
        priceItemList.Add(5);
        priceItemList.Add(40);

        animatorList[5].Play("LightShop");

        // The delays use unscaled time, so the pop-ins play even while the time scale is zero.
        // Panels 0, 1 and 2 appear at 0.1, 0.2 and 0.3 s, and panels 3 and 4 together at 0.5 s.
        StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(() =>
        {
            animatorList[0].Play("PopUp7", 0, 0.0f);
        }, 0.1f));

        StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(() =>
        {
            animatorList[1].Play("PopUp7", 0, 0.0f);
        }, 0.2f));

        StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(() =>
        {
            animatorList[2].Play("PopUp7", 0, 0.0f);
        }, 0.3f));



        StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(() =>
        {
            animatorList[3].gameObject.SetActive(true);
            animatorList[3].Play("PopUp3");
        }, 0.5f));

        StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(() =>
        {
            animatorList[4].gameObject.SetActive(true);
            animatorList[4].Play("PopUp3");
        }, 0.5f));
    }

    private int itemId = 1;
    public void clickBuy(int num)
    {
        // For example, num 1 gives count 5, so resource itemId (1) and resources 2, 15, 16 and 17
        // each gain 5, and the tip reads "Get 5 Boxes!".
        int count = priceItemList[num];
        ItemManage.addItem(itemId, itemType.res, count);

        ItemManage.addItem(2, itemType.res, count);
        ItemManage.addItem(15, itemType.res, count);
        ItemManage.addItem(16, itemType.res, count);
        ItemManage.addItem(17, itemType.res, count);

        TipsManage.showDisappearTips("Get " + count + " Boxes!", 1.5f);
    }

    /// <summary>
    /// 关闭按钮事件
    /// </summary>
    new public void onClose(GameObject go, PointerEventData eventData)
    {
        // Declared with new, so this hides UI_Base.onClose rather than overriding it. The delegate
        // bound in Start resolves to this version.
        base.onClose(go, eventData);
        // The express-delivery panel is optional and is set through setUI_ExpressDelivery; when it
        // is null, closing only runs the base close.
        if (ui_ExpressDelivery != null)
        {
            ui_ExpressDelivery.refreshCount();
        }
    }

    public void setUI_ExpressDelivery(UI_ExpressDelivery _ui)
    {
        ui_ExpressDelivery = _ui;
    }
}
