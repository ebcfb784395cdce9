/*
 * Builds a tutorial browser: a scrolling list of category headers, each followed by its entries,
 * next to a panel that shows the selected entry's title, text, tips and picture. showList clones
 * the two template buttons once, from the "teach" config rows in order, into buttonList, and
 * groups each category's entries in buttonDict. Clicking a header runs onClickBigButton, which
 * toggles visibility and then has updateButtonListPos restack the list and resize the scroll
 * content. Clicking an entry runs showContent, which keeps the selected button in lastClickButton
 * so the previous one can be restored. Start must build the list before it selects an entry,
 * because it picks that entry from buttonList.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UI_Tutorial : UI_Base {

    public Text titleText;
    public Text descText;
    public Image teachImage;
    public Text tipsText;
    public GameObject tipsObject;

    public GameObject bigButton;
    public GameObject smallButton;

    public Sprite unselectSprite;
    public Sprite selectSprite;
    /// <summary>
    /// Local position of the header template; showList places the first clone in this slot.
    /// </summary>
    Vector3 buttonListInitPos;
    public Button closeButton;

    public Transform arrorTransform;
    public Transform scrollViewContent;

    /// <summary>
    /// Maps a category value to its entry buttons only; headers are not stored here, so toggling a
    /// category never hides its header.
    /// </summary>
    Dictionary<int, List<GameObject>> buttonDict = new Dictionary<int, List<GameObject>>();

    /// <summary>
    /// Vertical gap between stacked buttons, added to each button's height when the next position
    /// is computed.
    /// </summary>
    float unitDis = 6;
    /// <summary>
    /// Headers and entries in display order, each header before its entries; updateButtonListPos
    /// relies on this order to stack each button under the nearest visible one before it.
    /// </summary>
    List<GameObject> buttonList = new List<GameObject>();
    List<GameObject> bigButtonList = new List<GameObject>();
    float animationOffY = 247;

    /// <summary>
    /// Lower bound on the content height set by updateButtonListPos.
    /// </summary>
    float scrollViewMinHeight = 494;

    /// <summary>
    /// 列表中最后一个显示的按钮 用于重新计算list高度
    /// </summary>
    GameObject lastButton;
    /// <summary>
    /// Currently selected entry; showContent compares against it to skip reselection and to reset
    /// its look.
    /// </summary>
    GameObject lastClickButton;

    public override void Start()
    {
        base.Start();
        buttonListInitPos = bigButton.transform.localPosition;

        showGrayFloor(0f);
        EventTriggerListener.Get(closeButton.gameObject).onClick = onClose;

        showList();

        // Index 0 is always the first category header, so index 1 is the first entry; id 1 loads
        // the first config row because showContent reads row id - 1.
        showContent(buttonList[1], 1);
    }

    public void showContent(GameObject button,int id)
    {
        // Clicking the already selected entry changes nothing and skips reloading.
        if (lastClickButton == button)
        {
            return;
        }

        if (lastClickButton != null)
        {
            lastClickButton.transform.Find("Text").GetComponent<CircleOutline>().effectColor = new Color32(12,78,206,255);
            lastClickButton.GetComponent<Image>().sprite = unselectSprite;
        }
        
        button.GetComponent<Image>().sprite = selectSprite;
        button.transform.Find("Text").GetComponent<CircleOutline>().effectColor = new Color32(169, 72, 20, 255);

        // Parenting with worldPositionStays false makes the next local position relative to the
        // selected button, so the arrow moves with it.
        arrorTransform.transform.SetParent(button.transform, false);
        arrorTransform.transform.localPosition = new Vector3(132.5f, -29, 0);

        // Entry ids are one-based here: id 3 reads the third row of the "teach" table.
        JSONNode data = ConfigManage.Data["teach"][id - 1];
        string tips = data["L_teach_tips"].ToString();

        titleText.text = CommonManage.getLanguageByID(data["L_teach_title"],string.Empty);
        descText.text = "\n" + CommonManage.getLanguageByID(data["L_teach_des"], string.Empty) + "\n";

        // The preferred height grows with the text and is raised to at least 400 so short texts
        // still fill the panel; 250 becomes 400, while 620 stays 620.
        float descHeight = this.descText.preferredHeight;
        if (descHeight < 400)
        {
            descHeight = 400;
        }

        this.descText.GetComponent<RectTransform>().sizeDelta = new Vector2(340f, descHeight);
        this.descText.transform.localPosition = new Vector3(0, -300f, 0);

        // The tips block is shown only when the entry's tips value is not an empty string.
        if (tips != string.Empty)
        {
            tipsText.text = CommonManage.getLanguageByID(tips, string.Empty);
            tipsObject.SetActive(true);
        }
        else
        {
            tipsObject.SetActive(false);
        }

        Sprite teachSprite = null;

        // The languages checked here load pictures from a matching subfolder; any other language
        // uses the base folder.
        if (ConfigManage.isEnglishLanguage() == true)
        {
            teachSprite = Resources.Load<Sprite>("UI/teach/English/" + (string)data["teach_pic"]);
        }
        else if(ConfigManage.isKoreanLanguage() == true)
        {
            teachSprite = Resources.Load<Sprite>("UI/teach/Korean/" + (string)data["teach_pic"]);
        }
        else if (ConfigManage.isJapaneseLanguage() == true)
        {
            teachSprite = Resources.Load<Sprite>("UI/teach/Japanese/" + (string)data["teach_pic"]);
        }
        else if (ConfigManage.isChineseTWLanguage() == true)
        {
            teachSprite = Resources.Load<Sprite>("UI/teach/TraditionalChinese/" + (string)data["teach_pic"]);
        }
        else
        {
            teachSprite = Resources.Load<Sprite>("UI/teach/" + (string)data["teach_pic"]);
        }

        

        // If no sprite is found, the previous picture stays on screen.
        if (teachSprite != null)
        {
            teachImage.sprite = teachSprite;
        }

        lastClickButton = button;
    }


    public void showList()
    {
        // Each new button goes at lastPos, which then moves down by that button's height plus
        // unitDis; a 64-high button moves it 70 down.
        Vector3 lastPos = buttonListInitPos;
        for (int i = 0; i < ConfigManage.Data["teach"].Count; i++)
        {
            JSONNode info = ConfigManage.Data["teach"][i];
            int type = info["teach_type"].AsInt;
            int id  = info["teach_id"].AsInt;

            // A category's first row creates its header, so headers appear in the order in which
            // categories first occur in the config.
            if (!this.buttonDict.ContainsKey(type))
            {
                List<GameObject> buttonList2 = new List<GameObject>();
                this.buttonDict.Add(type, buttonList2);

                GameObject bigButtonGameObject = GameObject.Instantiate(this.bigButton);
                bigButtonGameObject.transform.SetParent(this.bigButton.transform.parent, false);
                bigButtonGameObject.transform.localPosition = lastPos;

                bigButtonGameObject.transform.Find("Text").GetComponent<Text>().text = CommonManage.getLanguageByID(info["L_teach_type"],string.Empty);
                bigButtonGameObject.name = type.ToString();


                // type, id and smallButtonGameObject are declared inside the loop body, so each
                // listener captures its own row's values.
                bigButtonGameObject.GetComponent<Button>().onClick.AddListener(delegate () { onClickBigButton(type); });
                lastPos += new Vector3(0, -bigButtonGameObject.GetComponent<RectTransform>().sizeDelta.y - unitDis, 0);

                buttonList.Add(bigButtonGameObject);
                bigButtonList.Add(bigButtonGameObject);
            }

            //输出实例化在bigButton的上一级
            GameObject smallButtonGameObject = GameObject.Instantiate(this.smallButton);
            smallButtonGameObject.transform.SetParent(this.bigButton.transform.parent, false);
            // Entries use a fixed x and the current running y.
            smallButtonGameObject.transform.localPosition = new Vector3(-19.5f, lastPos.y, 0);

            smallButtonGameObject.transform.Find("Text").GetComponent<Text>().text = CommonManage.getLanguageByID(info["L_teach_title"],string.Empty);
            smallButtonGameObject.name = type + "-" + id;

            smallButtonGameObject.GetComponent<Button>().onClick.AddListener(delegate () { showContent(smallButtonGameObject, id); });
            lastPos += new Vector3(0, -smallButtonGameObject.GetComponent<RectTransform>().sizeDelta.y - unitDis, 0);

            this.buttonDict[type].Add(smallButtonGameObject);
            buttonList.Add(smallButtonGameObject);

           
            lastButton = smallButtonGameObject;
        }

        // The templates are hidden only after cloning, so all clones start active and every
        // category begins expanded.
        this.bigButton.SetActive(false);
        this.smallButton.SetActive(false);

        //根据最后一个button的高度计算整个list的高度
        RectTransform buttonListGO = this.bigButton.transform.parent.GetComponent<RectTransform>();
        // The height spans from the top to below the last button. A last button at y -500 gives
        // 500 + 247 + 64 = 811, and the container is then moved down by half of that, 405.5.
        float height = -(lastButton.transform.localPosition.y - animationOffY - 64f);
        buttonListGO.sizeDelta = new Vector2(270f, height);
        this.bigButton.transform.parent.localPosition = new Vector3(0, -height/2f, 0);
    }

    public void onClickBigButton(int type)
    {
        // flag ends true only if an entry of the clicked category was hidden and is now shown,
        // which means the click expanded it.
        bool flag = false;

        foreach(var positon in this.buttonDict)
        {
            foreach(GameObject tmp in positon.Value)
            {
                // Entries of all other categories are hidden, so at most one category is open
                // after a click.
                if(positon.Key == type)
                {
                    if(tmp.activeSelf == true)
                    {
                        tmp.SetActive(false);
                    }
                    else
                    {
                        flag = true;
                        tmp.SetActive(true);
                    }
                }
                else
                {
                    tmp.SetActive(false);
                }
            }
        }

        updateButtonListPos(type);

        // When a category expands, the content jumps to a fixed offset for categories 1 to 4 and
        // stays put for any other category; collapsing scrolls back to the top.
        if(flag == true)
        {
            switch (type)
            {
                case 1:
                    this.scrollViewContent.localPosition = new Vector3(0f, -105f, 0f);
                    break;
                case 2:
                    this.scrollViewContent.localPosition = new Vector3(0f, -201f, 0f);
                    break;
                case 3:
                    this.scrollViewContent.localPosition = new Vector3(0f, -73f, 0f);
                    break;
                case 4:
                    this.scrollViewContent.localPosition = new Vector3(0f, -233f, 0f);
                    break;
            }
        }
        else
        {
            this.scrollViewContent.localPosition = new Vector3(0f, 0f, 0f);
        }
    }

    public void onClickSmallButton(GameObject go,PointerEventData eventData)
    {
        // Logs the clicked object's name.
        print(go.name);
    }

    public void updateButtonListPos(int type)
    {
        // Starts from the first header, so lastButton has a value even if nothing after it is
        // visible.
        lastButton = buttonList[0];
        for (int i =0;i<this.buttonList.Count;i++)
        {
            if(i>0)
            {
                // Walks back to the nearest visible button, or to index 0, and places button i one
                // height plus gap below it; hidden buttons are placed too, but later buttons skip
                // them when they look back.
                for(int j = i-1;j>=0;j--)
                {
                    if(buttonList[j].activeSelf == true || j == 0)
                    {
                        buttonList[i].transform.localPosition = new Vector3(buttonList[i].transform.localPosition.x,
                            buttonList[j].transform.localPosition.y - buttonList[j].GetComponent<RectTransform>().sizeDelta.y - unitDis,0);
                        break;
                    }
                }
            }

            if(buttonList[i].activeSelf == true)
            {
                lastButton = buttonList[i];
            }
        }

        RectTransform sizeDelta = this.scrollViewContent.GetComponent<RectTransform>();
        float height = sizeDelta.sizeDelta.y;

        // The height runs from the content's top edge, half its current height above centre, to
        // below the last visible button. A current height of 494 and a last button at y -300 with
        // height 64 give 247 + 300 + 64 + 6 = 617.
        float currentListHeight = height / 2f - lastButton.transform.localPosition.y + lastButton.transform.GetComponent<RectTransform>().sizeDelta.y + unitDis;

        // The height never drops below scrollViewMinHeight, so a fully collapsed list still fills
        // the view.
        if (currentListHeight < scrollViewMinHeight)
        {
            currentListHeight = scrollViewMinHeight;
        }

        this.scrollViewContent.GetComponent<RectTransform>().sizeDelta = new Vector2(270f, currentListHeight);
    }
}
