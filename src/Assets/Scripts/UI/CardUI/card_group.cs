/*
 * Deals a small fan of cards and lets the player flip them one at a time. initWithData stores the
 * ids, and startAnimation spawns one card per id on staggered real-time delays. Each onClick
 * removes the previously flipped card and brings the next one forward. After the last card it
 * refreshes the top attribute bar, tells ui_ExpressDelivery to finish and destroys the group.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System.Collections;

public class card_group : UI_Base
{
    private List<int> cardIdList;

    private List<card> cardList = new List<card>();

    public UI_ExpressDelivery ui_ExpressDelivery;

    public GameObject card_prefab;

    private int currentCardNum;

    // Start is called before the first frame update
    void Start()
    {
        base.Start();
    }

    //初始化卡片组
    public void initWithData(List<int> list)
    {
        cardIdList = list;
    }

    public void startAnimation()
    {
        for (int i = 0; i < cardIdList.Count; i++)
        {
            int card_id = cardIdList[i];
            StartCoroutine(delayShowCard(i, card_id));
        }
    }

    private IEnumerator delayShowCard(int i, int card_id)
    {
        // Cards appear 0.2 s apart, and WaitForSecondsRealtime is unaffected by Time.timeScale.
        float time = 0.2f * i;
        yield return new WaitForSecondsRealtime(time);
        GameObject card = Instantiate(card_prefab);
        card.transform.SetParent(transform);
        // Indices 0, 1 and 2 get 15, 10 and 5 degrees of tilt and x positions of -70, 20 and 110.
        // A lone card is centred at the origin.
        card.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 15 - i*5));
        card.transform.localScale = Vector3.one;
        if (i == 0)
        {
            card.transform.localPosition = new Vector3(-70 + i * 90, 0, 100 * i);
            if (cardIdList.Count == 1)
            {
                card.transform.localPosition = new Vector3(0, 0, 0);
            }
        }
        else if (i == 1)
        {
            card.transform.localPosition = new Vector3(-70 + i * 90, 0, 100 * i);
        }
        else
        {
            card.transform.localPosition = new Vector3(-70 + i * 90, 0, 100 * i);
        }
        // Each new card goes first among its siblings, so it is drawn behind the cards dealt
        // before it.
        card.transform.SetAsFirstSibling();
        global::card cardUI = card.transform.Find("card").GetComponent<global::card>();
        cardUI.initWithData(card_id);
        cardList.Add(cardUI);
    }

    public void setUI_ExpressDelivery(UI_ExpressDelivery _ui)
    {
        ui_ExpressDelivery = _ui;
    }

    //点击切换卡片
    public void onClick()
    {
        // Clicks are ignored until every card has been spawned.
        if (cardList.Count < cardIdList.Count)
        {
            return;
        }
        if (currentCardNum > 0)
        {
            Animator ani = cardList[currentCardNum - 1].GetComponent<Animator>();
            // If the previous card is still playing its Card4 state, the click is dropped.
            if (ani.GetCurrentAnimatorStateInfo(0).normalizedTime < 1 && ani.GetCurrentAnimatorStateInfo(0).IsName("Card4"))
            {
                //翻牌动画没有播完，无法点击
                return;
            }
            cardList[currentCardNum - 1].DestroyUI();
        }
        for (int i = currentCardNum + 1; i < cardIdList.Count; i++)
        {
            cardList[i].showCardClickEffect();
        }
        // With three cards, clicks one to three turn cards 0, 1 and 2, and the fourth click closes
        // the group.
        if (currentCardNum == cardList.Count)
        {
            uiController.uitop.updateAttributeShow();
            ui_ExpressDelivery.endOpen();
            DestroyUI();
            return;
        }
        cardList[currentCardNum].turnCard();
        // The parent is the spawned prefab root, which slides to (-32, 0) and straightens over 0.4
        // s in unscaled time.
        cardList[currentCardNum].transform.parent.DOLocalMove(new Vector3(-32,0,0), 0.4f).SetUpdate(true);
        cardList[currentCardNum].transform.parent.DOLocalRotate(new Vector3(0, 0, 0), 0.4f).SetUpdate(true);
        currentCardNum++;
    }
}
