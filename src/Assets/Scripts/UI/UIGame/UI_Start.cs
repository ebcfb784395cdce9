/*
 * Runs the title screen, from the opening sequence through save-slot selection to loading the
 * "Main" scene. On the first Start in a process, it turns on the platform SDK object for the
 * current channel and the analytics object, then plays the opening on a timer that the skip button
 * can cut short. Later visits hide the opening and enter the start view after 0.3 s. From the
 * start view, clickStart opens the slot list. An empty slot leads to team-name entry and then the
 * team-logo panel, while an existing slot goes straight to startGame. Season and difficulty
 * choices are kept here and read back through getSeasonId and getGameDifficulty.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using LitJson;
using UnityEngine.EventSystems;

public class UI_Start : MonoBehaviour
{
	public GameObject iphoneBG;
	public GameObject ipadBG;
	public GameObject clickTips;
    public GameObject jiankangTips;
    public GameObject skipObject;
    public GameObject screenClickObject;
	public Animator startAnimator;
	public GameObject start1;
	public GameObject start2;
	public GameObject start3;
	/// <summary>
	/// Slot ids come from array position: the first entry is slot 1, the second slot 2, and so on.
	/// </summary>
	public list_archive[] archiveList;
	public InputField teamNameInput;
	public GameObject storyGameObject;
	public GameObject UI_TeamLogo;
    public GameObject node_Loading;
    public GameObject OpeningMovie;

    public GameObject seasonButtonLeft;
    public GameObject seasonButtonRight;
    public Text seasonDesText;
    public Animator UI_PC_StartAnimator;
    /// <summary>
    /// Created lazily by the first showCreateNewArchive call and reused afterwards.
    /// </summary>
    private UI_TeamLogo ui_TeamLogo;
	/// <summary>
	/// Set by showInputTeamName or selectOldArchive; startGame falls back to it when given archive
	/// id 0.
	/// </summary>
	private int selectArchiveId;
	private bool canClick;
    private string Mytxt;
    private int selectGameDifficulty;

    /// <summary>
    /// Static, so it keeps its value across reloads of this scene; the first Start clears it, and
    /// every later visit takes the short path.
    /// </summary>
    public static bool isFirtInfoGame = true;

    public GameObject WeGameSdk;
    public GameObject SteamSdk;
    public GameObject TapTapSdk;
    public GameObject GameAnalyticsSdk;

    private AsyncOperation async;
    private int progress;
    private bool isLoading;
    private bool isIntoStart;
    /// <summary>
    /// Holds only seasons whose can_see is 1. selectSeasonIndex indexes this list, and
    /// selectSeasonId is read from the chosen entry.
    /// </summary>
    List<JSONNode> seasonList = new List<JSONNode>();
    int selectSeasonIndex = 6;
    int selectSeasonId = 9;

    /// <summary>
    /// Each entry's position is its difficulty value, and each entry needs a child named "Select"
    /// for the highlight.
    /// </summary>
    public GameObject[] selectDifficultyList;

    public GameObject gameDifficultyTips;

    // Use this for initialization
    void Start()
    {
        // Resets time to normal speed regardless of what scale the previous scene left.
        Time.timeScale = 1;
        // At most one platform SDK object is enabled, picked by channel, and only on the first
        // visit.
        if (ConfigManage.versionInfo.channel == VersionChannel.WeGame && isFirtInfoGame)
        {
            WeGameSdk.SetActive(true);
        }
        else if (ConfigManage.versionInfo.channel == VersionChannel.Steam && isFirtInfoGame)
        {
            SteamSdk.SetActive(true);
        }
        else if(ConfigManage.versionInfo.channel == VersionChannel.TapTap && isFirtInfoGame)
        {
            TapTapSdk.SetActive(true);
        }
        if (isFirtInfoGame)
        {
            GameAnalyticsSdk.SetActive(true);
        }

        if (ConfigManage.isExperienceVersion)
        {
            // Experience builds start on a different default season entry.
            selectSeasonIndex = 4;
            selectSeasonId = 7;
        }

        for (int index = 0; index < ConfigManage.Data["season"].Count; ++index)
        {
            JSONNode node = ConfigManage.Data["season"][index];
            int id = node["season_id"].AsInt;
            int canSee = node["can_see"].AsInt;
            if (canSee == 1)
            {
                seasonList.Add(node);
            }
        }
        // Needs more than selectSeasonIndex visible seasons, or the list lookup throws.
        updateSelectSeason();

        Transform LoadingTxt = start1.transform.Find("Image");
        // Moves the loading label down by the screen-height offset.
        LoadingTxt.localPosition = new Vector3(LoadingTxt.localPosition.x, LoadingTxt.localPosition.y - CommonManage.getScreenHeightOffset(), LoadingTxt.localPosition.z);

        // Only the difficulty entry at index 1 shows the tips panel on hover.
        EventTriggerListener.Get(selectDifficultyList[1]).onEnter = onShowGameDifficultyTips;
        EventTriggerListener.Get(selectDifficultyList[1]).onExit = onUnShowGameDifficultyTips;

        // On tall screens, both canvases scale by height, and start2 is shifted down by the same
        // offset.
        if (CommonManage.isScreenLonger())
        {
            transform.parent.GetComponent<CanvasScaler>().matchWidthOrHeight = 1.0f;
            GameObject.Find("CanvasPermanent").GetComponent<CanvasScaler>().matchWidthOrHeight = 1.0f;
            start2.transform.localPosition = new Vector3(start2.transform.localPosition.x, start2.transform.localPosition.y - CommonManage.getScreenHeightOffset(), start2.transform.localPosition.z);
        }

        if (isFirtInfoGame == false)
        {
            startAnimator.gameObject.SetActive(false);
            
            StartCoroutine(CommonManage.DelayToInvokeDo(
                delegate ()
                {
                    intoStart();
                    CommonManage.unShowLoadingTransition();
                }, 0.3f));
        }
        else
        {
            // First-visit timeline: audio starts at 0 s, the skip button fades in at 4 s, and
            // intoStart fires at 12.53 s. If skip was pressed earlier, the isIntoStart guard turns
            // that late call into a no-op.
            float delayTime = 0;
            isFirtInfoGame = false;
            StartCoroutine(CommonManage.DelayToInvokeDo(
                delegate ()
                {
                    skipObject.SetActive(true);
                    skipObject.GetComponent<CanvasGroup>().DOFade(1, 0.3f);
                }, delayTime + 4));

            StartCoroutine(CommonManage.DelayToInvokeDo(
                delegate ()
                {
                    intoStart();
                }, delayTime + 12.53f));
            StartCoroutine(CommonManage.DelayToInvokeDo(
                delegate ()
                {
                    GetComponent<AudioSource>().enabled = true;
                }, delayTime));
        }
        
    }

    public void clickSkip()
    {
        AudioCenter.playSound("button1");

        intoStart();

        // Jumps the opening animation to 79% of its normalized length so its tail still plays.
        startAnimator.Play("Opening", 0, 0.79f);
    }

    public void intoStart()
    {
        // Ensures the music and the start-view switch happen once, whichever of the skip button or
        // the timer arrives first.
        if (isIntoStart == false)
        {
            isIntoStart = true;
            skipObject.SetActive(false);
            UIController.singleton.playMusic(MusicType.Start);
            checkPlatformStart();
            
        }
    }

    public void checkPlatformStart()
    {
       
        OpeningMovie.gameObject.SetActive(false);

        (UI_PC_StartAnimator).gameObject.SetActive(true);

        UI_PC_StartAnimator.Play("Start_steamIn", 0, 0f);

        jiankangTips.SetActive(false);
    }

    public void clickStart()
    {
        AudioCenter.playSound("button1");
        // Once a click gets through, canClick is cleared and restored after one second, so repeat
        // presses inside that window are dropped.
        if (canClick == false)
        {
            return;
        }
        canClick = false;
        StartCoroutine(CommonManage.DelayToInvokeDo(delegate ()
        {
            canClick = true;
        }, 1.0f));
        if (ConfigManage.versionInfo.needCheckVersion)
        {
            // The version check receives intoArchiveList as its continuation and does not call it
            // directly.
            GetComponent<VersionManage>().checkVersion(intoArchiveList);
        }
        else
        {
            intoArchiveList();
        }
    }

    public void intoArchiveList()
    {
        start1.SetActive(false);
        start2.SetActive(true);
        showArchiveList();
        showArchiveListAnimation();
        setArchiveListReturnButtonVisible(true);
    }

    /// <summary>
    /// initWithData gets ids 1..n in array order and this screen as its owner.
    /// </summary>
    private void showArchiveList()
    {
        int populationIndex = 0;
        foreach (list_archive archive in archiveList)
        {
            populationIndex += 1;
            archive.initWithData(populationIndex, this);
        }
    }

    /// <summary>
    /// Hides every slot, then re-shows them staggered by 0.1 s each: slot 1 pops up at 0.1 s and
    /// slot 3 at 0.3 s. Hiding first makes the PopUp7 animation replay from the start.
    /// </summary>
    private void showArchiveListAnimation()
    {
        int populationIndex = 0;
        foreach (list_archive archive in archiveList)
        {
            archive.gameObject.SetActive(false);
            populationIndex += 1;
            StartCoroutine(CommonManage.DelayToInvokeDo(delegate ()
            {
                archive.gameObject.SetActive(true);
                archive.GetComponent<Animator>().Play("PopUp7", 0, 0.0f);
            }, 0.1f * populationIndex));
        }
    }

    /// <summary>
    /// The first call instantiates the prefab under this object's parent and passes it the id.
    /// Later calls only reactivate the existing panel, so their id is not passed on.
    /// </summary>
    public void showCreateNewArchive(int id)
    {
        if (ui_TeamLogo == null)
        {
            GameObject ga = GameObject.Instantiate(UI_TeamLogo);
            ga.transform.SetParent(transform.parent, false);
            ui_TeamLogo = ga.GetComponent<UI_TeamLogo>();
            ui_TeamLogo.initWithData(this, id);
        }
        else
        {
            ui_TeamLogo.gameObject.SetActive(true);
        }
        start2.SetActive(false);
    }

    public void showInputTeamName(int id)
    {
        selectArchiveId = id;
        start2.SetActive(false);
        start3.SetActive(true);
        setArchiveListReturnButtonVisible(false);
    }

    public void submitCreateNewTeamName()
    {
        // The experience build refuses season 8 before any name check.
        if (ConfigManage.isExperienceVersion && selectSeasonId == 8)
        {
            TipsManage.showDisappearTips("当前为测试版,S8赛季将在正式版开放", 1.5f);
            return;
        }

        string teamName = teamNameInput.text.Trim();
        // A result of 1 or 2 shows an error tip; for 0, the empty-name check still applies; any
        // other value does nothing.
        int checkTeamResult = CommonManage.checkTeamName(teamName);
        switch (checkTeamResult)
        {
            case 1:
                TipsManage.showDisappearTips(29, "", "", isError: true, showTime: 1.5f);
                break;
            case 2://输入非法字符
                TipsManage.showDisappearTips(CommonManage.getLanguageByID("UI_words_488"), 1.5f);
                break;
            case 0:
                if (teamName == "")
                {
                    TipsManage.showDisappearTips(40, "", "", isError: true, showTime: 1.5f);
                    return;
                }
                start3.SetActive(false);
                showCreateNewArchive(selectArchiveId);
                // Must follow showCreateNewArchive, which guarantees ui_TeamLogo exists.
                ui_TeamLogo.teamNameInput.text = teamName;
                break;
        }
    }

    public void cancelCreateNewTeamName()
    {
        AudioCenter.playSound("button2");
        start2.SetActive(true);
        showArchiveListAnimation();
        start3.SetActive(false);
        setArchiveListReturnButtonVisible(true);
    }
	
	public void cancelCreateNewArchive()
    {
		// Requires showCreateNewArchive to have run already, since ui_TeamLogo is only created
		// there.
		ui_TeamLogo.gameObject.SetActive(false);
        start2.SetActive(true);
        showArchiveListAnimation();
        setArchiveListReturnButtonVisible(true);
    }

    void setArchiveListReturnButtonVisible(bool flag)
    {
        // The archive return button lives inside the PC start animator's hierarchy at
        // Steam1/Archive.
        UI_PC_StartAnimator.transform.Find("Steam1/Archive").gameObject.SetActive(flag);
    }

    public void selectOldArchive(int id)
    {
        selectArchiveId = id;
        startGame(selectArchiveId);
    }

    public void showStory()
    {
        UIController.singleton.playMusic(MusicType.Comic);
        storyGameObject.SetActive(true);
        jiankangTips.SetActive(false);
        UI_PC_StartAnimator.gameObject.SetActive(false);
    }

    /// <summary>
    /// An archiveId of 0 means "use selectArchiveId"; a teamSeason of 0 leaves the temporary team's
    /// season untouched.
    /// </summary>
    public void startGame(int archiveId = 0, bool isSimulationMatch = false, int teamSeason = 0)
    {
        if (archiveId == 0)
        {
            archiveId = selectArchiveId;
        }

        ConfigManage.isSimulationMatch = isSimulationMatch; 

        ArchiveController.archiveId = archiveId;
        if(teamSeason != 0)
        {
            ArchiveController.getTmpTeamData().teamSeason = teamSeason;
        }
        showLoading();

    }

    /// <summary>
    /// True only for non-empty strings made entirely of ASCII letters and digits: "Team1" passes,
    /// while "" and "A B" fail.
    /// </summary>
    public bool IsNatural_Number(string str)
    {
        Regex rx = new Regex("^[A-Za-z0-9]+$");
        return rx.IsMatch(str);
    }

    public void showLoading()
    {
        OpeningMovie.gameObject.SetActive(false);
        CommonManage.showLoadingTransition("Main");
    }

    /// <summary>
    /// Holds scene activation until progress reaches 0.9, the point at which Unity has loaded the
    /// scene but waits for activation.
    /// </summary>
    IEnumerator loadScene()
    {
        yield return new WaitForSeconds(1f);
        async = SceneManager.LoadSceneAsync("Main");
        async.allowSceneActivation = false;
        while (!async.isDone)
        {
            if (async.progress >= 0.9f)
            {
                async.allowSceneActivation = true;
            }
            Debug.Log(async.progress);
            yield return null;
        }
        isLoading = true;
        progress = (int)(async.progress * 100);
        Debug.Log("jdoe" + progress);
    }

    /// <summary>
    /// Logs load progress each frame, but only after isLoading is set.
    /// </summary>
    void Update()
    {
        if (!isLoading)
            return;
        progress = (int)(async.progress * 100);
        Debug.Log("jdoe" + progress);
    }

    /// <summary>
    /// Expects -1 or +1 and does no clamping itself; it relies on updateSelectSeason hiding the
    /// arrow at each end.
    /// </summary>
    public void onClickSelectSeason(int leftOrRight)
    {
        selectSeasonIndex += leftOrRight;
        updateSelectSeason();
    }

    public int getSeasonId()
    {
        return selectSeasonId;
    }

    public int getGameDifficulty()
    {
        return selectGameDifficulty;
    }

    void updateSelectSeason()
    {
        // With 8 visible seasons, index 7 hides the right arrow and index 0 hides the left one.
        if (selectSeasonIndex >= seasonList.Count-1)
        {
            seasonButtonRight.SetActive(false);
        }
        else
        {
            seasonButtonRight.SetActive(true);
        }
        if (selectSeasonIndex <= 0)
        {
            seasonButtonLeft.SetActive(false);
        }
        else
        {
            seasonButtonLeft.SetActive(true);
        }
        seasonDesText.text = CommonManage.getLanguageByID(seasonList[selectSeasonIndex]["L_season"]);
        selectSeasonId = seasonList[selectSeasonIndex]["season_id"].AsInt;
    }

    public void updateLanguage()
    {
        // Re-fetches the season description so it follows a language change without moving the
        // selection.
        seasonDesText.text = CommonManage.getLanguageByID(seasonList[selectSeasonIndex]["L_season"]);
    }

    public void onSelectGameDifficulty(int difficulty)
    {
        int index = 0;
        // Exactly one highlight stays on, the one whose list position equals difficulty; an
        // out-of-range value turns every highlight off but is still stored.
        foreach (GameObject select in selectDifficultyList)
        {
            if (index == difficulty)
            {
                select.transform.Find("Select").gameObject.SetActive(true);
            }
            else
            {
                select.transform.Find("Select").gameObject.SetActive(false);
            }
            index++;
        }
        selectGameDifficulty = difficulty;
    }

    public void onShowGameDifficultyTips(GameObject go, PointerEventData eventData)
    {
        gameDifficultyTips.SetActive(true);
    }

    public void onUnShowGameDifficultyTips(GameObject go, PointerEventData eventData)
    {
        gameDifficultyTips.SetActive(false);
    }
}
