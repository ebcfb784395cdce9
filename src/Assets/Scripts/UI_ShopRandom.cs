/*
 * Random shop with six fixed slots built from clubController.randomShopList. Each slot is cloned
 * from a template at a marker position and named by its index, which the click handler parses back
 * to find the entry. Unsold slots show a resource card or an equipment card, with the price tinted
 * by quality and a sale badge when discounted; sold slots jump straight to the sold-out state. A
 * purchase passes through a confirm tip to submitBuyItem, which checks money, marks the entry
 * sold, charges, grants the item, animates the slot and shows a dialogue keyed by how many slots
 * are sold. Buying a peripheral arms the equipment guide, which fires when the UI is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using UnityEngine.EventSystems;

public class UI_ShopRandom : UI_Base
{
    /// <summary>
    /// The markers only supply positions; Start hides all of them, and initData reads indices 0 to
    /// 5.
    /// </summary>
    public Transform[] itemPosList; //6个位置
    public GameObject oneItemWidget; //只显示6个位置

    public Transform contentRoot;

    public Animator dialogueAnimator;
    public Text dialogueText;

    /// <summary>
    /// Set by onClickBuyItem and read by submitBuyItem after the confirm tip, so the clicked slot
    /// is the one bought and animated.
    /// </summary>
    private GameObject currentItemGO;
    private shopRandomItem currentItem;

    /// <summary>
    /// Set only when a peripheral is bought while the GetEquipment guide is unfinished, and checked
    /// in DestroyUI.
    /// </summary>
    private bool triggerEquipmentGuide;

    public override void Start()
    {
        base.Start();
        showGrayFloor();

        foreach (Transform t in itemPosList)
        {
            t.gameObject.SetActive(false);
        }

        initData();
    }

    private void initData()
    {
        // Any list length other than exactly six leaves the shop with no slots at all.
        if (clubController.randomShopList.Count != 6)
        {
            return;
        }

        for (int i = 0; i < 6; i++)
        {
            GameObject itemGO = GameObject.Instantiate(oneItemWidget);
            itemGO.SetActive(true);
            itemGO.transform.SetParent(contentRoot, false);
            itemGO.transform.localPosition = itemPosList[i].localPosition;
            // The index stored as the name is how onClickBuyItem maps a clicked slot back to its
            // list entry.
            itemGO.name = i.ToString();

            itemGO.transform.Find("SellOut/Text").GetComponent<Text>().text = CommonManage.getLanguageByID("UI_words_600");

            if (clubController.randomShopList[i].isSold)
            {
                itemGO.transform.Find("card_item").gameObject.SetActive(false);
                // Starting at normalized time 1.0 jumps to the animation's last frame, so
                // previously sold slots appear sold out without playing the transition.
                itemGO.transform.Find("SellOut").GetComponent<Animator>().Play("ShopRandom2", 0, 1.0f);
            }
            else
            {
                initOneItem(itemGO, i);
                // Slots already sold get no click handler. Slots bought during this session keep
                // theirs, and the isSold check in onClickBuyItem stops a repeat purchase.
                EventTriggerListener.Get(itemGO.gameObject).onClick = onClickBuyItem;
            }


        }
    }

    /// <summary>
    /// 点击购买处理逻辑
    /// </summary>
    /// <param name="index"></param>
    public void clickBuy(int index)
    {
    }

    /// <summary>
    /// 是配置进widget中
    /// </summary>
    private void initOneItem(GameObject go, int itemIndex)
    {
        shopRandomItem item = clubController.randomShopList[itemIndex];
        card_item card_item_go = go.transform.Find("card_item/card_item/card_item").GetComponent<card_item>(); //背包物体
        card_equipment card_equipment_go=go.transform.Find("card_item/card_item/card_equipment").GetComponent<card_equipment>();

        // Only itemType.res uses the resource card. Every other type, including peripherals, uses
        // the equipment card with a wareHouseEquipment looked up from ItemManage.equipmentList by
        // id.
        if (item.type == itemType.res)
        {
            card_item_go.gameObject.SetActive(true);
                card_equipment_go.gameObject.SetActive(false);
            card_item_go.transform.Find("Price/Text").GetComponent<Text>().text = item.totalPrice + CommonManage.quantifier;
                card_item_go.transform.Find("Price").GetComponent<Image>().color = getCardBGLevelColor(item.quality);
            card_item_go.initWithData(item.id, item.count, item.quality);
        }
        else
        {
            card_item_go.gameObject.SetActive(false);
            card_equipment_go.gameObject.SetActive(true);
            card_equipment_go.transform.Find("Price/Text").GetComponent<Text>().text = item.totalPrice + CommonManage.quantifier;
            card_equipment_go.transform.Find("Price").GetComponent<Image>().color = getCardBGLevelColor(item.quality);
            wareHouseEquipment we = new wareHouseEquipment();
            we.id = item.id;
            we.count = item.count;
            we.node = ItemManage.equipmentList[item.id];
            card_equipment_go.initWithData(we);
        }


        // The discount is a multiplier: 1.0 shows no badge, 0.5 shows the gold badge, and any
        // other value shows the plain badge. The badge shows the discount times 100, so 0.8 shows
        // "80".
        if (item.discount != 1.0f)
        {
            if (item.discount == 0.5f)
            {
                go.transform.Find("SaleGold").gameObject.SetActive(true);
                go.transform.Find("SaleGold/Text").GetComponent<Text>().text = (item.discount * 100).ToString();
            }
            else
            {
                go.transform.Find("Sale").gameObject.SetActive(true);
                go.transform.Find("Sale/Text").GetComponent<Text>().text = (item.discount * 100).ToString();
            }
        }
    }

    /// <summary>
    /// 点击其中一个购买按钮
    /// </summary>
    /// <param name="go"></param>
    /// <param name="eventData"></param>
    private void onClickBuyItem(GameObject go, PointerEventData eventData)
    {
        currentItemGO = go;
        int itemIndex = int.Parse(go.name);
        // The entry is read from the shared list by index, so marking it sold later updates
        // clubController.randomShopList itself.
        currentItem = clubController.randomShopList[itemIndex];

        //如果点击的是已经购买过的就return
        if (currentItem.isSold)
        {
            return;
        }


        string id = currentItem.id.ToString();
        // submitBuyItem runs as the confirm callback and does not read its bool argument.
        TipsManage.showConfirmTips(TipsManage.getTipsIdString(17,currentItem.totalPrice+CommonManage.quantifier), submitBuyItem, true);
    }

    /// <summary>
    /// 真正的购买之后的处理逻辑
    /// </summary>
    private void submitBuyItem(bool t)
    {
        // Money is checked only here, after confirmation, so a confirmed purchase can still be
        // refused with tip 2 and nothing changes.
        if (clubController.Money < currentItem.totalPrice)
        {
            TipsManage.showDisappearTips(2);
            return;
        }

        // Past the money check there is no other exit, so marking the entry sold, charging and
        // granting always happen together.
        currentItem.isSold = true;

        //钱和物品处理
        clubController.addMoney(-currentItem.totalPrice);
        ItemManage.addItem(currentItem.id, currentItem.type, currentItem.count);
        if (ItemManage.isWorkPoint(currentItem.id))
        {
            // Work-point items also refresh the top bar's attribute display.
            uiController.uitop.updateAttributeShow();
        }

        //运营成就
        if (currentItem.type == itemType.peripheral)
        {
            // Only peripheral purchases count toward achievement 10.
            AchievementManage.finishAchievementOnce(10);
        }

        //特效处理
        currentItemGO.transform.Find("Sale").gameObject.SetActive(false);
        // Both badges are hidden whichever one was shown.
        currentItemGO.transform.Find("SaleGold").gameObject.SetActive(false);
        // Unlike initData, these play from time 0, so the sold-out transition and the card
        // animation run in full.
        currentItemGO.transform.Find("SellOut").GetComponent<Animator>().Play("ShopRandom2", 0, 0.0f);
        currentItemGO.transform.Find("card_item/card_item").GetComponent<Animator>().Play("ShopRandom1", 0, 0.0f);


        //计算已出售的数量
        int soldCount = 0;
        // This counts every sold entry, including earlier ones, so the dialogue reflects the
        // total. For example, the third slot sold overall looks up key 3.
        foreach(shopRandomItem item in clubController.randomShopList)
        {
            if (item.isSold)
            {
                soldCount++;
            }
        }

        showDialogue(soldCount);

        //重开引导的触发事件
        if (currentItem.type == itemType.peripheral)
        {
            // Only the flag is set here; the guide itself is triggered from DestroyUI.
            if (GuideManage.isNotDoneGuide(GuideEvent.GetEquipment))
            {
                triggerEquipmentGuide = true;
            }
        }
    }

    private void showDialogue(int haveBuyCount)
    {
        // Counts with no entry in randomShowSaleDialogueDict show no dialogue.
        if (ItemManage.randomShowSaleDialogueDict.ContainsKey(haveBuyCount))
        {
            dialogueText.text = CommonManage.getLanguageByID(ItemManage.randomShowSaleDialogueDict[haveBuyCount]);
            dialogueAnimator.Play("ShopRandom_dialog", 0, 0f);
        }
    }

    /// <summary>
    /// 返回一个颜色 通过传入的品级 是灰品 绿品 蓝品 紫品 橙品
    /// </summary>
    /// <param name="level"></param>
    public Color32 getCardBGLevelColor(int level)
    {
        // Unknown levels, including 0, fall back to opaque white; levels 1 to 5 use alpha 200.
        Color32 result = new Color32(255, 255, 255, 255);
        switch (level)
        {
			case 1:
				result = new Color32 (137, 134, 131, 200);
				break;
			case 2:
				result = new Color32 (72, 194, 43, 200);
				break;
			case 3:
				result = new Color32 (46, 116, 232, 200);
				break;
			case 4:
				result = new Color32 (197, 66, 183, 200);
				break;
			case 5:
				result = new Color32 (248, 119, 33, 200);
				break;

        }
        return result;
    }

    new public void DestroyUI()
    {
        // Declared with new, so only calls made through a UI_ShopRandom reference reach the guide
        // trigger, which fires after the base teardown.
        base.DestroyUI();
        if (triggerEquipmentGuide)
        {
            GuideManage.triggerEvent(GuideEvent.GetEquipment);
        }
    }
}
