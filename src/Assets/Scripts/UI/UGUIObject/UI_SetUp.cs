/*
 * Mobile settings panel with sound and music toggles and sliders, a language picker, save,
 * leaderboard, back-to-menu and quit actions. Start rebuilds the toggle state from the saved
 * global data and hooks up the language buttons. Toggles and sliders push volumes straight to the
 * UI controller, and the toggles also to AudioCenter; clickSave copies each role's position into
 * its attribute before saving the archive.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using I2.Loc;

// 因为在Base类有 首先会在Base类中查找
public class UI_SetUp : UI_Base
{
    public Button closeButton;
    public Button mainButton;

    public Image selectLaugueImage;
    public Slider musicSlider;
    public Slider soundSlider;


    // 开关
    public Animator soundSwitchAnimator;
    public Animator musicSwitchAnimator;

    public GameObject productionGroupAnimator;
    private Transform listView;

    /// <summary>
    /// Both switches start on; Start calls the click handler for any switch saved as 0, which flips
    /// it off and plays the off animation.
    /// </summary>
    private bool soundSwitch = true;
    private bool musicSwitch = true;
    public override void Start()
    {
        base.Start();
        showGrayFloor();

        EventTriggerListener.Get(closeButton.gameObject).onClick = this.onClose;

        if( ArchiveController.globalData.musicSwitch == 0)
        {
            onClickMusicSwitch();
        }
        if (ArchiveController.globalData.soundSwitch == 0)
        {
            onClickSoundSwitch();
        }

        // The language list child is found by name and stays hidden until clickChangeLangue
        // toggles it.
        listView = this.transform.Find("List");
        listView.gameObject.SetActive(false);
        // Only zh-CN and en-US have flags; any other code leaves the sprite as set in the scene.
        if (LocalizationManager.CurrentLanguageCode == "zh-CN")
        {
            selectLaugueImage.sprite = Resources.Load<Sprite>("UI/Flag_CHINA");
        }
        else if (LocalizationManager.CurrentLanguageCode == "en-US")
        {
            selectLaugueImage.sprite = Resources.Load<Sprite>("UI/Flag_US");
        }
        // The list buttons are named after their language codes; onChangeLangue reads the clicked
        // object's name to choose.
        EventTriggerListener.Get(this.transform.Find("List/zh-CN").gameObject).onClick = onChangeLangue;
        EventTriggerListener.Get(this.transform.Find("List/en-US").gameObject).onClick = onChangeLangue;

    }

    public void onChangeLangue(GameObject go, UnityEngine.EventSystems.PointerEventData eventData)
    {
        listView.gameObject.SetActive(false);
        if (go.name == "zh-CN")
        {
            LocalizationManager.SetLanguageAndCode("Chinese (Simplified)", "zh-CN");
            selectLaugueImage.sprite = Resources.Load<Sprite>("UI/Flag_CHINA");
        }
        else if (go.name == "en-US")
        {
            LocalizationManager.SetLanguageAndCode("English (United States)", "en-US");
            selectLaugueImage.sprite = Resources.Load<Sprite>("UI/Flag_US");
            
        }
    }
    public void clickChangeLangue()
    {
        listView.gameObject.SetActive(!listView.gameObject.activeSelf);
    }
    
    /// <summary>
    /// Sliders set the volume directly and leave soundSwitch and musicSwitch unchanged.
    /// </summary>
    public void onChangeSoundVolume()
    {
        uiController.setSoundVolume(soundSlider.value);
    }

    public void onChangeMusicVolume()
    {
        uiController.setMusicVolume(musicSlider.value);
    }

    public void onClickSoundSwitch()
    {
        soundSwitch = !soundSwitch;

        // A switch gives full volume 1 or silence 0, sent to both the UI controller and
        // AudioCenter; the slider value is not used.
        float temp = 0f;
        if (soundSwitch)
        {
            temp = 1f;
            // Playing at normalized time 0 restarts the clip even if it is already playing.
            soundSwitchAnimator.Play("SetUpOn",0,0);
        }
        else
        {
            temp = 0f;
            soundSwitchAnimator.Play("SetUpOff", 0, 0);
        }
        uiController.setSoundVolume(temp);
        AudioCenter.audioSoundVolume = temp;
    }

    public void onClickMusicSwitch()
    {
        musicSwitch = !musicSwitch;
        float temp = 0f;
        if (musicSwitch)
        {
            temp = 1f;
            musicSwitchAnimator.Play("SetUpOn", 0, 0);
        }
        else
        {
            temp = 0f;
            musicSwitchAnimator.Play("SetUpOff", 0, 0);
        }
        uiController.setMusicVolume(temp);
        AudioCenter.audioMusicVolume = temp;
    }

    public void clickMoreGame()
    {
        // The productionGroupAnimator object is instantiated as a child of this panel.
        GameObject temp = Instantiate(productionGroupAnimator);
        temp.transform.SetParent(this.transform, false);
    }

    public void clickLeaderBoard()
    {
        UIController.singleton.showNode(UI_NODE.UI_LeaderBoard);
    }

    public void clickBackMainMenu()
    {
        DestroyUI();
        // UI_Start.isFirtInfoGame is cleared before the Start scene loads.
        UI_Start.isFirtInfoGame = false;
        SceneManager.LoadScene("Start");
    }

    public void clickExitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// Always saves; with ClubController.testDebugOpen it also adds money and other club values,
    /// then refreshes the top bar.
    /// </summary>
    public void clickGood()
    {
        clickSave();
        if (ClubController.testDebugOpen)
        {
            clubController.addMoney(5000);
            clubController.addManageAbility(100);
            clubController.addGuideAbility(100);
            clubController.addOrganizationAbility(100);
            clubController.addProfessional(100, 0);
            clubController.addFans(100, 0);
            clubController.addReputation(100, 0);
            clubController.addSalaryCap(50);

            uiController.uitop.updateAttributeShow(); 
        }
    }

    public void clickSave()
    {
        // 更新头上的值
        foreach( RoleAnimation animation in clubController.roleList)
        {
            // Positions live on the role objects, so they are copied into each attribute first so
            // that the saved archive carries the current ones.
            animation.roleInfo.attribute.nowPos = animation.transform.position;
        }

        // 保存存档数据
        ArchiveController.saveArchive();
    }
}
