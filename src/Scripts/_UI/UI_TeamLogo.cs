/*
 * Runs the team-creation screen for a new save: a team name, a logo emblem, a background panel and
 * four layer colors. Clicking a texture or color slot opens a selection panel. Only one panel is
 * open at a time, and while one is open a click on any slot closes it, then reopens for the
 * clicked slot after a delay. Picks are mirrored into the slot previews and the layered logo
 * preview under showTeamLogoTransform. The random button builds a color combination by stepwise
 * rules. Submitting validates the name, reads the chosen ids and the preview layer colors into
 * archive data, hides this screen, and asks UI_Start to continue to the story.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System;

public class UI_TeamLogo : MonoBehaviour
{

    /// <summary>
    /// Highest selectable panel id and emblem id; ids run from 1 to these values inclusive.
    /// </summary>
    private int maxTeamLogoPanelId = 14;
    private int maxTeamLogolId = 69;
    private UI_Start ui_start;
    private int selectArchiveId;

    public InputField teamNameInput;

    public GameObject texture1Object;
    public GameObject texture2Object;
    public GameObject[] colorObjectList;
    public Image[] colorImageList;

    public Transform colorSelectImageTransform;

    public Transform showTeamLogoTransform;

    public Animator showTeamLogoBGAnimator;

    public GameObject selectTexturePanel;
    public GameObject selectColorPanel;
    /// <summary>
    /// Set from the digit at the end of the clicked slot's name: texture slot 1 edits the emblem
    /// (type 1) and slot 2 edits the panel (type 2); color slots are 1 to 4.
    /// </summary>
    private int currentTexturePanelId = 0;
    private int currentColorPanelId = 0;
    /// <summary>
    /// The currently open selection panel, or null; while set, slot clicks and submit only close
    /// it.
    /// </summary>
    private GameObject showIngPanel = null;

    public GameObject scrollViewContent;
    public Sprite selectTexureSprite;
    private GameObject selectTextureObj;
    public GameObject textureImagePrefab;

    /// <summary>
    /// Current picks; also decide where createTextureList puts the selection marker and how far it
    /// scrolls.
    /// </summary>
    private int selectTeamLogoPanelId = 6;
    private int selectTeamLogoId = 16;

    /// <summary>
    /// Four palette indices produced by randomColor, each in 0..31, consumed in reverse by
    /// clickRandomTeamLogo.
    /// </summary>
    private List<int> randomColorIdList = new List<int>();
    /// <summary>
    /// Cleared during the 0.7 s close delay so clicks in that window are ignored.
    /// </summary>
    private bool canClick = true;

    void Start()
    {

        EventTriggerListener.Get(texture1Object).onClick = onShowTexturePanel;
        EventTriggerListener.Get(texture2Object).onClick = onShowTexturePanel;
        foreach (GameObject go in colorObjectList)
        {
            EventTriggerListener.Get(go).onClick = onShowColorPanel;
        }

        foreach (Image image in colorImageList)
        {
            EventTriggerListener.Get(image.gameObject).onClick = onSelectColor;
        }

        showTeamLogoBGAnimator.Play("LightTeamlogo");
    }

    /// <summary>
    /// Rebuilds the scroll list for type 1 (emblems) or type 2 (panels) as two columns. It first
    /// removes old children, then adds a marker image and one item per id.
    /// </summary>
    private void createTextureList(int type)
    {
        CommonManage.removeAllChild(scrollViewContent);

        float itemHeight = 125;
        float itemWidth = 150;
        int listCount = maxTeamLogolId;
        if (type == 2)
        {
            listCount = maxTeamLogoPanelId;
        }
        float spaceTop = 5;
        float spaceBottom = 5;
        float spaceItem = 15;
        // Height is padding plus one 140-unit row per pair. For 69 emblems that is 5 + 35 * 140 +
        // 5 = 4910; for 14 panels it is 5 + 7 * 140 + 5 = 990.
        float contentHeight = spaceTop + Mathf.Ceil(listCount / 2f) * (itemHeight + spaceItem) + spaceBottom;
        scrollViewContent.GetComponent<RectTransform>().sizeDelta = new Vector2(scrollViewContent.GetComponent<RectTransform>().sizeDelta.x, contentHeight);

        selectTextureObj = new GameObject();
        Image image = selectTextureObj.AddComponent<Image>();
        image.sprite = selectTexureSprite;
        image.SetNativeSize();
        selectTextureObj.transform.SetParent(scrollViewContent.transform, false);

        for (int i = 0; i < listCount; i++)
        {
            GameObject go = GameObject.Instantiate(textureImagePrefab);
            go.GetComponent<team_logo_texture>().initWithData(this, type, i + 1);
            // Even indices go to x = -100 and odd to x = 100. Row floor(i/2) moves down 140 from a
            // top row at contentHeight/2 - 67.5, e.g. 2387.5 for 4910. SetParent with false keeps
            // these values as local coordinates.
            if (i % 2 == 0)
            {
                go.transform.Translate(new Vector3(-100, contentHeight / 2 - itemHeight / 2 - spaceTop - Mathf.Floor(i / 2) * (itemHeight + spaceItem), 0));
                
            }
            else
            {
                go.transform.Translate(new Vector3(100, contentHeight / 2 - itemHeight / 2 - spaceTop - Mathf.Floor(i / 2) * (itemHeight + spaceItem), 0));
                
            }
            go.transform.SetParent(scrollViewContent.transform, false);
            
            // The item matching the current pick gets the marker, and the content is shifted by
            // the item's negated y so that item lands at the content's origin line.
            if (selectTeamLogoPanelId == i + 1 && type == 2)
            {
                selectTextureObj.transform.localPosition = go.transform.localPosition;
                scrollViewContent.transform.localPosition = new Vector3(0, -selectTextureObj.transform.localPosition.y, 0);
            }
            else if (selectTeamLogoId == i + 1 && type == 1)
            {
                selectTextureObj.transform.localPosition = go.transform.localPosition;
                scrollViewContent.transform.localPosition = new Vector3(0, -selectTextureObj.transform.localPosition.y, 0);
            }
        }
    }

    public void initWithData(UI_Start _ui, int _selectArchiveId)
    {
        selectArchiveId = _selectArchiveId;
        ui_start = _ui;
    }

    /// <summary>
    /// Opens the texture panel for the clicked slot, or, if any panel is open, closes it and defers
    /// the reopen to autoCloseCurrentPanel.
    /// </summary>
    public void onShowTexturePanel(GameObject go, PointerEventData eventData)
    {
        if (!canClick)
        {
            return;
        }
        AudioCenter.playSound("button1");
        if (showIngPanel != null)
        {
            autoCloseCurrentPanel(go, eventData);
            return;
        }

        showIngPanel = selectTexturePanel;

        string name = go.name.ToString();
        // Only the last character is parsed, so slot object names must end in a single digit.
        currentTexturePanelId = int.Parse(name.Substring(name.Length - 1));
        selectTexturePanel.SetActive(true);
        selectTexturePanel.GetComponent<Animator>().Play("TeamLogoIn");
        createTextureList(currentTexturePanelId);
    }

    /// <summary>
    /// Opens the color panel for a color slot. Any swatch whose color equals the slot's current
    /// color is passed through onSelectColor, which moves the selection marker onto it.
    /// </summary>
    public void onShowColorPanel(GameObject go, PointerEventData eventData)
    {
        if (!canClick)
        {
            return;
        }
        AudioCenter.playSound("button1");
        if (showIngPanel != null)
        {
            autoCloseCurrentPanel(go, eventData);
            return;
        }

        showIngPanel = selectColorPanel;

        string name = go.name.ToString();
        currentColorPanelId = int.Parse(name.Substring(name.Length - 1));
        selectColorPanel.SetActive(true);
        selectColorPanel.GetComponent<Animator>().Play("TeamLogoIn");

        foreach (Image image in colorImageList)
        {
            if (colorObjectList[currentColorPanelId - 1].transform.Find("Image").GetComponent<Image>().color == image.GetComponent<Image>().color)
            {
                onSelectColor(image.gameObject, null);
            }
        }
    }

    /// <summary>
    /// Only plays the out animation and clears showIngPanel; the panel object stays active.
    /// </summary>
    public void onCloseTexturePanel()
    {
        AudioCenter.playSound("button1");
        showIngPanel = null;
        selectTexturePanel.GetComponent<Animator>().Play("TeamLogoOut");
    }

    public void onCloseColorPanel()
    {
        AudioCenter.playSound("button1");
        showIngPanel = null;
        selectColorPanel.GetComponent<Animator>().Play("TeamLogoOut");
    }

    /// <summary>
    /// Applies a swatch color to slot currentColorPanelId and to preview layer 5 minus that id, so
    /// slot 1 colors layer "4" and slot 4 colors layer "1".
    /// </summary>
    public void onSelectColor(GameObject go, PointerEventData eventData)
    {
        AudioCenter.playSound("tap");
        colorSelectImageTransform.localPosition = go.transform.localPosition;
        Color color = go.GetComponent<Image>().color;
        colorObjectList[currentColorPanelId - 1].transform.Find("Image").GetComponent<Image>().color = color;
        showTeamLogoTransform.Find((5 - currentColorPanelId).ToString()).GetComponent<Image>().color = color;
    }

    /// <summary>
    /// Emblem picks load the small slot sprite and preview layers "3" and "4", and toggle layer "5"
    /// on only when the emblem has a third picture. Panel picks load layers "1" and "2".
    /// </summary>
    public void onSelectTexture(int logoId, Transform pos)
    {
        AudioCenter.playSound("tap");
        selectTextureObj.transform.localPosition = pos.localPosition;
        if (currentTexturePanelId == 1)
        {
            selectTeamLogoId = logoId;
            texture1Object.transform.Find("Image").GetComponent<Image>().sprite =
                Resources.Load<Sprite>("UI/teamLogo/Small/TeamLogoS_" + selectTeamLogoId);
            showTeamLogoTransform.Find("3").GetComponent<Image>().sprite =
                Resources.Load<Sprite>("UI/teamLogo/TeamLogo" + selectTeamLogoId + "_" + 1);
            showTeamLogoTransform.Find("4").GetComponent<Image>().sprite =
                Resources.Load<Sprite>("UI/teamLogo/TeamLogo" + selectTeamLogoId + "_" + 2);
            if (team_logo.isHasLogo3Pic(selectTeamLogoId))
            {
                showTeamLogoTransform.Find("5").GetComponent<Image>().sprite =
                    Resources.Load<Sprite>("UI/teamLogo/TeamLogo" + selectTeamLogoId + "_" + 3);
                showTeamLogoTransform.Find("5").gameObject.SetActive(true);
            }
            else
            {
                showTeamLogoTransform.Find("5").gameObject.SetActive(false);
            }

        }
        else
        {
            selectTeamLogoPanelId = logoId;
            texture2Object.transform.Find("Image").GetComponent<Image>().sprite =
                Resources.Load<Sprite>("UI/teamLogo/Small/TeamLogoPanelS_" + selectTeamLogoPanelId);
            showTeamLogoTransform.Find("1").GetComponent<Image>().sprite =
                Resources.Load<Sprite>("UI/teamLogo/Panel" + selectTeamLogoPanelId + "_" + 1);
            showTeamLogoTransform.Find("2").GetComponent<Image>().sprite =
                Resources.Load<Sprite>("UI/teamLogo/Panel" + selectTeamLogoPanelId + "_" + 2);
        }
    }

    /// <summary>
    /// Blocks clicks and closes whichever panel is open; with no texture panel open it assumes the
    /// color panel.
    /// </summary>
    public void autoCloseCurrentPanel(GameObject go = null, PointerEventData eventData = null)
    {
        canClick = false;
        if (showIngPanel == selectTexturePanel)
        {
            onCloseTexturePanel();
        }
        else
        {
            onCloseColorPanel();
        }

        // After 0.7 s of unscaled time, clicks are re-enabled first, because the show handlers
        // return early while canClick is false. Then the panel for the clicked object is reopened
        // if its name contains "Texture" or "Color" past the first character. A null go, as from
        // submit, only closes.
        StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(delegate
        {
            canClick = true;
            if (go != null && go.name.ToString().IndexOf("Texture") > 0)
            {
                onShowTexturePanel(go, eventData);
            }
            else if (go != null && go.name.ToString().IndexOf("Color") > 0)
            {
                onShowColorPanel(go, eventData);
            }
        }, 0.7f));
    }

    /// <summary>
    /// Randomizes both ids and all four layer colors, updating slots and preview the same way the
    /// manual handlers do.
    /// </summary>
    public void clickRandomTeamLogo()
    {
        AudioCenter.playSound("button1");
        // The int overload of Random.Range excludes the upper bound, hence the +1 so the maximum
        // id can be drawn.
        selectTeamLogoId = UnityEngine.Random.Range(1, maxTeamLogolId + 1);
        selectTeamLogoPanelId = UnityEngine.Random.Range(1, maxTeamLogoPanelId + 1);

        texture1Object.transform.Find("Image").GetComponent<Image>().sprite =
            Resources.Load<Sprite>("UI/teamLogo/Small/TeamLogoS_" + selectTeamLogoId);
        texture2Object.transform.Find("Image").GetComponent<Image>().sprite =
            Resources.Load<Sprite>("UI/teamLogo/Small/TeamLogoPanelS_" + selectTeamLogoPanelId);

        showTeamLogoTransform.Find("1").GetComponent<Image>().sprite =
            Resources.Load<Sprite>("UI/teamLogo/Panel" + selectTeamLogoPanelId + "_" + 1);
        showTeamLogoTransform.Find("2").GetComponent<Image>().sprite =
            Resources.Load<Sprite>("UI/teamLogo/Panel" + selectTeamLogoPanelId + "_" + 2);
        showTeamLogoTransform.Find("3").GetComponent<Image>().sprite =
            Resources.Load<Sprite>("UI/teamLogo/TeamLogo" + selectTeamLogoId + "_" + 1);
        showTeamLogoTransform.Find("4").GetComponent<Image>().sprite =
            Resources.Load<Sprite>("UI/teamLogo/TeamLogo" + selectTeamLogoId + "_" + 2);

        if (team_logo.isHasLogo3Pic(selectTeamLogoId))
        {
            showTeamLogoTransform.Find("5").GetComponent<Image>().sprite =
                Resources.Load<Sprite>("UI/teamLogo/TeamLogo" + selectTeamLogoId + "_" + 3);
            showTeamLogoTransform.Find("5").gameObject.SetActive(true);
        }
        else
        {
            showTeamLogoTransform.Find("5").gameObject.SetActive(false);
        }

        randomColor();
        for (int i = 1; i <= 4; i++)
        {
            int colorIdx = UnityEngine.Random.Range(0, colorImageList.Length);
            currentColorPanelId = i;
            // Slot i takes randomColorIdList[4 - i] and colors layer 5 - i. Layer "1" therefore
            // gets entry 0, and layer "4" gets entry 3. Indices reach 31, so colorImageList needs
            // at least 32 swatches.
            Color color = colorImageList[randomColorIdList[4 - i]].GetComponent<Image>().color;
            colorObjectList[i - 1].transform.Find("Image").GetComponent<Image>().color = color;
            showTeamLogoTransform.Find((5 - i).ToString()).GetComponent<Image>().color = color;
        }
    }

    /// <summary>
    /// Fills randomColorIdList by recursion: the call with times 0 resets four entries, and each
    /// call fills entry times - 1, so four recursive steps run. Ids are read as group * 4 + offset,
    /// with 8 groups and offsets 0 to 3. Each step draws from a list built from earlier entries.
    /// </summary>
    public void randomColor(int times = 0)
    {
        if (times == 0)
        {
            randomColorIdList.Clear();
            randomColorIdList.Add(0);
            randomColorIdList.Add(0);
            randomColorIdList.Add(0);
            randomColorIdList.Add(0);
        }

        times++;
        if (times > 4)
            return;
        List<int> list = new List<int>();
        switch (times)
        {
            // Entry 0 is drawn from the offset-3 ids 3, 7, ..., 31.
            case 1:
                for (int i = 0; i < 8; i++)
                {
                    int value = i * 4 + 3;
                    list.Add(value);
                }

                randomColorIdList[0] = list[UnityEngine.Random.Range(0, list.Count)];
                break;
            case 2:
                // When entry 0 is 3, any id but 3 may follow. Otherwise entry 1 comes from offsets
                // 0 to 2 of entry 0's group, plus offset 0 of the neighbouring groups, and id 0 is
                // always added.
                if (randomColorIdList[0] == 3)
                {
                    for (int i = 0; i < 32; i++)
                    {
                        if (i != 3)
                        {
                            list.Add(i);
                        }
                    }
                }
                else
                {
                    int idx = Mathf.FloorToInt(randomColorIdList[0] / 4);
                    list.Add(idx * 4);
                    list.Add(idx * 4 + 1);
                    list.Add(idx * 4 + 2);

                    // Example: entry 0 = 11 is group 2, giving 8, 9, 10, then 4 and 12, then 0.
                    // Neighbours wrap: group index 0 or below becomes 7, and 8 or above becomes 1.
                    int idx1 = idx - 1;
                    if (idx1 <= 0)
                    {
                        idx1 = 7;
                    }
                    list.Add(idx1 * 4);

                    int idx2 = idx + 1;
                    if (idx2 >= 8)
                    {
                        idx2 = 1;
                    }
                    list.Add(idx2 * 4);
                }

                if (!list.Contains(0))
                {
                    list.Add(0);
                }
                randomColorIdList[1] = list[UnityEngine.Random.Range(0, list.Count)];
                break;
            case 3:
                // With entry 0 = 3, an entry 1 in group 0 allows every id except offset 3, and
                // otherwise only offsets 0 and 1 of entry 1's group. Without it, offsets 0 and 1
                // of the groups of entries 0 and 1 are used. Id 0 is always included.
                if (randomColorIdList[0] == 3)
                {
                    int idx = Mathf.FloorToInt(randomColorIdList[1] / 4);
                    if (idx == 0)
                    {
                        for (int i = 0; i < 32; i++)
                        {
                            if (i % 4 != 3)
                            {
                                list.Add(i);
                            }
                        }
                    }
                    else
                    {
                        list.Add(idx * 4);
                        list.Add(idx * 4 + 1);
                    }
                }
                else
                {
                    int idx1 = Mathf.FloorToInt(randomColorIdList[0] / 4);
                    int idx2 = Mathf.FloorToInt(randomColorIdList[1] / 4);
                    list.Add(idx1 * 4);
                    list.Add(idx1 * 4 + 1);
                    if (idx2 != idx1)
                    {
                        list.Add(idx2 * 4);
                        list.Add(idx2 * 4 + 1);
                    }
                }

                if (!list.Contains(0))
                {
                    list.Add(0);
                }
                randomColorIdList[2] = list[UnityEngine.Random.Range(0, list.Count)];
                break;
            case 4:
                // Entry 3 takes any offset-0 or offset-1 id except entry 2. Id 3 is added unless
                // entry 2 is 3, which the step-3 lists never yield, so 3 is always a candidate.
                for (int i = 0; i < 32; i++)
                {
                    if (i % 4 == 0 || i % 4 == 1)
                    {
                        if (i != randomColorIdList[2])
                        {
                            list.Add(i);
                        }
                    }
                }

                if (!list.Contains(0) && randomColorIdList[2] != 0)
                {
                    list.Add(0);
                }

                if (!list.Contains(3) && randomColorIdList[2] != 3)
                {
                    list.Add(3);
                }

                randomColorIdList[3] = list[UnityEngine.Random.Range(0, list.Count)];
                break;
        }
        randomColor(times);
    }

    /// <summary>
    /// Hands control back to UI_Start without saving anything.
    /// </summary>
    public void clickCancel()
    {
        AudioCenter.playSound("button1");
        ui_start.cancelCreateNewArchive();
    }

    //提交
    public void submitCreateNewArchive()
    {
        // While a panel is open or the close delay runs, submit only closes the panel.
        if (!canClick)
        {
            return;
        }
        AudioCenter.playSound("button1");
        if (showIngPanel != null)
        {
            autoCloseCurrentPanel();
            return;
        }

        string inputTeamName = teamNameInput.text.Trim();
        // checkTeamName result 1 and 2 show tips. Result 0 still rejects an empty trimmed name
        // with tip 40. Any other result does nothing.
        switch (CommonManage.checkTeamName(inputTeamName))
        {
            case 1:
                TipsManage.showDisappearTips(29);
                break;
            case 2:
                TipsManage.showDisappearTips(CommonManage.getLanguageByID("UI_words_488"));
                break;
            case 0:
                if (inputTeamName == string.Empty)
                {
                    TipsManage.showDisappearTips(40);
                    return;
                }
                ArchiveTempData data = new ArchiveTempData();
                TeamLogoData logo = new TeamLogoData();
                data.teamName = inputTeamName;
                data.teamSeason = ui_start.getSeasonId();
                data.logoData = logo;
                data.gameDifficulty = ui_start.getGameDifficulty();



                logo.logoId = selectTeamLogoId;
                logo.logoPanelId = selectTeamLogoPanelId;

                // Stored colors come from preview layers "1" to "4", so color1 holds slot 4's
                // color. Layer "5" is not stored.
                logo.color1 = CommonManage.colorToHex((Color32)(showTeamLogoTransform.Find("1").GetComponent<Image>().color));
                logo.color2 = CommonManage.colorToHex((Color32)(showTeamLogoTransform.Find("2").GetComponent<Image>().color));
                logo.color3 = CommonManage.colorToHex((Color32)(showTeamLogoTransform.Find("3").GetComponent<Image>().color));
                logo.color4 = CommonManage.colorToHex((Color32)(showTeamLogoTransform.Find("4").GetComponent<Image>().color));

                ArchiveController.setTmpTeamData(data);
                ArchiveController.archiveId = selectArchiveId;
                this.gameObject.SetActive(false);
                // This object was just deactivated, and a coroutine cannot be started on an
                // inactive GameObject, so the delayed showStory call runs on ui_start.
                ui_start.StartCoroutine(CommonManage.DelayToInvokeDo(delegate
                    {
                        ui_start.showStory();
                    }, 0.05f));
                
                break;
        }
    }

    /// <summary>
    /// Loads the scene named "Main".
    /// </summary>
    public void startGame()
    {
        SceneManager.LoadScene("Main");
    }

    /// <summary>
    /// True only for a non-empty string made entirely of ASCII letters and digits.
    /// </summary>
    public bool IsNatural_Number(string str)
    {
        Regex regex = new Regex(@"^[A-Za-z0-9]+$");
        return regex.IsMatch(str);
    }
}
