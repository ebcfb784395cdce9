/*
 * Hosts per-staff countdown rows and slide-in tip banners on a panel sized to the screen.
 * addWorkTime stacks each new row one_space units below the rows already listed, and refreshList
 * removes completed rows and moves the remaining ones up. addTips slides a banner in from 400
 * units to the right, pushes older banners upward, then removes and destroys it after 4 seconds.
 * addManagerSkillPointTips shows a separate trophy banner on the main canvas, and both tip methods
 * play "tips5" after 0.1 seconds.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class UI_CountDown : UI_Base
{
	public GameObject countDownPrefab;
	private List<list_countdown> countdownList = new List<list_countdown>();
	/// <summary>
	/// Vertical distance in local units between stacked countdown rows.
	/// </summary>
	private float one_space = 80;
    public GameObject tipsPrefab;
    private List<GameObject> tipsList=new List<GameObject>();
    public UI_CountDown()
    {

    }

    /// <summary>
    /// On screens longer than the design size, the panel takes the adaptive width and the canvas
    /// scaler matches height (1); otherwise it uses the design size, shifts down by the height
    /// offset and matches width (0).
    /// </summary>
    public void updateAdaptation()
    {

        if (CommonManage.isScreenLonger())
        {
            GetComponent<RectTransform>().sizeDelta = new Vector2(CommonManage.getScreenAdaptiveLength(), CommonManage.UIDesignSize.y);
            transform.localPosition = new Vector3(0, 0, 0);
            uiController.canvas.GetComponent<CanvasScaler>().matchWidthOrHeight = 1;
        }
        else
        {
            GetComponent<RectTransform>().sizeDelta = new Vector2(CommonManage.UIDesignSize.x, CommonManage.UIDesignSize.y);
            transform.localPosition = new Vector3(0, CommonManage.getScreenHeightOffset(), 0);
            uiController.canvas.GetComponent<CanvasScaler>().matchWidthOrHeight = 0;
        }
    }
    public override void Start()
    {
        base.Start();

        updateAdaptation();
    }

    public void updateTest()
    {

    }

    public void addWorkTime(RoleAnimation role)
    {
        GameObject row = Instantiate(countDownPrefab);
        row.transform.SetParent(this.transform, false);
        // Each row drops by the number of rows already listed, e.g. the third row (Count 2) sits
        // 160 units below the prefab position.
        row.transform.localPosition -= new Vector3(0, countdownList.Count * one_space, 0);

        list_countdown countdowm = row.GetComponent<list_countdown>();
        countdowm.initWithData(role,this);

        countdownList.Add(countdowm);
    }

    public void addTips(string str)
    {
        int idex = 0;
        foreach(GameObject item in tipsList)
        {
            // An older tip at position idex moves to 282 - 50 × (Count - idex); with two tips
            // already shown they go to 182 and 232, freeing 282 for the new one.
            item.transform.DOLocalMoveY(282-50 * (tipsList.Count-idex), 0.4f).SetEase(Ease.OutQuad);
            idex++;
        }

        GameObject tipsObj= Instantiate(tipsPrefab);
        // The position is set before SetParent with worldPositionStays false, so (400, 282) stays
        // local to this panel and the tween then slides it to x 0.
        tipsObj.transform.localPosition = new Vector3(400, 282, 0);
        tipsObj.transform.SetParent(this.transform, false);
        tipsObj.transform.DOBlendableLocalMoveBy(new Vector3(-400, 0, 0), 0.4f).SetEase(Ease.OutQuad);

        tipsList.Add(tipsObj);

        Text tips = tipsObj.transform.Find("Text").GetComponent<Text>();

        tips.text = str;

        // The banner width follows the text's preferred width plus 100 units of padding.
        tipsObj.GetComponent<RectTransform>().sizeDelta = new Vector2( tips.preferredWidth+100,46);

        StartCoroutine(CommonManage.DelayToInvokeDo(() =>
        {
            // The expired tip is removed by reference before it is destroyed, so later calls only
            // restack tips that still exist.
            for (int i = 0; i < tipsList.Count; i++)
            {
                if (tipsList[i] == tipsObj)
                {
                    tipsList.RemoveAt(i);
                    break;
                }
            }
            Destroy(tipsObj);
        }, 4));

        StartCoroutine(CommonManage.DelayToInvokeDo(() =>
        {
            AudioCenter.playSound("tips5");
        }, 0.1f));
    }

    public void addManagerSkillPointTips(int count)
    {
        GameObject tipsObj = Instantiate((GameObject)Resources.Load("Prefabs/UI/UI_tip4"));
        tipsObj.transform.localPosition = new Vector3(400, 282, 0);

        // A count of 2 starts the banner 50 units lower, at 232 instead of 282.
        if (count == 2)
        {
            tipsObj.transform.localPosition = new Vector3(400, 232, 0);
        }

        // The banner is parented to the main canvas and never joins tipsList, so addTips does not
        // push it; its tween and removal use unscaled time.
        tipsObj.transform.SetParent(uiController.canvas, false);
        tipsObj.transform.DOBlendableLocalMoveBy(new Vector3(-400, 0, 0), 0.4f).SetEase(Ease.OutQuad).SetUpdate(true);


        Text tips = tipsObj.transform.Find("Text1").GetComponent<Text>();

        tips.text = CommonManage.getLanguage("奖杯")+"+" + count;

        tipsObj.GetComponent<RectTransform>().sizeDelta = new Vector2(tips.preferredWidth + 150, 46);

        StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(() =>
        {
            Destroy(tipsObj);
        }, 4));

        StartCoroutine(CommonManage.DelayToInvokeDo(() =>
        {
            AudioCenter.playSound("tips5");
        }, 0.1f));
    }

    /// <summary>
    /// Destroys each completed row, then moves rows from the recorded index onward up by one_space.
    /// </summary>
    public void refreshList()
    {
        int idex = 0;
        for (int i = 0; i < countdownList.Count;i++)
        {
            list_countdown countdown = countdownList[i];
            if (countdown.isCompleted())
            {
                idex = i;
                countdownList.RemoveAt(i);
                Destroy(countdown.gameObject);
            }
        }

        for (int i = 0; i < countdownList.Count; i++)
        {
            list_countdown countdown = countdownList[i];
            if (i >= idex)
            {
                countdown.transform.localPosition += new Vector3(0, one_space, 0);
            }
        }
    }
}
