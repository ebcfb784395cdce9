/*
 * PC-style settings panel whose choices are buffered in fields and applied only by saveOption.
 * initAllOptionData loads resolution, music, sound and language from the global data; arrow and
 * slider handlers change the buffered values with wrap-around; saveOption writes them back,
 * applies language and volume, and on non-mobile platforms changes the screen resolution and
 * re-adapts the top, menu and countdown panels. DestroyUI also clears the controller's reference
 * to this panel.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

// 因为在Base类有 首先会在Base类中查找
public class UI_SetUpPC : UI_Base
{
    // 缓冲数值修改
    private int currentResolutionSet;
    /// <summary>
    /// Volumes run from 0 to 1 and drive the sliders and speaker icons.
    /// </summary>
    private float currentMusicSet;
    private float currentSoundSet;
    /// <summary>
    /// Language index; 0 and 1 match the LanguageList entries.
    /// </summary>
    private int currentLanguageSet;

    public Text resolutionSetText;
    public Text musicSetText;
    public Text soundSetText;
    public Text languageSetText;

    public Slider musicSlider;
    public Slider soundSlider;

    public Image musicImageBG;
    public Image soundImageBG;
    public Image musicImage;
    public Image soundImage;

    private List<string> resolutionList = new List<string>();
    private List<string> openCloseList = new List<string>();
    private List<string> LanguageList = new List<string>();

    // Use this for initialization
    void Start()
    {
        base.Start();
        showGrayFloor();

        // Index 0 is full screen; the other entries must keep the WIDTHxHEIGHT form that
        // saveOption splits on 'x'.
        resolutionList.Add(CommonManage.getLanguage("全屏"));
        resolutionList.Add("1920x1080");
        resolutionList.Add("1334x750");
        resolutionList.Add("1136x640");
        openCloseList.Add(CommonManage.getLanguage("关"));
        openCloseList.Add(CommonManage.getLanguage("开启"));

        LanguageList.Add("中文");
        LanguageList.Add("英文");

        // 手机端 没有退出
        if (ConfigManage.isMobilePlatform())
        {
            // On mobile the exit row and button are hidden and the remaining items moved up to
            // fill the gap.
            transform.Find("SetUp/Steam3/1").gameObject.SetActive(false);
            transform.Find("SetUp/Steam3/2 (1)").localPosition += new Vector3(0, 65, 0);
            transform.Find("SetUp/Button_exitGame").gameObject.SetActive(false);
            transform.Find("SetUp/Button_mainMenu").localPosition = new Vector3(0, 227 * -1, 0);
        }

        initAllOptionData();
    }

    /// <summary>
    /// 退出游戏
    /// </summary>
    public void exitGame()
    {
        Application.Quit();
    }

    void Update()
    {
        // 永远置顶
        transform.SetAsLastSibling();
    }

    /// <summary>
    /// 初始化所有选项参数
    /// </summary>
    public void initAllOptionData()
    {
        // The saved resolution must be a valid index into resolutionList, from 0 to 3.
        currentResolutionSet = ArchiveController.globalData.resolution;
        // The saved musicSwitch and soundSwitch values become the slider values here.
        currentMusicSet = ArchiveController.globalData.musicSwitch;
        currentSoundSet = ArchiveController.globalData.soundSwitch;
        currentLanguageSet = ArchiveController.globalData.language;

        resolutionSetText.text = resolutionList[currentResolutionSet];
        musicSlider.value = currentMusicSet;
        soundSlider.value = currentSoundSet;

        updateSoundImage();
        updateMusicImage();
    }

    /// <summary>
    /// 保存选项数据
    /// </summary>
    public void saveOption()
    {
        ArchiveController.globalData.resolution = currentResolutionSet;

        UIController.singleton.setMusicVolume(currentMusicSet);
        UIController.singleton.setSoundVolume(currentSoundSet);

        // The language is applied through ConfigManage before the global data is written.
        ConfigManage.setLanguage(currentLanguageSet);
 
        ArchiveController.writeGlobalData();

        if (!ConfigManage.isMobilePlatform())
        {
            // 除去移动端的设备 设置像素
            if (currentResolutionSet == 0)
            {
                // 全屏 从最后一个数据开始
                Resolution[] resolutions = Screen.resolutions;
                // Full screen uses the last entry of Screen.resolutions.
                Screen.SetResolution(resolutions[resolutions.Length - 1].width, resolutions[resolutions.Length - 1].height, true);
                Screen.fullScreen = true;
            }
            else
            {
                string resolution = resolutionList[currentResolutionSet];
                string[] temp = resolution.Split('x');
                // e.g. "1334x750" splits into 1334 and 750 and is set windowed.
                Screen.SetResolution(int.Parse(temp[0]), int.Parse(temp[1]), false);
            }

            // The coroutine runs on uiController because this panel is destroyed just below, which
            // would stop a coroutine started on it; after 0.1 s of unscaled time the panels
            // re-adapt to the new size.
            uiController.StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(delegate
            {
                // 切换UI尺寸
                uiController.uitop.updateAdaptation();
                uiController.uimenu.updateAdaptation();
                uiController.uicountdown.updateAdaptation();

            }, 0.1f));
        }

        DestroyUI();
    }

    /// <summary>
    /// 用户点击分辨率切换
    /// </summary>
    public void onClickResolution(int leftOrRight)
    {
        // leftOrRight is -1 or 1; from 0 a -1 wraps to the last index 3, and from 3 a +1 wraps to
        // 0.
        currentResolutionSet += leftOrRight;
        if (currentResolutionSet < 0)
        {
            currentResolutionSet = resolutionList.Count - 1;
        }

        if (currentResolutionSet > resolutionList.Count - 1)
        {
            currentResolutionSet = 0;
        }

        resolutionSetText.text = resolutionList[currentResolutionSet];
    }

    public void onClickMusic(int leftOrRight)
    {
        // Steps by a whole 1 with wrap: 0 goes to 1 and 1 to 0; a slider value of 0.4 becomes 1.4
        // and wraps to 0, or -0.6 and wraps to 1. Only the buffered value changes, not the slider
        // or icon.
        currentMusicSet += leftOrRight;

        if (currentMusicSet > 1)
        {
            currentMusicSet = 0;
        }
        if (currentMusicSet < 0)
        {
            currentMusicSet = 1;
        }
    }

    public void onClickSound(int leftOrRight)
    {
        currentSoundSet += leftOrRight;

        if (currentSoundSet > 1)
        {
            currentSoundSet = 0;
        }
        if (currentSoundSet < 0)
        {
            currentSoundSet = 1;
        }
    }

    public void onClickLanguage(int leftOrRight)
    {
        // With two languages any step flips between 0 and 1 and updates the label.
        currentLanguageSet += leftOrRight;
        if (currentLanguageSet > 1)
        {
            currentLanguageSet = 0;
        }
        if (currentLanguageSet < 0)
        {
            currentLanguageSet = 1;
        }
        languageSetText.text = LanguageList[currentLanguageSet];
    }

    public void onChangeSoundVolume()
    {
        // Slider changes take effect at once and also update the buffered value that saveOption
        // applies.
        currentSoundSet = soundSlider.value;
        uiController.setSoundVolume(currentSoundSet);
        updateSoundImage();
    }

    private void updateSoundImage()
    {
        // Picks one of four icons: 0 hides the background and shows Start_14_0, below 0.33 shows
        // Start_14_1, below 0.66 Start_14_2, otherwise Start_14_3; e.g. 0.5 shows Start_14_2.
        if (currentSoundSet == 0)
        {
            soundImageBG.gameObject.SetActive(false);
            soundImage.sprite = Resources.Load<Sprite>("UI/Start_14_0");
        }
        else if (currentSoundSet < 0.33f)
        {
            soundImageBG.gameObject.SetActive(true);
            soundImage.sprite = Resources.Load<Sprite>("UI/Start_14_1");
        }
        else if (currentSoundSet < 0.66f)
        {
            soundImageBG.gameObject.SetActive(true);
            soundImage.sprite = Resources.Load<Sprite>("UI/Start_14_2");
        }
        else
        {
            soundImageBG.gameObject.SetActive(true);
            soundImage.sprite = Resources.Load<Sprite>("UI/Start_14_3");
        }
    }

    public void onChangeMusicVolume()
    {
        currentMusicSet = musicSlider.value;
        uiController.setMusicVolume(currentMusicSet);
        updateMusicImage();
    }

    private void updateMusicImage()
    {
        // Same thresholds and icons as updateSoundImage, applied to the music value.
        if (currentMusicSet == 0)
        {
            musicImageBG.gameObject.SetActive(false);
            musicImage.sprite = Resources.Load<Sprite>("UI/Start_14_0");
        }
        else if (currentMusicSet < 0.33f)
        {
            musicImageBG.gameObject.SetActive(true);
            musicImage.sprite = Resources.Load<Sprite>("UI/Start_14_1");
        }
        else if (currentMusicSet < 0.66f)
        {
            musicImageBG.gameObject.SetActive(true);
            musicImage.sprite = Resources.Load<Sprite>("UI/Start_14_2");
        }
        else
        {
            musicImageBG.gameObject.SetActive(true);
            musicImage.sprite = Resources.Load<Sprite>("UI/Start_14_3");
        }
    }

    public new void DestroyUI()
    {
        base.DestroyUI();
        // Clears the controller's reference so it does not point to the destroyed panel.
        uiController.uiSetUpPC = null;
    }

    public void clickBackMainMenu()
    {
        // Back and exit both show a confirmation first; the submit callbacks ignore their bool
        // argument.
        TipsManage.showConfirmTips(CommonManage.getLanguageByID("UI_words_526"), submitBackMainMenu, true);
    }

    public void submitBackMainMenu(bool t)
    {
        DestroyUI();
        // The flag is reset before returning through CommonManage.backToMainMenu.
        UI_Start.isFirtInfoGame = false;
        CommonManage.backToMainMenu();
    }

    public void clickExitGame()
    {
        TipsManage.showConfirmTips(CommonManage.getLanguageByID("UI_words_375"), submitExitGame, true);
    }

    private void submitExitGame(bool t)
    {
        exitGame();
    }
}
