/*
 * Central UI hub, reached through a static singleton. It holds panel prefabs, sprite tables and
 * music clips assigned in the Inspector. showNode picks a prefab, or loads one from Resources, and
 * wraps its instance in a new named holder object under canvas or canvas3D. It also caches the few
 * panels that other methods here use. Static helpers build head images and team logos, and the
 * remaining methods drive music, volume, the black transition and a timed click-blocking mask.
 * singleton is set only in Start, so createTeamLogo for team 0 needs Start to have run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIController : MonoBehaviour
{
	/// <summary>
	/// Start recomputes its orthographic size on screens that CommonManage does not report as
	/// longer.
	/// </summary>
	public Camera MainCamera;
	
	public RuntimeAnimatorController popController;

	public AudioClip startMusic;
	public AudioClip homeMusic;
	public AudioClip battleMusic;
  	public AudioClip battleReadyMusic;
  	public AudioClip comicMusic;
   
	/// <summary>
	/// Panel prefabs chosen by showNode. Each field matches the UI_NODE value of the same name.
	/// </summary>
	public GameObject UI_Menu;
	public GameObject UI_Role;
	public GameObject UI_Top;
	public GameObject UI_TopNight;
    public GameObject UI_Day;
    public GameObject UI_BusinessActivities;
    public GameObject UI_SpecialTraining;
    public GameObject UI_Sponsor;
    public GameObject UI_LifeGuidance;
    public GameObject UI_TeamContact;
    public GameObject UI_TacticalResearch;
    public GameObject UI_UpgradeTalent;
    public GameObject UI_AIMS;
    public GameObject UI_ExpressDelivery;
  	public GameObject UI_SetUp;
  	public GameObject UI_TeamInformation;
    public GameObject UI_BaseConstruction;
    public GameObject UI_CountDown;
    public GameObject UI_Staff;
    public GameObject UI_Tutorial;
    public GameObject UI_Warehouse;
  	public GameObject UI_PersonnelManagement;
  	public GameObject UI_Shop;
  	public GameObject UI_Sell;
  	public GameObject UI_EveningPlan;
  	public GameObject UI_NightSettlement;
  	public GameObject UI_Equipment;
    public GameObject UI_CompetitionManagement;
    public GameObject UI_Game;
    public GameObject UI_Battle;
    public GameObject UI_BattleStatistics;
    public GameObject UI_DayPass;
    public GameObject UI_Expenditure;
    public GameObject UI_Event;
	public GameObject UI_UseItem;
    public GameObject UI_Habits;
    public GameObject UI_FansGift;
    public GameObject UI_Service;
    public GameObject UI_ShopEquipment;
    public GameObject UI_GuideDialogue;
    public GameObject UI_RoleCard;
    public GameObject UI_StaffCard;
    public GameObject UI_RandomEvent;
    public GameObject UI_Report;
    public GameObject UI_WebCast;
    public GameObject UI_LeagueMatchApply;
    public GameObject UI_LeaderBoard;
    public GameObject UI_TeamInfo;
    public GameObject UI_AttributeHelp;
    public GameObject UI_ManagerSkill;
    public GameObject LogoAnimation;
	public GameObject UI_Test;
    public GameObject UI_CompetitionMap;
    public GameObject UI_Hero;
    public GameObject UI_SetUpPC;
  	public GameObject UI_Announcement;
  	public GameObject UI_HeroPool;

    public GameObject teamLogoPrefab;

	/// <summary>
	/// Sprite tables assigned in the Inspector; no method in this class reads them.
	/// </summary>
	public Sprite[] cardSprites; 

	public Sprite[] itemCardSprites;
  
	public Sprite[] equipmentCardSprites;

	public Sprite[] equipmentQualitySprites;

	public Sprite[] qualityLevelSprites;

	public Sprite[] qualityLevel5Sprites;
  
  	public Sprite[] activityLevelSprites;

	public Sprite[] specialTrainIconSprites;

    public Sprite[] itemSprites; 
	//staff Attribute Icon 
	public Sprite[] attributeIconSprites;

	public Sprite[] workPointIconSprites;

	public Sprite[] playerPointIconSprites;

	public Sprite[] workEffectSprites;

    public Sprite[] clubPointIconSprites;

    public Sprite[] webcastSprites;

    public Sprite[] webcast2Sprites;

    public Sprite[] webcastIconSprites;
   
  public Sprite[] habitStatusSprites;
  
	public Sprite[] battleStationSprites;
  
	public Sprite[] battleStationSubscriptSprites;
  
	public Sprite plusSprite;

    /// <summary>
    /// Assigned in Start; createTeamLogo reads teamLogoPrefab through it.
    /// </summary>
    public static UIController singleton;
    public static UiDayWorkFrom uiDayWorkFrom;

    public List<string> ui_list = new List<string>();

    public Transform canvas;
	public Transform canvas3D;
	public Transform bubble;  // 气泡
  	public GameObject fingerObject;

  	public GameObject guideMaskObject;
  
	public GameObject guideLastButtonObject;
  
	public GameObject clickBlockMask;   // 遮罩层 控制时间 防止二次点击 关闭 返回按钮
  
	public GameObject BlurMask;    // 模糊效果层
  
  	public GameObject Mask;  //黑色黑幕   

	/// <summary>
	/// Filled by showNode when the matching panel is built and null until then. showMenu needs both
	/// uitop and uimenu, while setSoundVolume skips the clock when uitop is null.
	/// </summary>
	public UI_Top uitop = null;
	public UI_TopNight uitopNight = null;
	public UI_SetUpPC uiSetUpPC = null;
    public UI_Menu uimenu = null;
    public UI_CountDown uicountdown = null;
    public AudioSource musicAudioSource;

    private static Action sa;

    void Start()
    {
    	singleton = this;

		musicAudioSource = GetComponent<AudioSource>();
      
		// On narrower screens the size is 3.75 divided by the narrow-screen scale; for example, a
		// scale of 0.75 gives a size of 5.
		if(!CommonManage.isScreenLonger())
        {
      	    MainCamera.orthographicSize = 3.75f / CommonManage.getNarrowScreenScalePercent(); 
        }

        // Restores the saved volumes. This must follow GetComponent, because setMusicVolume writes
        // to musicAudioSource.
        setMusicVolume(ArchiveController.globalData.musicSwitch);
        setSoundVolume(ArchiveController.globalData.soundSwitch);
      
    }

	/// <summary>
	/// Returns the new panel instance rather than its holder. Every panel goes under canvas except
	/// LogoAnimation, which goes under canvas3D.
	/// </summary>
	public GameObject showNode(UI_NODE node_type)
    {   
		GameObject node = null;
      	Transform parentNode = canvas;
        switch(node_type)
        {   		
            case UI_NODE.UI_Menu:
            	node = UI_Menu;
            	break;
          	case UI_NODE.UI_Role:
				node = UI_Role;
				break;
          	case UI_NODE.UI_Staff:
				node = UI_Staff;
				break;
          	case UI_NODE.UI_Top:
				node = UI_Top;
				break;
			case UI_NODE.UI_TopNight:
				node = UI_TopNight;
				break;
			case UI_NODE.UI_Day:
                node = UI_Day;
                break;
            case UI_NODE.UI_BusinessActivities:
                node = UI_BusinessActivities;
                break;
            case UI_NODE.UI_SpecialTraining:
                node = UI_SpecialTraining;
                break;
            case UI_NODE.UI_Sponsor:
                node = UI_Sponsor;
                break;
            case UI_NODE.UI_LifeGuidance:
                node = UI_LifeGuidance;
                break;
            case UI_NODE.UI_TeamContact:
                node = UI_TeamContact;
                break;
            case UI_NODE.UI_TacticalResearch:
                node = UI_TacticalResearch;
                break;
            case UI_NODE.UI_AIMS:
                node = UI_AIMS;
                break;
            case UI_NODE.UI_ExpressDelivery:
                node = UI_ExpressDelivery;
                break;
          	case UI_NODE.UI_SetUp:
        		node = UI_SetUp;
        		break;
      		case UI_NODE.UI_TeamInformation:
				node = UI_TeamInformation;
				break;
            case UI_NODE.UI_BaseConstruction:
                node = UI_BaseConstruction;
                break;
            case UI_NODE.UI_CountDown:
                node = UI_CountDown;
                break;
            case UI_NODE.UI_Tutorial:
                node = UI_Tutorial;
                break;
            case UI_NODE.UI_Warehouse:
                node = UI_Warehouse;
                break;
            case UI_NODE.UI_PersonnelManagement:
                node = UI_PersonnelManagement;
                break;
            case UI_NODE.UI_Shop:
                node = UI_Shop;
                break;
            case UI_NODE.UI_Sell:
                node = UI_Sell;
                break;
            case UI_NODE.UI_EveningPlan:
                node = UI_EveningPlan;
                break;
            case UI_NODE.UI_NightSettlement:
                node = UI_NightSettlement;
                break;
            case UI_NODE.UI_Equipment:
                node = UI_Equipment;
                break;
            case UI_NODE.UI_CompetitionManagement:
                node = UI_CompetitionManagement;
                break;
            case UI_NODE.UI_Game:
                node = UI_Game;
                break;
            case UI_NODE.UI_Battle:
                node = UI_Battle;
                break;
            case UI_NODE.UI_BattleStatistics:
                node = UI_BattleStatistics;
                break;
            case UI_NODE.UI_DayPass:
                node = UI_DayPass;
                break;
            case UI_NODE.UI_Expenditure:
                node = UI_Expenditure;
                break;
            case UI_NODE.UI_Event:
                node = UI_Event;
                break;
            case UI_NODE.UI_UseItem:
                node = UI_UseItem;
                break;
            case UI_NODE.UI_Habits:
                node = UI_Habits;
                break;
            case UI_NODE.UI_Service:
                node = UI_Service;
                break;
            case UI_NODE.UI_FansGift:
                node = UI_FansGift;
                break;
            case UI_NODE.UI_ShopEquipment:
                node = UI_ShopEquipment;
                break;
            case UI_NODE.UI_GuideDialogue:
                node = UI_GuideDialogue;
                break;
            case UI_NODE.UI_RoleCard:
                node = UI_RoleCard;
                break;
            case UI_NODE.UI_StaffCard:
                node = UI_StaffCard;
                break;
            case UI_NODE.UI_RandomEvent:
                node = UI_RandomEvent;
                break;
            case UI_NODE.UI_Report:
                node = UI_Report;
                break;
            case UI_NODE.UI_WebCast:
                node = UI_WebCast;
                break;
            case UI_NODE.UI_LeagueMatchApply:
                node = UI_LeagueMatchApply;
                break;
            case UI_NODE.UI_LeaderBoard:
                node = UI_LeaderBoard;
                break;
            case UI_NODE.UI_TeamInfo:
                node = UI_TeamInfo;
                break;
            case UI_NODE.UI_AttributeHelp:
                node = UI_AttributeHelp;
                break;
            case UI_NODE.UI_ManagerSkill:
                node = UI_ManagerSkill;
                break;
            case UI_NODE.LogoAnimation:
				parentNode = canvas3D;
                node = LogoAnimation;
                break;
			case UI_NODE.UI_Test:
				node = UI_Test;
				break;
            case UI_NODE.UI_CompetitionMap:
                node = UI_CompetitionMap;
                break;
            case UI_NODE.UI_Hero:
                node = UI_Hero;
                break;
            case UI_NODE.UI_SetUpPC:
                node = UI_SetUpPC;
                break;
            case UI_NODE.UI_Announcement:
                node = UI_Announcement;
                break;
            // UI_YuShou, UI_ShopRandom and UI_UseItemCount build their Resources path from the
            // enum name, so the prefab file must carry exactly that name. UI_HeroPoolUpgrade uses
            // a fixed path.
            case UI_NODE.UI_YuShou:
                node = Resources.Load("Prefabs/Activity/"+node_type.ToString()) as GameObject;
                break;
            case UI_NODE.UI_HeroPoolUpgrade:
                node = Resources.Load("Prefabs/UI/widget/hero/UI_HeroPoolUpgrade") as GameObject;
                break;
            case UI_NODE.UI_UpgradeTalent:
                node = UI_UpgradeTalent;
                break;
            case UI_NODE.UI_HeroPool:
                node = UI_HeroPool;
                break;
            case UI_NODE.UI_ShopRandom:
                node = Resources.Load("Prefabs/UI/"+node_type.ToString()) as GameObject;
                break;
            case UI_NODE.UI_UseItemCount:
                node =Resources.Load("Prefabs/UI/"+node_type.ToString()) as GameObject;
                break;
        }
        
        // Each call makes a fresh holder named after the node type, at zero position and unit
        // scale, and nests the panel instance inside it. The returned object's parent therefore
        // carries the node type's name.
        GameObject node_obj = new GameObject();
        node_obj.name = node_type.ToString();
        node_obj.transform.SetParent(parentNode);
        node_obj.transform.localPosition = Vector3.zero;
		node_obj.transform.localScale = Vector3.one;
        GameObject ui_instantiate = (GameObject)Instantiate(node);
        ui_instantiate.transform.SetParent(node_obj.transform);
        ui_instantiate.transform.localPosition = Vector3.zero;
        ui_instantiate.transform.localScale = Vector3.one;

        // Only these five panels are cached. Another showNode of the same type overwrites the
        // field with the newest instance.
        if(node_type == UI_NODE.UI_Top)
        {
          uitop = ui_instantiate.GetComponent<UI_Top>();
        }
        else if(node_type == UI_NODE.UI_Menu)
        {
          uimenu = ui_instantiate.GetComponent<UI_Menu>();
        }
      	else if(node_type == UI_NODE.UI_CountDown)
        {
          uicountdown = ui_instantiate.GetComponent<UI_CountDown>();
        }
		else if(node_type == UI_NODE.UI_TopNight)
		{
		  uitopNight = ui_instantiate.GetComponent<UI_TopNight>();
		}
		else if(node_type == UI_NODE.UI_SetUpPC)
		{
		  uiSetUpPC = ui_instantiate.GetComponent<UI_SetUpPC>();
		}
		// After a 0.05 s delay, any slide in progress is stopped, which needs
		// TouchController.singleton to exist by then.
		StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(delegate {
			TouchController.singleton.stopSlide();
  		},0.05f));
        return ui_instantiate;
    }

  	/// <summary>
  	/// Fills the player_head widget from attribute, then places it at the parent's origin with unit
  	/// scale; replaceHeadImage builds on this.
  	/// </summary>
  	public static GameObject createHeadImage(RoleAttribute attribute,Transform parent)
  	{
  		GameObject node = Resources.Load("Prefabs/UI/widget/player_head") as GameObject;
		  GameObject node_obj = (GameObject)Instantiate(node);
		  
		  node_obj.GetComponent<player_head>().initWithData(attribute);

        node_obj.transform.SetParent(parent);
        node_obj.transform.localPosition = Vector3.zero;
		    node_obj.transform.localScale = Vector3.one;
		return node_obj;
  	}

	/// <summary>
	/// Puts a head image where the placeholder pos sits by copying its local position and scale,
	/// then hides the placeholder. pos should share parent's space, or the copied local values land
	/// elsewhere.
	/// </summary>
	public static GameObject replaceHeadImage(RoleAttribute attribute,Transform parent,Transform pos)
  	{
  		GameObject node_obj = createHeadImage(attribute,parent);

  		node_obj.transform.localPosition = pos.localPosition;
		node_obj.transform.localScale = pos.localScale;

		pos.gameObject.SetActive(false);

		return node_obj;
  	}

  	/// <summary>
  	/// Works like replaceHeadImage with the card head prefab and initCardWithData. It also resets
  	/// local rotation, since SetParent keeps the instance's world rotation.
  	/// </summary>
  	public static GameObject replaceCardHeadImage(RoleAttribute attribute,Transform parent,Transform pos)
    {
        GameObject node = Resources.Load("Prefabs/UI/widget/player_head_card") as GameObject;
        GameObject node_obj = (GameObject)Instantiate(node);
        node_obj.GetComponent<player_head>().initCardWithData(attribute);

        node_obj.transform.SetParent(parent);
        node_obj.transform.localPosition = pos.localPosition;
        node_obj.transform.localScale = pos.localScale;
        node_obj.transform.localRotation = Quaternion.identity;

        pos.gameObject.SetActive(false);

        return node_obj;
    }


    /// <summary>
    /// Team id 0 builds the logo from teamLogoPrefab with the club's teamLogoData. Any other id
    /// loads the prefab named by that team's team_pic entry in CompetitionManage.teamConfig, and a
    /// missing id fails at that lookup.
    /// </summary>
    public static GameObject createTeamLogo(int teamId,Transform parent)
    {
        GameObject node_obj;
        if(teamId == 0)
        {
            node_obj = GameObject.Instantiate(singleton.teamLogoPrefab);
            node_obj.transform.SetParent(parent,false);
            node_obj.GetComponent<team_logo>().initWithData(ClubController.singleton.teamLogoData);
        }
        else
        {
            node_obj = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/UI/TeamLogo/"+(string)CompetitionManage.teamConfig[teamId]["team_pic"]));
        }
      	// Parenting with worldPositionStays false puts the logo in the parent's space before
      	// position is set. The 0.2 scale shows it at a fifth of its prefab size.
      	node_obj.transform.SetParent(parent, false);
        node_obj.transform.localPosition = Vector3.zero;
      	node_obj.transform.localScale = new Vector3(0.2f, 0.2f, 1);
        return node_obj;
    }

    /// <summary>
    /// Shows or hides the top bar and menu together over moveTime seconds; both must already have
    /// been built by showNode.
    /// </summary>
    public void showMenu(bool flag, float moveTime = 0.5f)
    {
       	uitop.setVisile(flag, moveTime);
      	uimenu.setVisile(flag, moveTime);
    }

  	/// <summary>
  	/// Instantiates the on-the-way animation with logo id 0 on the car, the id createTeamLogo maps
  	/// to the club's own logo. The animation is destroyed after 2.35 s.
  	/// </summary>
  	public void cutSceneOnTheWayToMatch()
  	{
  		GameObject animationBackground = Resources.Load("Animation/animationBackground") as GameObject;
  		GameObject animationBackground_obj = Instantiate(animationBackground);
      	
      	animationBackground_obj.transform.Find("ontheway/bg/car/team_logo").GetComponent<team_logo>().initWithTeamId(0);

      	animationBackground_obj.transform.SetParent(canvas, false);

     	Destroy(animationBackground_obj, 2.35f);
  	}
  
  	/// <summary>
  	/// Starts the transition on a new Mask copy, then moves it last among canvas children so it
  	/// draws over every panel already there.
  	/// </summary>
  	public void showBlackTransion()
  	{
  		GameObject Mask_obj = Instantiate(Mask);
		Mask_obj.GetComponent<Transition>().startBlackTransion();
		Mask_obj.transform.SetParent(canvas);
    	Mask_obj.transform.localScale = Vector3.one;
        Mask_obj.transform.localPosition = Vector3.zero;
    	Mask_obj.transform.SetAsLastSibling();
  	}
    
    /// <summary>
    /// Re-enables the source, because stopMusic disables it instead of stopping the clip. A
    /// MusicType without a case keeps the previous clip and plays it again.
    /// </summary>
    public void playMusic( MusicType type  )
    {
    	musicAudioSource.enabled = true;

    	switch(type) 
		{
			case MusicType.Start :
			     musicAudioSource.clip = startMusic;
			     break;
			case MusicType.Home :
			     musicAudioSource.clip = homeMusic;
			     break;
			case MusicType.Battle :
			     musicAudioSource.clip = battleMusic;
			     break;
			case MusicType.BattleReady :
			     musicAudioSource.clip = battleReadyMusic;
			     break;
			case MusicType.Comic :
			     musicAudioSource.clip = comicMusic;
			     break;
		}

      	musicAudioSource.Play();
    }
    
  	public void stopMusic()
    {
    	musicAudioSource.enabled = false;
    }

  	/// <summary>
  	/// p goes to the archive, to AudioCenter and to the music source, whose volume Unity clamps to
  	/// 0..1. The rain sound follows it only when TouchController exists.
  	/// </summary>
  	public void setMusicVolume(float p)
    {
	   	ArchiveController.globalData.musicSwitch = p;
      	AudioCenter.audioMusicVolume = p;
      	musicAudioSource.volume = p;

      	if(TouchController.singleton)
      	{
      		TouchController.singleton.setRainSoundValue(p);
      	}
    }

    /// <summary>
    /// Only the top bar's clock source is updated directly here, and it is skipped when the top bar
    /// has not been built.
    /// </summary>
    public void setSoundVolume(float p)
    {
      	ArchiveController.globalData.soundSwitch = p;
	    AudioCenter.audioSoundVolume = p;
		if(uitop)
		{
	        uitop.clockAudioSource.volume = p;
		}
    }

    /// <summary>
    /// Moves the mask in front of all siblings and pauses club time for time seconds, then lifts
    /// both. Overlapping calls each run their own timer, so the first timer to finish lifts the
    /// block.
    /// </summary>
    public void setCanNotClick(float time)
    {
      	clickBlockMask.transform.SetAsLastSibling();
        clickBlockMask.SetActive(true);

		ClubController.setTimeStop(true);
		StartCoroutine(CommonManage.DelayToInvokeDo(delegate {
			ClubController.setTimeStop(false);
			clickBlockMask.SetActive(false);
		},time));
  	}

}
