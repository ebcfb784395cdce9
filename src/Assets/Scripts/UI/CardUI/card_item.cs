/*
 * Shows an item card with its name, optional description, count badge and quality art, and handles
 * using or selling the item. initWithData fills the card from ItemManage.itemList and keeps the
 * id, star level, count and refresh callback, while setCanUseItem and setCanSellItem show the
 * buttons. Using goes through a count picker into submitUse, which spends the items on the stored
 * RoleAttribute and flies the card away. Selling goes through the sell panel into sellCallBack.
 */
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class card_item : UI_Base
{
    public Text item_name;
    public Text item_count;
    public Image itemImage;
    public Image itemBG;
    public Image descImage;
    public Text descText;
    public Button useButton;
    public Button sellButton;
    public Animator ui_animator;
    public Image countBG;

    private System.Action refreshList;
    private System.Action useCallBack;

    private int itemId;
    private int leftCount;
    private RoleAttribute useAttribute;
    private JSONNode node;
    private int itemCardStar;

    public void initWithData(int item_id, int itemCount,int cardStar, bool isShowAnimation= false, System.Action refreshListCallBack = null)
    {
        if (!isShowAnimation)
        {
            Destroy(GetComponent<Animator>());
        }
        node = ItemManage.itemList[item_id];
        item_name.text = CommonManage.getLanguageByID(node["L_item_name"], string.Empty);
        // The description appears only when item_function is non-empty, and its {s1} placeholder
        // is replaced by the node's s1 value.
        if(node["item_function"].ToString() != string.Empty)
        {
            descImage.gameObject.SetActive(true);
            descImage.color = ResManage.getLevelColor(cardStar);
            descText.text = CommonManage.getLanguageByID(node["L_item_function"], string.Empty).ToString().Replace("{s1}", node["s1"]);
            descText.GetComponent<CircleOutline>().effectColor = ResManage.getLevelOuterColor(cardStar);
        }
        else
        {
            descImage.gameObject.SetActive(false);
        }
        itemImage.sprite = ResManage.getItemSprite(item_id);
        itemBG.sprite = ResManage.getItemBGSprite(cardStar);
        item_count.text = "X" + itemCount;
        if(countBG != null)
        {
            // countBG may be unassigned, and the badge is hidden for a single item.
            if(itemCount == 1)
            {
                countBG.gameObject.SetActive(false);
            }
            else
            {
                countBG.gameObject.SetActive(true);
            }
        }
        itemId = item_id;
        itemCardStar = cardStar;
        leftCount = itemCount;
        refreshList = refreshListCallBack;

        item_name.GetComponent<CircleOutline>().effectColor = ResManage.getLevelOuterColor(cardStar);
    }

    public void onClickUse()
    {
        GameObject useCountObj = uiController.showNode(UI_NODE.UI_UseItemCount);
        useCountObj.GetComponent<UI_UseItemCount>().initWithData(itemId, leftCount, submitUse);
    }

    public void submitUse(int useCount)
    {
        // Refuses a count larger than the one held, and leftCount drops before the use is applied.
        if (leftCount < useCount) return;
        leftCount -= useCount;
        // useAttribute and useCallBack come from setCanUseItem, which has to run before the use
        // button is pressed.
        ItemManage.useItem(useAttribute, itemId, useCount);
        // The label shows the amount used, because this card flies to CommonManage.playerStandPos
        // and is destroyed after 1.5 s in unscaled time.
        item_count.text = "X" + useCount;
        useButton.gameObject.SetActive(false);
        transform.SetParent(uiController.canvas);
        ui_animator.Play("CardItem_use");
        transform.DOMove(CommonManage.playerStandPos, 0.3f).SetUpdate(true);
        StartCoroutine(
            CommonManage.DelayToInvokeDoUnscaleTime(() =>
            {
                Destroy(gameObject);
            }
            , 1.5f)
        );
        useCallBack();
    }

    public void onClickSell()
    {
        if (!UI_Warehouse.canClickSell) return;
        GameObject sellObj = uiController.showNode(UI_NODE.UI_Sell);
        sellObj.GetComponent<UI_Sell>().initWithData(itemId, leftCount, sellCallBack);
    }

    public void sellCallBack(int type)
    {
        AudioCenter.playSound("sell1");
        // Stock is re-read as a res item. If any remains, the label updates and a copy showing
        // count 1 rises and is removed after 1 s. If none remains, this card plays its sell
        // animation and the list refreshes after 0.8 s.
        leftCount = ItemManage.getItemCount(itemId, itemType.res);

        if (leftCount > 0)
        {
            //还有物品，播放特效
            item_count.text = "X" + leftCount;
            GameObject roleObj = Instantiate(Resources.Load<GameObject>("Prefabs/UI/widget/card/card_item"));
            roleObj.GetComponent<card_item>().initWithData(itemId, 1, itemCardStar);
            roleObj.transform.position = transform.position;
            roleObj.transform.DOLocalMoveY(60, 0.3f).SetUpdate(true);
            roleObj.transform.SetParent(uiController.canvas);
            clubController.StartCoroutine(
                CommonManage.DelayToInvokeDoUnscaleTime(() =>
                {
                    Destroy(roleObj);
                }
                , 1.0f)
            );
            clubController.StartCoroutine(
                CommonManage.DelayToInvokeDoUnscaleTime(() =>
                {
                    roleObj.GetComponent<card_item>().ui_animator.Play("CardItem_sell");
                }
                , 0.3f)
            );
        }
        else
        {
            //没有物品，删除
            sellButton.gameObject.SetActive(false);
            ui_animator.Play("CardItem_sell");

            clubController.StartCoroutine(
                CommonManage.DelayToInvokeDoUnscaleTime(() =>
                {
                    refreshList();
                }
                , 0.8f)
            );
        }
    }

    public void setCanUseItem(RoleAttribute attribute, System.Action _useCallBack)
    {
        useCallBack = _useCallBack;
        useAttribute = attribute;
        useButton.gameObject.SetActive(true);
    }

    public void setCanSellItem()
    {
        sellButton.gameObject.SetActive(true);
    }
}
