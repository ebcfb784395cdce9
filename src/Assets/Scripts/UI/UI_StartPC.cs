/*
 * Runs the PC start screen: a hoverable main menu whose entries open the option, achievement and
 * producer panels or the archive list, plus simulation-match buttons that hand off to
 * UI_Start.startGame. Start fills the resolution and on/off label lists, shows the version, then
 * wires listeners, loads saved settings into the option panel and builds one row per visible
 * achievement. The option panel edits working copies, and saveOption copies them back to
 * ArchiveController.globalData when returnToStartList leaves that panel. currentSubGO records the
 * open panel so returnToStartList can hide it. archiveGODict keeps each achievement row with its
 * config node so updateLanguage can re-text it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using LitJson;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class UI_StartPC : MonoBehaviour
{
		public Animator	UI_PC_StartAnimator;
		/// <summary>
		/// Animator of the main menu list; its transform also owns an "Archive" child that is shown
		/// on entering the archive list and hidden again on return.
		/// </summary>
		public Animator	listAnimator;
		public Text		versionText;
		/// <summary>
		/// Menu entries; each entry's GameObject name must parse as an integer, since onClickOption
		/// switches on int.Parse(go.name) and only 1 to 5 open something.
		/// </summary>
		public Text[]	optionTextList;
		/// <summary>
		/// Hover highlight, moved onto whichever menu entry the pointer enters.
		/// </summary>
		public Animator	selectButtonAnimator;
		public GameObject	optionSubGO;
		public GameObject	achievementSubGO;
		public GameObject	ProducerSubGO;
		public GameObject	ArchiveSubGO;
		public GameObject	ArchivePrefab;
		/// <summary>
		/// Panel currently open; returnToStartList deactivates it, so a panel must have been opened
		/// before that method runs or it dereferences null.
		/// </summary>
		public GameObject	currentSubGO;
		public UI_Start		ui_Start;

		/// <summary>
		/// Index 0 is the fullscreen label and the rest are "WxH" strings that saveOption parses;
		/// the saved globalData.resolution is an index into this order.
		/// </summary>
		private	List<string>	resolutionList		= new List<string>();
		/// <summary>
		/// Index 0 holds the off label, index 1 the on label.
		/// </summary>
		private	List<string>	openCloseList		= new List<string>();
		//option界面需要保存的设置
		private int					currentResolutionSet;
		/// <summary>
		/// Volume from 0 to 1, fed by the slider and also toggled between 0 and 1 by onClickMusic.
		/// </summary>
		private float				currentMusicSet;
		private float				currentSoundSet;
		/// <summary>
		/// Stored as an int and cast to LanguageType to look up ConfigManage.LanguageDict.
		/// </summary>
		private int					currentLanguageSet;
		public	Text				resolutionSetText;
		public	Text				musicSetText;
		public	Text				soundSetText;
		public	Text				languageSetText;
		
		//模拟界面
		public	Button		simulationSingleButton;
		public	Button		simulationChampionButton;
		public	Button		simulationSingleButtonS9;
		public	Button		simulationChampionButtonS9;
		public	Button		simulationLPLButton;

		/// <summary>
		/// Maps each spawned achievement row to its config node so updateLanguage can rebuild its
		/// texts.
		/// </summary>
		private Dictionary<GameObject,JSONNode>	archiveGODict = new Dictionary<GameObject, JSONNode>();

		//soundSlider
		public Slider	musicSlider;
		public Slider	soundSlider;
		public Image	musicImageBG;
		public Image	soundImageBG;
		public Image	musicImage;
		public Image	soundImage;
	
		// Use this for initialization
		void Start ()
		{		
			// Must be filled before initAllOptionData, which indexes this list with the saved
			// resolution.
			resolutionList.Add(CommonManage.getLanguage("全屏",""));
			resolutionList.Add("1920x1080");
			resolutionList.Add("1334x750");
			resolutionList.Add("1136x640");

			openCloseList.Add(CommonManage.getLanguage("关",""));
			openCloseList.Add(CommonManage.getLanguage("开启",""));

			//版本号
			string	platform	= "V1.0.";
			// The experience build shows the V1.0. prefix and every other build V1.1., followed by
			// the configured version.
			if (ConfigManage.versionInfo.isExperience) {
				platform = "V1.0.";
			}
			else {
				platform	= "V1.1.";
			}
			versionText.text = platform + ConfigManage.versionInfo.version;
			//初始化菜单页
			initOption ();

			//初始化option页面
			initAllOptionData ();

			//初始化成就
			initAchievementData ();

			initSimulationData();
			if (ConfigManage.isMobilePlatform()){
				// On mobile, the fifth menu entry is hidden, option row "1" is hidden, row "4"
				// takes its screen position, and row "2 (1)" moves to local y 0 to close the gap.
				optionTextList[4].gameObject.SetActive(false);
				optionSubGO.transform.Find("1").gameObject.SetActive(false);
				optionSubGO.transform.Find("4").position	= optionSubGO.transform.Find("1").position;

				// Only y changes; x and z keep their original local values.
				Vector3	origpos	= optionSubGO.transform.Find ("2 (1)").localPosition;
				optionSubGO.transform.Find ("2 (1)").localPosition		= new Vector3 (origpos.x , 0 , origpos.z);
			}


		}

		public void checkPlatformStart() {

		}


		public void initOption(){
				// Every entry gets the same click, enter and exit handlers; onClickOption tells
				// them apart by GameObject name.
				foreach (Text t in optionTextList) {
						EventTriggerListener.Get (t.gameObject).onClick	= onClickOption;
						EventTriggerListener.Get (t.gameObject).onEnter = onEnter;
						EventTriggerListener.Get (t.gameObject).onExit = onExit;
				}
		}

		private void	initSimulationData(){
			// The S8-style buttons (single, full, LPL) share one hover pair and the two S9 buttons
			// share the S9 pair, so each group keeps a consistent rest and hover palette.
			EventTriggerListener.Get (simulationSingleButton.gameObject).onClick	= onClickSingleSimulationMatch;
			EventTriggerListener.Get (simulationSingleButton.gameObject).onEnter	= onSimulationButtonEnter;
			EventTriggerListener.Get (simulationSingleButton.gameObject).onExit		= onSimulationButtonExit;
			
			EventTriggerListener.Get (simulationChampionButton.gameObject).onClick	= onClickFullSimulationMatch;
			EventTriggerListener.Get (simulationChampionButton.gameObject).onEnter	= onSimulationButtonEnter;
			EventTriggerListener.Get (simulationChampionButton.gameObject).onExit	= onSimulationButtonExit;

			EventTriggerListener.Get(simulationSingleButtonS9.gameObject).onClick = onClickSingleSimulationMatchS9;
			EventTriggerListener.Get(simulationSingleButtonS9.gameObject).onEnter = onSimulationButtonEnterS9;
			EventTriggerListener.Get(simulationSingleButtonS9.gameObject).onExit = onSimulationButtonExitS9;
			
			EventTriggerListener.Get(simulationChampionButtonS9.gameObject).onClick = onClickFullSimulationMatchS9;
			EventTriggerListener.Get(simulationChampionButtonS9.gameObject).onEnter = onSimulationButtonEnterS9;
			EventTriggerListener.Get(simulationChampionButtonS9.gameObject).onExit = onSimulationButtonExitS9;

			EventTriggerListener.Get (simulationLPLButton.gameObject).onClick		= onClickLPLSimulationMatch;
			EventTriggerListener.Get (simulationLPLButton.gameObject).onEnter		= onSimulationButtonEnter;
			EventTriggerListener.Get (simulationLPLButton.gameObject).onExit		= onSimulationButtonExit;

			//体验版禁用单场模拟按钮
			if (ConfigManage.isExperienceVersion){
					// In the experience build only the S8 single-match button gets the grey look;
					// its click handler shows a tip instead of starting.
					simulationSingleButton.GetComponent<Image> ().color	= new Color32 (141, 141, 141 , 255);
					simulationSingleButton.transform.Find("Text").GetComponent<Text> ().color	= new Color32 (174, 174, 174 , 255);
					simulationSingleButton.transform.Find("Text").GetComponent<CircleOutline>().effectColor	= new Color32 (47, 47, 47, 128);
			}
			else {
					// Same colours as onSimulationButtonExit, so the button starts in its resting
					// look.
					simulationSingleButton.GetComponent<Image> ().color	= new Color32 (255, 255, 255 , 255);
					simulationSingleButton.transform.Find("Text").GetComponent<Text> ().color	= new Color32 (113, 233, 255 , 255);
					simulationSingleButton.transform.Find("Text").GetComponent<CircleOutline>().effectColor	= new Color32 (23, 29, 83, 128);

					// Gold palette matching onSimulationButtonExitS9's resting state.
					simulationSingleButtonS9.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
					simulationSingleButtonS9.transform.Find("Text").GetComponent<Text>().color = new Color32(255, 233, 113, 255);
					simulationSingleButtonS9.transform.Find("Text").GetComponent<CircleOutline>().effectColor = new Color32(83, 44, 23, 128);
			}

		}
		public void onEnter(GameObject go , PointerEventData eventData){
				AudioCenter.playSound ("tap2");

				// Copying localPosition lines the highlight up with the entry only while both
				// share the same parent.
				selectButtonAnimator.transform.localPosition	= go.transform.localPosition;
				selectButtonAnimator.gameObject.SetActive(true);
				// Normalized time 0 restarts the animation on every hover, even if it was already
				// playing.
				selectButtonAnimator.Play ("Start_steamButton",0,0);
		}

		public void onExit(GameObject go , PointerEventData eventData){
				selectButtonAnimator.gameObject.SetActive(false);
		}

		//模拟按钮进入
		public void onSimulationButtonEnter(GameObject go , PointerEventData eventData) {
				AudioCenter.playSound ("tap2");

				// Hover swaps to the _2 sprite, loaded from Resources on each enter; exit restores
				// _3 and the cyan text.
				go.GetComponent<Image>().sprite		= Resources.Load<Sprite>("UI/s8_panel19_2");
				go.transform.Find("Text").GetComponent<Text>().color	= new Color32 (255, 255, 255 , 255);
				go.transform.Find("Text").GetComponent<CircleOutline>().effectColor	= new Color32 (0, 0, 0, 128);
		}

		//模拟按钮退出
		public void onSimulationButtonExit(GameObject go , PointerEventData eventData) {
				go.GetComponent<Image>().sprite		= Resources.Load<Sprite>("UI/s8_panel19_3");
				go.transform.Find("Text").GetComponent<Text>().color	= new Color32 (113, 233, 255 , 255);
				go.transform.Find("Text").GetComponent<CircleOutline>().effectColor	= new Color32 (23, 29, 83, 128);
		}

		//模拟按钮进入
		public void onSimulationButtonEnterS9(GameObject go, PointerEventData eventData) {
			AudioCenter.playSound("tap2");

			// S9 hover uses the _5 sprite; exit returns to _4 and the gold text.
			go.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/s8_panel19_5");
			go.transform.Find("Text").GetComponent<Text>().color = new Color32(255, 255, 255, 255);
			go.transform.Find("Text").GetComponent<CircleOutline>().effectColor = new Color32(0, 0, 0, 128);
		}

		//模拟按钮退出
		public void onSimulationButtonExitS9(GameObject go, PointerEventData eventData) {
			go.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/s8_panel19_4");
			go.transform.Find("Text").GetComponent<Text>().color = new Color32(255, 233, 113, 255);
			go.transform.Find("Text").GetComponent<CircleOutline>().effectColor = new Color32(83, 44, 23, 128);
		}

		public void onClickOption(GameObject go , PointerEventData eventData){
				AudioCenter.playSound ("button1");
				// A name that is not numeric throws here; a number outside 1 to 5 matches no case
				// but still plays the list-out animation.
				int item	= int.Parse (go.name);
				switch (item) {
					case 1:
						// Both branches return early because submitStart plays its own archive
						// animation instead of the generic list-out one at the end; when a check
						// is needed, submitStart is handed over as the callback.
						if (ConfigManage.versionInfo.needCheckVersion == true) {
								ui_Start.GetComponent<VersionManage>().checkVersion(submitStart);
								return;
						}
						else {
								submitStart();
								return;
						}
					case 2:
						currentSubGO		= optionSubGO;
						currentSubGO.gameObject.SetActive(true);
						currentSubGO.GetComponent<Animator>().Play ("Start_steamSubIn",0,0);
						break;
					case 3:
						currentSubGO		= achievementSubGO;
						currentSubGO.gameObject.SetActive(true);
						currentSubGO.GetComponent<Animator>().Play ("Start_steamSubIn",0,0);
						break;
					case 4:
						currentSubGO		= ProducerSubGO;
						currentSubGO.gameObject.SetActive(true);
						currentSubGO.GetComponent<Animator>().Play ("Start_steamSubIn",0,0);
						break;
					case 5:
						exitGame();
						break;
				}
				// Shared exit animation for cases 2 to 5 and for unmatched numbers.
				listAnimator.Play ("Start_steam1OutOther",0,0);
		}

		private void	submitStart() {
				listAnimator.Play ("Start_steam1OutArchive",0,0);
				listAnimator.transform.Find("Archive").gameObject.SetActive(true);
				// Recorded so returnToStartList hides the archive panel later.
				currentSubGO		= ArchiveSubGO;
				ui_Start.intoArchiveList ();
				ArchiveSubGO.GetComponent<Animator>().Play ("Start_ArchiveIn",0,0);

		}

		public void	exitGame(){
				Application.Quit ();
		}

		public	void	returnToStartList(){
				AudioCenter.playSound ("button1");				
				// Settings are written only when leaving the option panel; other panels just
				// close.
				if (currentSubGO == optionSubGO) {
						saveOption();
				}

				listAnimator.Play ("Start_steamSubIn",0,0);
				currentSubGO.gameObject.SetActive(false);
				// Hides the archive child whichever panel was open, undoing submitStart's
				// activation.
				listAnimator.transform.Find("Archive").gameObject.SetActive(false);
		}

		//--------------------------界面相关的逻辑--------设置选择
		public	void	initAllOptionData(){
				//初始化界面设置信息
				currentResolutionSet		= ArchiveController.globalData.resolution;
				// The volumes feed both the sliders and the icon thresholds in updateSoundImage
				// and updateMusicImage.
				currentMusicSet				= ArchiveController.globalData.musicSwitch;
				currentSoundSet				= ArchiveController.globalData.soundSwitch;
				currentLanguageSet 			= ArchiveController.globalData.language;
				//初始化界面
				resolutionSetText.text 		= resolutionList [currentResolutionSet];
				// Shows the saved language's display name.
				languageSetText.text		= ConfigManage.LanguageDict[(LanguageType)currentLanguageSet].showName;

				musicSlider.value			= currentMusicSet;
				soundSlider.value			= currentSoundSet; 

				updateSoundImage();
				updateMusicImage();
		}

		public	void	saveOption(){
				//1.存储配置文件
				ArchiveController.globalData.resolution		= currentResolutionSet;
					//音乐音效还是实时设置
					UIController.singleton.setMusicVolume (currentMusicSet);
					UIController.singleton.setSoundVolume (currentSoundSet);
					//语言配置直接存储
					ConfigManage.setLanguage (currentLanguageSet);


				// globalData fields are set above so this write stores the new resolution.
				ArchiveController.writeGlobalData ();
				//2.分辨率需要在保存时设置
				if (ConfigManage.isMobilePlatform () == false) {
						if (currentResolutionSet == 0) {
								//当分辨率是全屏时
								Resolution[] resolutions	= Screen.resolutions;
								// Fullscreen uses the width and height of the last entry in
								// Screen.resolutions.
								Screen.SetResolution (resolutions [resolutions.Length -1].width , resolutions [resolutions.Length -1].height , true);
								Screen.fullScreen	= true;
					} else {
							//不是全屏时
								string	screenSet		= resolutionList [currentResolutionSet];
								// For example "1334x750" splits into 1334 and 750, applied in
								// windowed mode.
								string[] widthAndHeight = screenSet.Split('x');
								Screen.SetResolution (int.Parse (widthAndHeight [0]), int.Parse (widthAndHeight [1]), false);
						}
				
				} 
				//更新语言
				updateLanguage();
		}
		public void onClickResolution(int leftOrRight){
				AudioCenter.playSound ("tap1");
				// Wraps in both directions: with four entries, 3 + 1 gives 4 and becomes 0, and 0
				// - 1 becomes 3.
				currentResolutionSet		= currentResolutionSet + leftOrRight;
				if (currentResolutionSet < 0) {
						currentResolutionSet	= resolutionList.Count - 1;
				}
				if (currentResolutionSet > resolutionList.Count -1 )
				{
						currentResolutionSet	= 0;
				}
				resolutionSetText.text	= resolutionList [currentResolutionSet];
		}

		public void onClickMusic(int leftOrRight)
		{
				AudioCenter.playSound ("tap1");
				// Acts as an on/off toggle: 0 + 1 = 1 stays, 1 + 1 = 2 wraps to 0, and a slider
				// value of 0.5 + 1 = 1.5 also becomes 0.
				currentMusicSet	=	currentMusicSet + leftOrRight;
				if (currentMusicSet > 1) {
						currentMusicSet = 0;
				}
				if (currentMusicSet < 0) {
						currentMusicSet	= 1;
				}
		}

		public void onClickSound(int leftOrRight)
		{
				AudioCenter.playSound ("tap1");
				// Same toggle rule as onClickMusic: results above 1 become 0 and below 0 become 1.
				currentSoundSet	=	currentSoundSet + leftOrRight;
				if (currentSoundSet > 1) {
						currentSoundSet = 0;
				}
				if (currentSoundSet < 0) {
						currentSoundSet	= 1;
				}
		}

		public void onClickLanguage(int leftOrRight)
		{
				AudioCenter.playSound ("tap1");
				bool	isSelected	= false;
				//不循环左右点击,并且只能点支持的语言
				for (int i = currentLanguageSet + leftOrRight; i >= 0 && i <= ConfigManage.LanguageDict.Count - 1 ; i = i + leftOrRight) {
						if (ConfigManage.LanguageDict[(LanguageType)(i)].isSupport == true) {
								isSelected	= true;
								currentLanguageSet	= i;
								break;
						}
				}
				// If no supported language lies in that direction, the selection and label stay
				// unchanged.
				if (isSelected == true) {
						languageSetText.text		= ConfigManage.LanguageDict[(LanguageType)currentLanguageSet].showName;
				}
		}
		public	void	onChangeSoundVolume(){
				// Volume applies immediately through UIController, unlike resolution, which waits
				// for saveOption.
				currentSoundSet	= soundSlider.value;
				UIController.singleton.setSoundVolume (currentSoundSet);
				updateSoundImage();
		}
		//更新音量Image
		private void	updateSoundImage(){
			// Icon by level: exactly 0 hides the background and shows _0, below 0.33 shows _1,
			// below 0.66 shows _2, and anything else _3; for example 0.5 shows Start_14_2.
			if (currentSoundSet == 0){
					soundImageBG.gameObject.SetActive(false);
					soundImage.sprite	= Resources.Load<Sprite>("UI/Start_14_0");
			}
			else if (currentSoundSet < 0.33){
					soundImageBG.gameObject.SetActive(true);
					soundImage.sprite	= Resources.Load<Sprite>("UI/Start_14_1");
			}
			else if (currentSoundSet < 0.66){
					soundImageBG.gameObject.SetActive(true);
					soundImage.sprite	= Resources.Load<Sprite>("UI/Start_14_2");
			}
			else {
					soundImageBG.gameObject.SetActive(true);
					soundImage.sprite	= Resources.Load<Sprite>("UI/Start_14_3");
			}
		}
		public	void	onChangeMusicVolume(){
				currentMusicSet	= musicSlider.value;
				UIController.singleton.setMusicVolume (currentMusicSet);
				updateMusicImage();
		}
		//更新音量Image
		private void	updateMusicImage(){
			// Same thresholds as the sound icon, applied to the music icon and background.
			if (currentMusicSet == 0){
					musicImageBG.gameObject.SetActive(false);
					musicImage.sprite	= Resources.Load<Sprite>("UI/Start_14_0");
			}
			else if (currentMusicSet < 0.33){
					musicImageBG.gameObject.SetActive(true);
					musicImage.sprite	= Resources.Load<Sprite>("UI/Start_14_1");
			}
			else if (currentMusicSet < 0.66){
					musicImageBG.gameObject.SetActive(true);
					musicImage.sprite	= Resources.Load<Sprite>("UI/Start_14_2");
			}
			else {
					musicImageBG.gameObject.SetActive(true);
					musicImage.sprite	= Resources.Load<Sprite>("UI/Start_14_3");
			}
		}
		//---------------------------------------------成就相关
		private void	initAchievementData(){
				foreach (JSONNode nTemp in AchievementManage.configDic.Values) {
						int	achievementID	= nTemp["achievement_id"].AsInt;
						bool	isFinished	= AchievementManage.isAchievementFinished(achievementID);
						//成就过滤器
						if (isFinished == false && nTemp["hide"].AsInt == 1){
							continue;
						}
						// Each row clones the template under the template's own parent; the
						// template is hidden after the loop so only clones show.
						GameObject	go	= Instantiate(ArchivePrefab) as GameObject;
						go.transform.SetParent(ArchivePrefab.transform.parent , false);
						//设置图标
						go.transform.Find("Image").GetComponent<Image>().sprite	= Resources.Load<Sprite>("UI/STEAM_ICON/STEAM" + achievementID);
						go.transform.Find ("Text_title").GetComponent<Text> ().text = CommonManage.getLanguageByID (nTemp ["L_achievement_name"], "");
						go.transform.Find ("Text_desc").GetComponent<Text> ().text = CommonManage.getLanguageByID (nTemp ["L_achievement_des"], "");

						// Step text is always left empty.
						go.transform.Find ("Text_step").GetComponent<Text> ().text = "";
				
						// Each clone is a new object, so the key is never already present.
						archiveGODict.Add(go, nTemp);

						//设置是否显示亮起的图案
						if (isFinished == true) {
								//亮的状态
							go.transform.Find("Image").GetComponent<Image>().material = null;
						}
				}
				ArchivePrefab.gameObject.SetActive (false);
		}

		private void	updateLanguage(){
				foreach(KeyValuePair<GameObject,JSONNode> kvPair in archiveGODict){
						// Re-reads title and description for every row in the language just set,
						// then lets ui_Start refresh its own texts.
						kvPair.Key.transform.Find ("Text_title").GetComponent<Text> ().text = CommonManage.getLanguageByID (kvPair.Value ["L_achievement_name"], "");
						kvPair.Key.transform.Find ("Text_desc").GetComponent<Text> ().text = CommonManage.getLanguageByID (kvPair.Value ["L_achievement_des"], "");
				}
				ui_Start.updateLanguage();
		}
		//-----------------------------------------------完整模拟比赛
		public	void	onClickFullSimulationMatch(GameObject go , PointerEventData eventData){
				// Both full-match buttons set simulationMatchType to 2, both single-match buttons
				// 1 and the LPL button 3; the first startGame argument differs per button.
				AudioCenter.playSound ("button1");
				//游戏开始
				ConfigManage.simulationMatchType	= 2;
				//checker show , 8隐藏
				ui_Start.startGame(4 , true , 8);
		}
		//-----------------------------------------------LPL选手模拟比赛
		public	void	onClickLPLSimulationMatch(GameObject go , PointerEventData eventData){
				// Same flow as the full match, with type 3 and its own startGame arguments.
				AudioCenter.playSound ("button1");
				//游戏开始
				ConfigManage.simulationMatchType	= 3;
				//checker show , 8隐藏
				ui_Start.startGame(6 , true , 9);
		}
		//-----------------------------------------------单场模拟比赛
		//-----------------------------------------------
		public	void	onClickSingleSimulationMatch(GameObject go , PointerEventData eventData){
				// The experience build shows a 1.5-second tip and starts nothing.
				AudioCenter.playSound ("button1");
				//体验版不开启该功能
				if (ConfigManage.isExperienceVersion == true){
						TipsManage.showDisappearTips("当前为测试版,单场模拟将在正式版开放" , 1.5f);
				}
				else{
						//游戏开始
						ConfigManage.simulationMatchType	= 1;
						//checker show , 8隐藏
						ui_Start.startGame(5 , true , 8);
				}
		}

		//-----------------------------------------------完整模拟比赛S9
		public void	onClickFullSimulationMatchS9(GameObject go , PointerEventData eventData){
			// Uses type 2 like the S8 full match but its own startGame arguments.
			AudioCenter.playSound ("button1");
			//游戏开始
			ConfigManage.simulationMatchType	= 2;
			//checker show , 8隐藏
			ui_Start.startGame(7 , true , 10);
		}
		//-----------------------------------------------单场模拟比赛S9
		//-----------------------------------------------
		public	void	onClickSingleSimulationMatchS9(GameObject go , PointerEventData eventData){
			// Same experience-build tip as the S8 single match; otherwise starts with type 1 and
			// its own startGame arguments.
			AudioCenter.playSound ("button1");
			//体验版不开启该功能
			if (ConfigManage.isExperienceVersion == true){
				TipsManage.showDisappearTips("当前为测试版,单场模拟将在正式版开放" , 1.5f);
			}
			else{
				//游戏开始
				ConfigManage.simulationMatchType	= 1;
				//checker show , 8隐藏
				ui_Start.startGame(8 , true , 10);
			}
		}
}
