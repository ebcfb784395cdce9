/*
 * Builds and manages club roles (players and staff) and shows their floating UI feedback. Each
 * BaseRole keeps a RoleAttribute record and a RoleAnimation scene object, and uses the
 * ClubController and UIController found on the "Controller" object. Instance methods spawn
 * short-lived bubbles that follow the role, pay its salary and track a work timer stored in
 * attribute fields. Static methods turn config JSON nodes into RoleAttribute records and recruit
 * them by instantiating a Spine prefab at a free desk and registering it in ClubController's
 * lists. initRoleList seeds a new club with one player per battle position, the default staff and
 * then the market list.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using LitJson;
using System;
using Spine;
using Spine.Unity;
using AnimationState = Spine.AnimationState;


/// <summary>
/// The virtual hooks here do nothing or return defaults. The instance helpers below dereference
/// uiController, clubController and roleAnimation, so initWithData must run before any of them.
/// </summary>
public class BaseRole{
	public RoleAttribute attribute;
	public RoleAnimation roleAnimation;
	public ClubController clubController;
	public UIController uiController;

	public BaseRole(){
	}

	/// <summary>
	/// Finds the "Controller" object twice, once per component, and replaces any earlier attribute
	/// with a fresh RoleAttribute.
	/// </summary>
	public virtual void initWithData(RoleAnimation ani){
		clubController = GameObject.Find("Controller").GetComponent<ClubController>();
		uiController = GameObject.Find("Controller").GetComponent<UIController>();
		attribute = new RoleAttribute();
		roleAnimation = ani;
	}
	public virtual void workOnce(){

	}

	/// <summary>
	/// Returns a new, unfilled TrainResult and ignores nextTrainTime.
	/// </summary>
	public virtual TrainResult trainOnce(float nextTrainTime = 0){
		TrainResult result = new TrainResult();
		return result;
	}

	public virtual void nightWorkOnce(night_work_config work){
	}
	public virtual void webCastOnce(){
	}

	public virtual void setActionRecordTime(ActionType type,float tm){
	}
	/// <summary>
	/// Reports 0 for every action type.
	/// </summary>
	public virtual float getActionRecordTime(ActionType type){
		return 0;
	}

	/// <summary>
	/// Loads and instantiates the prefab on each call and parents it with worldPositionStays false,
	/// so it keeps its prefab layout under the bubble container. It destroys itself after 1.5
	/// seconds and follows the role one unit up, above the 0.8 offset the other bubbles use.
	/// </summary>
	public void showAddWorkPoint(int id,float value,int critNum = 0){
		GameObject prefab = Resources.Load<GameObject> ("Prefabs/UI/widget/bubble/bubble_point+");;
		GameObject bubble = GameObject.Instantiate(prefab);
		bubble.transform.SetParent (uiController.bubble,false);
		Text text = bubble.transform.Find ("root/Text").GetComponent<Text> ();
		// The float is printed as is, so 2.5 shows "+2.5", while the other bubbles truncate to
		// int.
		text.text = "+" + value.ToString();
		Image icon = bubble.transform.Find ("root/Image").GetComponent<Image> ();
		icon.sprite = ResManage.getWorkPointSprite(id);
		GameObject.Destroy (bubble,1.5f);
		// A positive crit count switches the root Animator to the "Exp2" state. This is the same
		// crit handling as the other point bubbles.
		if(critNum > 0){
			bubble.transform.Find ("root").GetComponent<Animator> ().Play ("Exp2");
		}
		bubble.GetComponent<UIFollow> ().setFollowObject (this.roleAnimation.gameObject, new Vector3(0f,1f,0f));
	}

	/// <summary>
	/// Experience is truncated toward zero and prefixed with the localized label, so 12.9 shows as
	/// expLang followed by "+12".
	/// </summary>
	public void showAddTrainExp(float value,int critNum = 0){
		GameObject prefab = Resources.Load<GameObject> ("Prefabs/UI/widget/bubble/bubble_exp+");;
		GameObject bubble = GameObject.Instantiate(prefab);
		Text text = bubble.transform.Find ("root/Text").GetComponent<Text> ();
		text.text = CommonManage.expLang + "+" + ((int)value).ToString ();
		bubble.transform.SetParent (uiController.bubble,false);
		GameObject.Destroy (bubble,1.5f);
		if(critNum > 0){
			bubble.transform.Find ("root").GetComponent<Animator> ().Play ("Exp2");
		}
		bubble.GetComponent<UIFollow> ().setFollowObject (this.roleAnimation.gameObject, new Vector3(0f,0.8f,0f));
	}

	/// <summary>
	/// A positive value gets a "+" prefix, and a negative value keeps its own minus sign. Zero
	/// shows "0" with no sign. The int cast truncates toward zero, so -3.7 shows "-3". Vitality
	/// uses icon 0 of playerPointIconSprites, and showAddSpirit uses icon 1.
	/// </summary>
	public void showAddVitality(float value,int critNum = 0){
		GameObject prefab = Resources.Load<GameObject> ("Prefabs/UI/widget/bubble/bubble_point+");;
		GameObject bubble = GameObject.Instantiate(prefab);
		Text text = bubble.transform.Find ("root/Text").GetComponent<Text> ();
		if(value>0){
			text.text = "+" + ((int)value).ToString ();
		}else{
			text.text = ((int)value).ToString ();
		}
		Image icon = bubble.transform.Find ("root/Image").GetComponent<Image> ();
		icon.sprite = uiController.playerPointIconSprites [0];
		bubble.transform.SetParent (uiController.bubble,false);
		GameObject.Destroy (bubble,1.5f);
		if(critNum > 0){
			bubble.transform.Find ("root").GetComponent<Animator> ().Play ("Exp2");
		}
		bubble.GetComponent<UIFollow> ().setFollowObject (this.roleAnimation.gameObject, new Vector3(0f,0.8f,0f));
	}

	public void showAddSpirit(float value,int critNum = 0){
		GameObject prefab = Resources.Load<GameObject> ("Prefabs/UI/widget/bubble/bubble_point+");;
		GameObject bubble = GameObject.Instantiate(prefab);
		Text text = bubble.transform.Find ("root/Text").GetComponent<Text> ();
		if(value>0){
			text.text = "+" + ((int)value).ToString ();
		}else{
			text.text = ((int)value).ToString ();
		}
		Image icon = bubble.transform.Find ("root/Image").GetComponent<Image> ();
		icon.sprite = uiController.playerPointIconSprites [1];
		bubble.transform.SetParent (uiController.bubble,false);
		GameObject.Destroy (bubble,1.5f);
		if(critNum > 0){
			bubble.transform.Find ("root").GetComponent<Animator> ().Play ("Exp2");
		}
		bubble.GetComponent<UIFollow> ().setFollowObject (this.roleAnimation.gameObject, new Vector3(0f,0.8f,0f));
	}
	/// <summary>
	/// Money is already an int, so it is not truncated. It is shown with the currency quantifier
	/// appended and icon 3 of workPointIconSprites.
	/// </summary>
	public void showAddMoney(int value,int critNum = 0){
		GameObject prefab = Resources.Load<GameObject> ("Prefabs/UI/widget/bubble/bubble_point+");;
		GameObject bubble = GameObject.Instantiate(prefab);
		Text text = bubble.transform.Find ("root/Text").GetComponent<Text> ();
		if (value > 0) {
			text.text = "+" + value.ToString()+CommonManage.quantifier;
		} else {
			text.text = value.ToString () + CommonManage.quantifier;
		}
		Image icon = bubble.transform.Find ("root/Image").GetComponent<Image> ();
		icon.sprite = uiController.workPointIconSprites [3];
		bubble.transform.SetParent (uiController.bubble,false);
		GameObject.Destroy (bubble,1.5f);
		if(critNum > 0){
			bubble.transform.Find ("root").GetComponent<Animator> ().Play ("Exp2");
		}
		bubble.GetComponent<UIFollow> ().setFollowObject (this.roleAnimation.gameObject, new Vector3(0f,0.8f,0f));
	}

	/// <summary>
	/// The level-up bubble has no crit variant and shows only the localized level-up text.
	/// </summary>
	public void showLevelUp(){
		GameObject prefab = Resources.Load<GameObject> ("Prefabs/UI/widget/bubble/bubble_LEVELUP");;
		GameObject bubble = GameObject.Instantiate(prefab);
		bubble.transform.SetParent (uiController.bubble,false);
		Text text = bubble.transform.Find ("root/Text").GetComponent<Text> ();
		text.text = CommonManage.levelUpLang;
		GameObject.Destroy (bubble,1.5f);
		bubble.GetComponent<UIFollow> ().setFollowObject (this.roleAnimation.gameObject, new Vector3(0f,0.8f,0f));
	}

	public void showUpText(string str){
	} 

	/// <summary>
	/// Passes the role's weekly salary to clubController.addMoney, then refreshes the top bar so
	/// the new total is visible.
	/// </summary>
	public void payOff(){
		clubController.addMoney (this.attribute.salary);
		this.uiController.uitop.updateAttributeShow ();
	}

	/// <summary>
	/// The total time is scaled by (1 - staffWorkTimeReduce), so 10 with a reduction of 0.2 gives
	/// 8. Elapsed time starts at _time, which lets a job resume partway. The role is registered
	/// with the countdown UI after the fields are set.
	/// </summary>
	public void setWorkTypeAndTime(workType _type,int _id,float _total_time,float _time = 0){
		attribute.work_type = _type;
		attribute.work_id = _id;
		attribute.work_time = _time;
		attribute.work_total_time = _total_time * (1f - clubController.staffWorkTimeReduce);
		uiController.uicountdown.addWorkTime (roleAnimation);
	}

	/// <summary>
	/// Clears all four work fields, then sends the animation back to the Free state.
	/// </summary>
	public void endWorkTime(){
		attribute.work_id = 0;
		attribute.work_time = 0;
		attribute.work_total_time = 0;
		attribute.work_type = workType.Free;
		roleAnimation.gotoWork (workType.Free,new Vector3(),1);
	}

	/// <summary>
	/// Returns elapsed over total, or 0 when no job is set, which avoids dividing by zero. The
	/// ratio is not clamped.
	/// </summary>
	public float getWorkTimePercent(){
		if(attribute.work_total_time > 0){
			return (attribute.work_time / attribute.work_total_time);
		}
		return 0;
	}

	/// <summary>
	/// Remaining time divided by eachHourTime gives game hours, and times 60 gives whole minutes.
	/// For example, if eachHourTime is 10 and 15 units remain, that is 1.5 hours, so 90 minutes go
	/// to timeFormat. Once elapsed time passes the total, it returns "00:00".
	/// </summary>
	public string getLeftWorkTime(){
		if (attribute.work_total_time >= attribute.work_time) {
			return CommonManage.timeFormat ((int)((attribute.work_total_time - attribute.work_time) / ClubController.eachHourTime * 60));
		} else {
			return "00:00";
		}
	}



	/// <summary>
	/// Collects every staff id marked base_staff 1. Unless testOpenGuide is set, ids 10, 19 and 1
	/// are added too. An id can appear twice, but initRoleList only uses Contains, so duplicates
	/// recruit once.
	/// </summary>
	public static List<int> getRandomStaffIdList(){
		List<int> result = new List<int>();

		for(int i=0;i<ConfigManage.Data["staff"].Count;i++){
			JSONNode node = ConfigManage.Data["staff"] [i];
			if (node ["base_staff"].AsInt == 1) {
				result.Add (node ["staff_id"].AsInt);
			}

			if(!ClubController.testOpenGuide){
				if(node["staff_id"].AsInt == 10 || node["staff_id"].AsInt == 19 || node["staff_id"].AsInt == 1){
					result.Add (node ["staff_id"].AsInt);
				}
			}
		}
		return result;
	}


	/// <summary>
	/// The free office desk id is used directly as the index into officePosList. The new staff is
	/// added to staffList (attribute) and roleList (animation), its desk is typed, and unlock
	/// counter 20 is credited with its roleid.
	/// </summary>
	public static RoleAnimation recruitStaff(RoleAttribute attribute){
		attribute.trainPosId = ClubController.singleton.getEmptyOfficeDeskId ();
		Vector3 pos = ClubController.officePosList [attribute.trainPosId].transform.position;

		GameObject prefab = ResManage.getSpineByGender(attribute.gender);
		GameObject cartoon = GameObject.Instantiate(prefab,pos,Quaternion.identity);
		cartoon.transform.SetParent (ClubController.mainClubRoom.transform);
		RoleAnimation ani = cartoon.GetComponent<RoleAnimation>();

		ani.initRoleInfo (attribute);
		ani.changeAvatar ();
		ClubController.singleton.staffList.Add (ani.roleInfo.attribute);
		ClubController.singleton.roleList.Add (ani);
		ClubController.singleton.setOfficeDeskType (ani.roleInfo.attribute,attribute.trainPosId,attribute.staffType);

		UnlockManage.addUnlockValue (20,attribute.roleid);
		return ani;
	}

	/// <summary>
	/// Mirrors recruitStaff for players, using a train desk, playerList, setPlayerPos and unlock
	/// counter 13.
	/// </summary>
	public static RoleAnimation recruitPlayer(RoleAttribute attribute){
		attribute.trainPosId = ClubController.singleton.getEmptyTrainDeskId ();
		GameObject prefab = ResManage.getSpineByGender(attribute.gender);
		GameObject cartoon = GameObject.Instantiate(prefab,ClubController.trainPosList[attribute.trainPosId].transform.position,Quaternion.identity);
		cartoon.transform.SetParent (ClubController.mainClubRoom.transform);
		RoleAnimation ani = cartoon.GetComponent<RoleAnimation> ();

		ani.initRoleInfo (attribute);
		ani.changeAvatar ();
		ClubController.singleton.playerList.Add (ani.roleInfo.attribute);
		ClubController.singleton.roleList.Add (ani);
		ClubController.singleton.setPlayerPos (ani.roleInfo.attribute, attribute.trainPosId);

		UnlockManage.addUnlockValue (13,attribute.roleid);

		// Runs after the player is in playerList, and the reference comparison in checkAutoInMatch
		// skips the new player itself.
		checkAutoInMatch (attribute);

		// Achievement 15 is checked only after the player is fully registered.
		AchievementManage.checkAchievement (15);

		return ani;
	}

	/// <summary>
	/// Puts the new player into the match only if no other player in the same battlePosId is
	/// already inMatch. It never clears inMatch, so an attribute already set to true stays true.
	/// </summary>
	public static void checkAutoInMatch(RoleAttribute add_attribute){
		bool haveOne = false;
		foreach (RoleAttribute attribute in ClubController.singleton.playerList) {
			if (attribute != add_attribute && attribute.battlePosId == add_attribute.battlePosId) {
				if (attribute.inMatch == true) {
					haveOne = true;
					break;
				}
			}
		}

		if (haveOne == false) {
			add_attribute.inMatch = true;
		}
	}
	/// <summary>
	/// Draws one talent level per position from a five-entry pool, removing each pick so the five
	/// positions use up the pool. Since every entry is 1, each position gets level 1.
	/// </summary>
	public static void initRoleList(){
		Dictionary<string,int> miss_pos_list = new Dictionary<string, int> ();

		List<int> talent_level_list = new List<int>();
		talent_level_list.Add (1);
		talent_level_list.Add (1);
		talent_level_list.Add (1);
		talent_level_list.Add (1);
		talent_level_list.Add (1);

		// Random.Range with ints excludes the max, so the index falls in 0 to Count-1 of the
		// shrinking list.
		int talent_level_index = UnityEngine.Random.Range (0, talent_level_list.Count);
		int miss_pos_level = talent_level_list [talent_level_index];
		miss_pos_list.Add ("TOP", miss_pos_level);
		talent_level_list.RemoveAt (talent_level_index);

		talent_level_index = UnityEngine.Random.Range (0, talent_level_list.Count);
		miss_pos_level = talent_level_list [talent_level_index];
		miss_pos_list.Add ("JUN", miss_pos_level);
		talent_level_list.RemoveAt (talent_level_index);

		talent_level_index = UnityEngine.Random.Range (0, talent_level_list.Count);
		miss_pos_level = talent_level_list [talent_level_index];
		miss_pos_list.Add ("MID", miss_pos_level);
		talent_level_list.RemoveAt (talent_level_index);

		talent_level_index = UnityEngine.Random.Range (0, talent_level_list.Count);
		miss_pos_level = talent_level_list [talent_level_index];
		miss_pos_list.Add ("ADC", miss_pos_level);
		talent_level_list.RemoveAt (talent_level_index);

		talent_level_index = UnityEngine.Random.Range (0, talent_level_list.Count);
		miss_pos_level = talent_level_list [talent_level_index];
		miss_pos_list.Add ("SUP", miss_pos_level);
		talent_level_list.RemoveAt (talent_level_index);

		foreach (KeyValuePair<string, int> kvp in miss_pos_list) {
			List<JSONNode> posPlayerList = new List<JSONNode> ();

			for(int i=0;i<ConfigManage.Data["player"].Count;i++){
				JSONNode node = ConfigManage.Data["player"] [i];
				// A candidate must match the current season, player_team 0, this position's role
				// key and the drawn talent level. Its negotiate config must also mark it
				// base_player 1.
				if (node ["season_id"].AsInt == ClubController.singleton.teamSeason && node ["player_team"].AsInt == 0 && node ["player_role"].ToString () == kvp.Key && node ["player_talent_level"].AsInt == kvp.Value) {
					JSONNode negotiate_node = NegotiateManage.getNegotiateNode(node ["player_id"].AsInt);
					if (negotiate_node ["base_player"].AsInt == 1) {
						posPlayerList.Add (node);
					}
				}
			}
			// If no candidate matches, Random.Range(0,0) returns 0 and indexing the empty list
			// throws.
			JSONNode chooseNode = posPlayerList[UnityEngine.Random.Range(0,posPlayerList.Count)];
			RoleAttribute attribute = createPlayerAttribute (chooseNode);
			// inMatch is set before recruiting, so every seeded player starts in the lineup no
			// matter what checkAutoInMatch finds.
			attribute.inMatch = true;
			recruitPlayer (attribute);
		}

		if (ClubController.testAddSomeRoles) {
			//测试专用多玩家
			recruitPlayer (createPlayerAttribute(RoleManage.PlayerList[RoleManage.getFirstGuidePlayerId()]));
		}


		//job列表默认添加教练团队
		List<int> defaultStaffIdList = getRandomStaffIdList();

		// Staff are recruited in config order, once per matching config row.
		for(int i=0;i<ConfigManage.Data["staff"].Count;i++){
			JSONNode node = ConfigManage.Data["staff"] [i];

			if (defaultStaffIdList.Contains (node ["staff_id"].AsInt)) {
				recruitStaff (createStaffAttribute (node));
			}
		}

		// The market list is built last, after the starting roster exists.
		ClubController.singleton.marketPlayerList = NegotiateManage.createMarketPlayerList ();
	}

	/// <summary>
	/// Returns non-base staff (base_staff 0) as attribute cards only. Nothing is instantiated or
	/// registered.
	/// </summary>
	public static List<RoleAttribute> getStaffCardList(){
		List<RoleAttribute> list = new List<RoleAttribute> ();

		for(int i=0;i<ConfigManage.Data["staff"].Count;i++){
			JSONNode node = ConfigManage.Data["staff"] [i];
			if (node ["base_staff"].AsInt == 0) {
				list.Add (createStaffAttribute (node));
			}
		}

		return list;
	}

	/// <summary>
	/// Copies staff config fields into a new staff attribute. Work duration is eachHourTime times
	/// the profession's workTime from its StaffTypeConfig.
	/// </summary>
	public static RoleAttribute createStaffAttribute(JSONNode node){
		RoleAttribute attribute = new RoleAttribute ();
		attribute.type = RoleType.staff;

		RoleStaffType type = (RoleStaffType)node ["staff_profession"].AsInt;
		StaffTypeConfig staffTypeConfig = CommonManage.getStaffTypeConfig (type);
		
		attribute.roleid = node ["staff_id"].AsInt;
		attribute.nickname = (string)node ["staff_name"];
		attribute.gender = (RoleGender)node ["staff_gerder"].AsInt;
		attribute.staffType = type;
		attribute.salary = node ["staff_week_salary"].AsInt;

		attribute.talentLevel = node ["staff_stars"].AsInt;
		attribute.skillId = node ["skill_id"].AsInt;
		attribute.skillValue = node ["p1"].AsFloat;

		attribute.worth = node ["sign_price"].AsFloat;
		attribute.workOnceTime = ClubController.eachHourTime * staffTypeConfig.workTime;
		attribute.work_points = (string)node ["work_points"];

		RoleAvatar avatar = new RoleAvatar((string)node ["staff_avatar"]);
		attribute.roleAvatar = avatar;
		return attribute;
	}

	/// <summary>
	/// Builds a player attribute from a config node. Salary, worth and popularity come from the
	/// negotiate node and keep their defaults when it is null.
	/// </summary>
	public static RoleAttribute createPlayerAttribute(JSONNode node){
		RoleAttribute attribute = new RoleAttribute();
		int negotiate_id = node ["player_id"].AsInt;
		JSONNode negotiate_node = NegotiateManage.getNegotiateNode (negotiate_id);

		attribute.type = RoleType.player;
		attribute.roleid = node ["player_id"].AsInt;
		attribute.nickname = (string)node ["player_name"];
		attribute.battlePosId = (string)node ["player_role"];

		attribute.talentLevel = node ["player_talent_level"].AsInt;

		attribute.level = node ["player_level"].AsInt;
		// player_exp rows are zero-based, so level 1 reads row 0.
		attribute.levelUpExp = ConfigManage.Data ["player_exp"] [attribute.level - 1] ["player_exp"].AsInt;
		if (negotiate_node != null) {
			attribute.salary = negotiate_node ["player_week_salary"].AsInt;
			attribute.worth = negotiate_node ["sign_price"].AsFloat;
			attribute.popularity = negotiate_node ["base_popular"].AsInt;
		}

		// The training duration is randomized per player instead of read from config.
		attribute.workOnceTime = ClubController.randomTrainTime();
		attribute.gender = (RoleGender)node ["player_gender"].AsInt;
		HabitManage.initRoleHabit (attribute);

		RoleAvatar avatar = new RoleAvatar((string)node ["player_avatar"]);
		attribute.roleAvatar = avatar;

		// Writes tactic slots 0 to 4 and, below, equipment slots 0 to 2 into lists that
		// RoleAttribute must already size.
		attribute.tacticsList[0] = node["player_tactic_base"].AsInt;

		attribute.tacticsList[1] = node["player_tactic_set1"].AsInt;

		attribute.tacticsList[2] = node["player_tactic_set2"].AsInt;

		attribute.tacticsList[3] = node["player_tactic_set3"].AsInt;

		attribute.tacticsList[4] = node["player_tactic_set4"].AsInt;

		attribute.equipmentList[0] = node["base_mouse"].AsInt;

		attribute.equipmentList[1] = node["base_keyboard"].AsInt;

		attribute.equipmentList[2] = node["base_headset"].AsInt;

		attribute.trainLevel = node["training_level"].AsInt;
		attribute.trainUp = node["training_upgrade"].AsFloat;
		attribute.trainUpMax = node["training_upgrade_max"].AsFloat;

		attribute.initHeroProficiencyList();

		// Negotiation terms are filled only when the player's id is in negotiateList.
		if (NegotiateManage.negotiateList.ContainsKey (attribute.roleid)) {
			JSONNode nnode = NegotiateManage.negotiateList[attribute.roleid];
			attribute.negotiateCondition = (string)nnode["negotiate_player_unlock"];
			attribute.negotiateReputation = nnode["base_reputation"].AsInt;
			//工作值消耗字符处理
			string[] str = nnode ["workpoints_expend"].ToString().Split(new char[]{'-'});
			attribute.negotiatePoints = int.Parse(str[1]);
			// time_expend counts game hours, so it is multiplied by eachHourTime to get time
			// units.
			attribute.negotiateTime = nnode["time_expend"].AsInt * ClubController.eachHourTime;
		}
		return attribute;
	}
}
