/*
 * Builds a hero-training screen with three parts: a scrollable list of the club's players, the
 * unlocked heroes of the selected player, and a 16-node proficiency route for the selected hero,
 * plus a side panel that describes the clicked node. Control runs Start → createPlayerList →
 * showHeroPoolByPlayer → updateHeroList → showHeroRouteInfo → updateHeroRoute, which calls
 * updateNode for every node and then showNodeInfo. These methods share the current player, hero
 * head, proficiency record, node config and per-node state list through fields. updateNode must
 * fill currentHeroProficiencyList before showNodeInfo reads it. onClickStartTrainHero spends the
 * cost that showNodeInfo last computed and then redraws one node.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using LitJson;
using DG.Tweening;

public class UI_HeroPool : UI_Base {
	public GameObject playerListScrollView;
	public GameObject playerListWidget;
	public GameObject heroListScrollView;
	public GameObject heroListWidget;

	//leftplayerlist
	public List<list_player_10> player_list = new List<list_player_10>();
	//leftheroheadlist
	public List<HeroHead> hero_list = new List<HeroHead>();
	/// <summary>
	/// Head whose "select" child is currently shown, so showHeroRouteInfo can hide its highlight
	/// when another head is clicked.
	/// </summary>
	public HeroHead lastCurrentSelectHeroHead;
	//info
	public Text heroNameText;
	/// <summary>
	/// Connector images between route nodes; element num-2 is the line leading into node num, so
	/// there is one fewer line than there are nodes.
	/// </summary>
	public Image[] lineList;
	/// <summary>
	/// Route node images in route order. updateHeroRoute renames each one to its 1-based position,
	/// and onClickNode parses that name back.
	/// </summary>
	public Image[] nodeList;
	public Sprite[] spriteBigNodeNormalConfig;
	public Sprite[] spriteSmallNodeNormalConfig;
	public Sprite[] spriteBigNodeGrayConfig;
	public Sprite[] spriteSmallNodeUpgradeConfig;

	//right
	public Sprite[] spriteNodeInfoIconBGConfig;
	public Sprite spriteSmallNodeGrayConfig;
	public Sprite spriteUnlockConfig;
	public Toggle[] toggleList;
	public Image[] toggleImageList;
	public Image[] toggleIconBGList;
	public Image[] toggleIconList;
	public Text[] toggleTextList;
	public Text nodeInfoTitleText;
	public Text consumeTimeText;
	public Text consumePointText;
	public Text tropismDescText;
	public GameObject statisticsNode;
	public GameObject statisticsArrow;
	public GameObject statisticsOneWidget;
	public GameObject statisticsOneNone;

	public GameObject trainIngAnimatorGO;
	public GameObject selectAnimatorGO;
	public Animator selectNodeInfoAnimator;

	//bigorsmallinfo
	public GameObject[] bigOrSmallInfoList;
	public GameObject[] currentInfoList;

	/// <summary>
	/// 0-based index of the first empty slot in the hero's attribute list, or -1 when nothing can
	/// be upgraded. updateNode recomputes it on every call.
	/// </summary>
	private int lastUpIndex = -1;

	public float consume_time;
	HeroProficiency currentHeroProficiency;
	/// <summary>
	/// Per-node unlock, big, upgrade and training flags, indexed by node number minus one;
	/// showNodeInfo reads from it.
	/// </summary>
	private List<heroProficiencyNode> currentHeroProficiencyList = new List<heroProficiencyNode> ();
	RoleAttribute firstOpenPlayerAttribute;
	RoleAttribute currentSelectPlayerAttribute;
	HeroHead currentSelectHeroHead;
	/// <summary>
	/// 0 means no option is chosen; 1 or 2 is the chosen toggle. updteToggleEffect sets it, and
	/// onClickStartTrainHero forces it to 1 for big nodes.
	/// </summary>
	int selectOption = 0;
	int currentNodeNum = 0;
	JSONNode currentNodeConfig;

	/// <summary>
	/// Training cost computed by showNodeInfo in its "can start" branch and spent later by
	/// onClickStartTrainHero.
	/// </summary>
	int consumePoint = 0;
	int tropismLevel = 0;

	/// <summary>
	/// Statistics rows created by updateStatistics, kept so they can be destroyed before the next
	/// rebuild.
	/// </summary>
	private List<GameObject> allStatisticsGOList = new List<GameObject> ();

	// Use this for initialization
	public override void Start () {
		base.Start ();
		// Draws the gray floor before the lists are built and the first route is shown.
		showGrayFloor(0);
		createPlayerList ();
	}

	public override void Awake () {
		base.Awake ();
	}

	public void setFirstOpenSelectPlayer(RoleAttribute attribute){
		firstOpenPlayerAttribute = attribute;
	}

	public RoleAttribute getCurrentSelectPlayerAttribute(){
		return currentSelectPlayerAttribute;
	}

	/// <summary>
	/// Sizes the scroll content to the larger of the viewport height and rows × (row height + 7).
	/// For example, 5 players with 100-high rows need 535. Each row is anchored top-centre at y =
	/// -h/2 - index × (h + 7), so row 0 sits at -50 and row 1 at -157. Selection priority: the
	/// player passed to setFirstOpenSelectPlayer if that player is in the list, otherwise the
	/// player matching lastTrainHeroPlayerId, otherwise the first player after reordering.
	/// </summary>
	public void createPlayerList(){
		bool isInList = false;
		List<RoleAttribute> rolelist = clubController.playerList;

		// Reorders the list before rows are created, so row order and the rolelist[0] fallback
		// both follow this order.
		RoleManage.refreshPlayerListOrder( rolelist );

		int num = 0;
		Vector2 scrollViewSize = playerListScrollView.GetComponent<RectTransform>().sizeDelta;
		float playerListWidgetHeight = playerListWidget.GetComponent<RectTransform>().rect.height;
		float finalMarginY = 7;
		float finalHeight = Mathf.Max ( scrollViewSize.y, (playerListWidgetHeight + finalMarginY) * rolelist.Count );
		playerListScrollView.GetComponent<RectTransform> ().sizeDelta = new Vector2 ( scrollViewSize.x, finalHeight );
		playerListScrollView.transform.localPosition = new Vector3 (0, -finalHeight / 2, 0);

		foreach(RoleAttribute role in rolelist){
			GameObject playerHead = Instantiate(playerListWidget) as GameObject;
			list_player_10 listControll = playerHead.GetComponent<list_player_10>();
			player_list.Add(listControll);
			listControll.initWithData( role, null, null );			
			listControll.setUI_HeroPool(this);

			playerHead.GetComponent<RectTransform> ().anchorMin = new Vector2( 0.5f, 1 );
			playerHead.GetComponent<RectTransform> ().anchorMax = new Vector2 (0.5f, 1);
			playerHead.transform.localPosition = new Vector3( 0, - playerListWidgetHeight / 2 - num * ( playerListWidgetHeight + finalMarginY ), 0 );
			playerHead.transform.SetParent( playerListScrollView.transform, false );

			num ++;

			if(clubController.lastTrainHeroPlayerId!=0 && role.roleid == clubController.lastTrainHeroPlayerId){
				currentSelectPlayerAttribute = role;
			}

			if( firstOpenPlayerAttribute!=null && firstOpenPlayerAttribute.roleid == role.roleid ){
				isInList = true;
			}
		}

		if( firstOpenPlayerAttribute!=null && isInList ){
			currentSelectPlayerAttribute = firstOpenPlayerAttribute;
		}

		if (currentSelectPlayerAttribute == null) {
			//默认选第一个（第一个肯定是必选的）
			currentSelectPlayerAttribute = rolelist [0];
		}
		showHeroPoolByPlayer( currentSelectPlayerAttribute );
	}

	/// <summary>
	/// Compares players by reference, so only the same RoleAttribute instance counts as selected.
	/// </summary>
	public void showSelectLeftPlayer(){
		foreach(list_player_10 listControl in player_list){
			if( listControl.attribute == currentSelectPlayerAttribute ){
				listControl.select();
			}else{
				listControl.unSelect();
			}
		}
	}

	//根据选择的player刷新heroList
	public void showHeroPoolByPlayer(RoleAttribute attribute){
		currentSelectPlayerAttribute = attribute;
		showSelectLeftPlayer ();
		updateHeroList ();
	}

	/// <summary>
	/// Clears the hero heads and both selection fields before rebuilding, so no stale head is
	/// highlighted or deselected later.
	/// </summary>
	private void updateHeroList(){
		CommonManage.removeAllChild ( heroListScrollView );
		lastCurrentSelectHeroHead = null;
		currentSelectHeroHead = null;

		List<RoleHero> unlockHeroList = currentSelectPlayerAttribute.getUnlockHeroList ();
		int count = 0;
		foreach(RoleHero rolehero in unlockHeroList){
			GameObject clubHead = GameObject.Instantiate (heroListWidget) as GameObject;
			HeroHead listControl = clubHead.GetComponent<HeroHead>();
			listControl.initData (rolehero);
			listControl.transform.SetParent (heroListScrollView.transform, false);
			EventTriggerListener.Get( listControl.gameObject ).onClick = showHeroRouteInfo;
			// A head is auto-selected when it is the player's last trained hero, or is the first
			// head while nothing is training, or is the hero in training. If several heads match,
			// each one redraws the route and the last match in list order stays shown. If none
			// match, no route is redrawn.
			if( currentSelectPlayerAttribute.lastTrainHeroId!=0 && rolehero.heroId == currentSelectPlayerAttribute.lastTrainHeroId ){
				currentSelectHeroHead = listControl;
				showHeroRouteInfo( clubHead, null );
			}else if( count == 0 && currentSelectPlayerAttribute.trainHeroId == 0){
				currentSelectHeroHead = listControl;
				showHeroRouteInfo( clubHead, null );
			}else if(rolehero.heroId == currentSelectPlayerAttribute.trainHeroId){
				currentSelectHeroHead = listControl;
				showHeroRouteInfo(clubHead, null);
			}
			count++;
		}
	}

	public void onStart(GameObject go , PointerEventData eventData){
		DestroyUI();
	}

	/// <summary>
	/// Clicking a toggle's background image turns on its child "Toggle", which fires
	/// onToggleValueChanged.
	/// </summary>
	public void onClickToggleBG(GameObject go, PointerEventData eventData){
		go.transform.Find ("Toggle").GetComponent<Toggle> ().isOn = true;
	}

	/// <summary>
	/// Hides the previous head's highlight before showing the new one, so clicking the same head
	/// again leaves it highlighted. The previous head is updated only after the route is redrawn.
	/// </summary>
	public void showHeroRouteInfo(GameObject go, PointerEventData eventData){
		currentSelectHeroHead = go.GetComponent<HeroHead>();
		currentNodeConfig = HeroManage.getHeroNode ( currentSelectHeroHead.roleHero.heroId );
		if (lastCurrentSelectHeroHead != null) {
			lastCurrentSelectHeroHead.transform.Find ("select").gameObject.SetActive (false);
		}
		go.transform.Find ("select").gameObject.SetActive (true);
		updateHeroRoute ();
		lastCurrentSelectHeroHead = currentSelectHeroHead;
	}

	/// <summary>
	/// Redraws the whole route for the current hero. Any tropism value other than 1–3 leaves only
	/// the prefix text.
	/// </summary>
	public void updateHeroRoute(){
		int currentHeroId = currentSelectHeroHead.roleHero.heroId;

		heroNameText.text = HeroManage.getHeroName( currentHeroId );
		currentHeroProficiency = currentSelectPlayerAttribute.getHeroProficiency (currentHeroId);
		tropismLevel = currentHeroProficiency.tropism;

		updateStatistics ();
		string tropismLevelText = CommonManage.getLanguageByID ("UI_words_580");
		switch (tropismLevel) {
		case 1:
			tropismLevelText += CommonManage.getLanguageByID ("UI_words_581");
			break;
		case 2:
			tropismLevelText += CommonManage.getLanguageByID ("UI_words_582");
			break;
		case 3:
			tropismLevelText += CommonManage.getLanguageByID ("UI_words_583");
			break;
		}
		tropismDescText.text = tropismLevelText;

		// All lines are reset to gray and the training animation is hidden here. updateNode then
		// recolours only active lines and shows the animation only on a node in training.
		foreach( Image lineImage in lineList ){
			lineImage.color = new Color32 (111, 111, 111, 255);
		}

		int num = 0;
		currentHeroProficiencyList.Clear ();
		trainIngAnimatorGO.SetActive (false);
		foreach (Image image in nodeList) {
			num++;
			image.gameObject.name = num.ToString ();
			currentHeroProficiencyList.Add( updateNode ( num ) );
		}

		// Opens the node that can be upgraded next (1-based, so index 5 opens node 6); when there
		// is none, the last node opens.
		if (lastUpIndex != -1) {
			showNodeInfo (lastUpIndex + 1);
		} else {
			showNodeInfo (nodeList.Length);
		}
	}

	/// <summary>
	/// Sets one node's sprite, child images and incoming line, and returns its state flags. Big
	/// nodes (1, 6, 11, 16) are unlocked when their tier is at or below the hero's proficiency.
	/// Small nodes are unlocked when their attribute slot is non-zero; the value stored there is
	/// the option that was chosen.
	/// </summary>
	private heroProficiencyNode updateNode(int num){
		Image node = nodeList [num - 1];
		RoleHero rolehero = currentSelectHeroHead.roleHero;
		int heroId = rolehero.heroId;

		bool isActive = false;
		heroProficiencyNode currentProficiencyNode = new heroProficiencyNode ();
		int attributeIndex = num - 1;
		int proficiency = getNodeProficiency (num);
		// Reset and recomputed on each call, so the single-node refresh in onClickStartTrainHero
		// gets the same value as a full route pass. At proficiency 4 it stays -1 and no node is
		// marked as upgradable.
		lastUpIndex = -1;

		if (currentHeroProficiency.proficiency < 4) {
			for (int i = 0; i < currentHeroProficiency.attributeList.Count; i++) {
				if (currentHeroProficiency.attributeList [i] == 0) {
					lastUpIndex = i;
					break;
				}
			}
		}

		if ( isBigNode (num) ) {
			currentProficiencyNode.isBig = true;

			if (proficiency > currentHeroProficiency.proficiency) {//镜子大节点
				currentProficiencyNode.isUnlock = false;
				// Example: at proficiency 1 with attribute slot 5 still empty, node 6 (tier 2) is
				// locked but is the next upgrade, so it gets the loading animation if this hero is
				// training and the gray sprite otherwise.
				if (lastUpIndex != -1 && lastUpIndex == attributeIndex) {//lock but can up
					currentProficiencyNode.isCurrentUpdate = true;
					//这里比较特殊，在大节点解锁后会减点开始，正在行动
					if(currentSelectPlayerAttribute.trainHeroId == currentSelectHeroHead.roleHero.heroId){
						currentProficiencyNode.isCurrentTrain = true;
						trainIngAnimatorGO.SetActive( true );
						trainIngAnimatorGO.transform.localPosition = nodeList[num-1].transform.localPosition;
						trainIngAnimatorGO.transform.Find("root").GetComponent<Animator>().Play("HeroPoolloading");

						node.sprite = spriteBigNodeNormalConfig[proficiency-1];
						node.transform.Find("Image").GetComponent<Image>().material = null;
					}else{
						// Nodes 6 and 11 use the first gray big-node sprite; nodes 1 and 16 use
						// the second.
						if(num == 6 || num == 11){
							node.sprite = spriteBigNodeGrayConfig[0];
						}else{
							node.sprite = spriteBigNodeGrayConfig[1];
						}
						node.transform.Find("Image").GetComponent<Image>().material = Resources.Load<Material>("Materials/Gray");
					}
					isActive = true;
				} else {
					if(num == 6 || num == 11){
						node.sprite = spriteBigNodeGrayConfig[0];
					}else{
						node.sprite = spriteBigNodeGrayConfig[1];
					}
					node.transform.Find("Image").GetComponent<Image>().material = Resources.Load<Material>("Materials/Gray");
					isActive = false;
				}
			} else {//unlock
				isActive = true;
				currentProficiencyNode.isUnlock = true;
				node.sprite = spriteBigNodeNormalConfig [0];
				node.sprite = spriteBigNodeNormalConfig [proficiency - 1];
				node.transform.Find("Image").GetComponent<Image>().material = null;
			}
		} else {
			currentProficiencyNode.isBig = false;

			//设置panel激活状态
			node.transform.Find ("panel").gameObject.SetActive (false);
			//小节点
			if (currentHeroProficiency.attributeList [attributeIndex] == 0) {
				currentProficiencyNode.isUnlock = false;
				if (lastUpIndex != -1 && lastUpIndex == attributeIndex) {//lock but can up
					currentProficiencyNode.isCurrentUpdate = true;
					// While training, the node already shows the icon of the option being trained
					// (trainHeroOption) before the slot is filled.
					if(currentSelectPlayerAttribute.trainHeroId == currentSelectHeroHead.roleHero.heroId){//isTraining
						currentProficiencyNode.isCurrentTrain = true;
						node.sprite = spriteSmallNodeNormalConfig [proficiency - 1];
						node.transform.Find ("Image").gameObject.SetActive (true);
						node.transform.Find ("Image").GetComponent<Image>().sprite = getBuffSprite( currentNodeConfig, num, currentSelectPlayerAttribute.trainHeroOption );
						node.transform.Find ("Image (1)").gameObject.SetActive (false);

						trainIngAnimatorGO.SetActive( true );
						trainIngAnimatorGO.transform.localPosition = nodeList[num-1].transform.localPosition;
						trainIngAnimatorGO.transform.Find("root").GetComponent<Animator>().Play("HeroPoolloading");
					}else{
						node.sprite = spriteSmallNodeUpgradeConfig [proficiency - 1];
						node.transform.Find ("Image").gameObject.SetActive (false);
						node.transform.Find ("Image (1)").gameObject.SetActive (false);
						// Restarts the upgrade animation from frame 0, marking the node the player
						// can start training next.
						node.GetComponent<Animator>().Play("HeroPool1", 0, 0);
					}
					isActive = true;
				} else {
					node.sprite = spriteSmallNodeGrayConfig;
					node.transform.Find ("Image").gameObject.SetActive (false);
					node.transform.Find ("Image (1)").gameObject.SetActive (true);
					isActive = false;
				}

			} else {
				isActive = true;
				currentProficiencyNode.isUnlock = true;
				node.sprite = spriteSmallNodeNormalConfig [proficiency - 1];
				node.transform.Find ("Image").gameObject.SetActive (true);
				node.transform.Find ("Image").GetComponent<Image>().sprite = getBuffSprite( currentNodeConfig, num, currentHeroProficiency.attributeList [attributeIndex] );
				node.transform.Find ("Image (1)").gameObject.SetActive (false);
			}
		}

		// Node 1 has no incoming line. Lines into nodes 2–6, 7–11 and 12–16 each use their own
		// band colour when the node is active, and gray otherwise.
		if (num > 1) {
			if (isActive) {
				if (num <= 6) {
					lineList [num - 2].color = new Color32 (6, 116, 13, 255);
				} else if (num <= 11) {
					lineList [num - 2].color = new Color32 (33, 76, 163, 255);
				} else if (num <= 16) {
					lineList [num - 2].color = new Color32 (255, 161, 40, 255);
				}
			} else {
				lineList [num - 2].color = new Color32 (111, 111, 111, 255);
			}
		}
		EventTriggerListener.Get( node.gameObject).onClick = onClickNode;
		return currentProficiencyNode;
	}

	//click a node
	public void onClickNode(GameObject go, PointerEventData eventData){
		showNodeInfo ( int.Parse( go.gameObject.name ) );
	}

	/// <summary>
	/// Fills the info panel for node num (1-based). It relies on updateNode having already filled
	/// currentHeroProficiencyList and set the node sprites it copies.
	/// </summary>
	public void showNodeInfo(int num){
		currentNodeNum = num;
		int heroId = currentSelectHeroHead.roleHero.heroId;
		heroProficiencyNode currentNode = currentHeroProficiencyList [num - 1];

		selectAnimatorGO.transform.localPosition = nodeList[num-1].transform.localPosition;
		selectAnimatorGO.GetComponent<Animator> ().Play("HeroPoolSelect1", 0, 0);
		selectNodeInfoAnimator.Play ("HeroPoolTip", 0, 0);

		foreach( GameObject bigorsmall in bigOrSmallInfoList ){
			bigorsmall.SetActive(false);
		}
		foreach( GameObject go in currentInfoList ){
			go.SetActive (false);
		}
		// Unlocked nodes and the next upgradable node get a coloured header; all other nodes get
		// the gray material and gray colours.
		if (currentNode.isUnlock || currentNode.isCurrentUpdate) {
			nodeInfoTitleText.transform.parent.GetComponent<Image> ().material = null;
			nodeInfoTitleText.GetComponent<CircleOutline> ().effectColor = new Color32 (221, 96, 20, 255);
			bigOrSmallInfoList [0].transform.Find ("text").GetComponent<Image> ().color = new Color32 (255, 173, 15, 255);
			bigOrSmallInfoList [0].transform.Find ("text/Text").GetComponent<Text> ().color = new Color32 (103, 58, 6, 255);
		} else {
			nodeInfoTitleText.transform.parent.GetComponent<Image> ().material = Resources.Load<Material>("Materials/Gray");
			nodeInfoTitleText.GetComponent<CircleOutline> ().effectColor = new Color32 (118, 118, 118, 255);
			bigOrSmallInfoList [0].transform.Find ("text").GetComponent<Image> ().color = new Color32 (118, 118, 118, 255);
			bigOrSmallInfoList [0].transform.Find ("text/Text").GetComponent<Text> ().color = new Color32 (255, 255, 255, 255);
		}

		if (currentNode.isBig) {
			bigOrSmallInfoList [0].gameObject.SetActive (true);
			// Big nodes are labelled by tier number: getNodeIndex maps nodes 1, 6, 11, 16 to 0–3,
			// so node 11 shows "3".
			bigOrSmallInfoList [0].transform.Find ("text/Text").GetComponent<Text> ().text = CommonManage.getLanguageByIDAndReplace("UI_words_586" , (getNodeIndex(num)+1).ToString() );
			nodeInfoTitleText.text = CommonManage.getLanguageByID("UI_words_585") + (getNodeIndex(num)+1);
			bigOrSmallInfoList [0].transform.Find("icon").GetComponent<Image> ().sprite = nodeList [num - 1].sprite;
			bigOrSmallInfoList [0].transform.Find("icon/Image").GetComponent<Image> ().sprite = nodeList [num - 1].transform.Find ("Image").GetComponent<Image> ().sprite;
			bigOrSmallInfoList [0].transform.Find("icon/Image").GetComponent<Image> ().color = new Color32 (255, 255, 255, 255);
			bigOrSmallInfoList [0].transform.Find("icon/Image").GetComponent<Image> ().material = nodeList [num - 1].transform.Find ("Image").GetComponent<Image> ().material;
			bigOrSmallInfoList [0].transform.Find ("icon").GetComponent<Image> ().SetNativeSize ();
			bigOrSmallInfoList [0].transform.Find("icon/Image").GetComponent<Image> ().SetNativeSize ();
		} else {
			nodeInfoTitleText.text = CommonManage.getLanguageByID("UI_words_584") + HeroManage.getHeroProficiencyAttributeTitle (num);
			// An unlocked node shows its chosen buff, and a node in training shows the option
			// being trained. Any other small node shows both options as toggles.
			if (currentNode.isUnlock || currentNode.isCurrentTrain) {
				bigOrSmallInfoList [0].gameObject.SetActive (true);
				int type = 0;
				if (currentNode.isUnlock) {
					type = currentSelectPlayerAttribute.getHeroProficiency (heroId).attributeList [num - 1];
				} else if (currentNode.isCurrentTrain) {
					type = currentSelectPlayerAttribute.trainHeroOption;
				}
				string info = getBuffString (currentNodeConfig, num, type);
				bigOrSmallInfoList [0].transform.Find ("text/Text").GetComponent<Text> ().text = info;
				bigOrSmallInfoList [0].transform.Find ("icon").GetComponent<Image> ().sprite = nodeList [num - 1].sprite;
				bigOrSmallInfoList [0].transform.Find("icon/Image").GetComponent<Image> ().sprite = nodeList [num - 1].transform.Find ("Image").GetComponent<Image> ().sprite;
				bigOrSmallInfoList [0].transform.Find("icon/Image").GetComponent<Image> ().color = nodeList [num - 1].transform.Find ("Image").GetComponent<Image> ().color;
				bigOrSmallInfoList [0].transform.Find ("icon").GetComponent<Image> ().SetNativeSize ();
				bigOrSmallInfoList [0].transform.Find("icon/Image").GetComponent<Image> ().SetNativeSize ();
			}else{
				bigOrSmallInfoList [1].gameObject.SetActive (true);
				//toggle
				bigOrSmallInfoList [1].transform.Find ("panel1/Text").GetComponent<Text> ().text = getBuffString (currentNodeConfig, num, 1);
				bigOrSmallInfoList [1].transform.Find ("panel2/Text").GetComponent<Text> ().text = getBuffString (currentNodeConfig, num, 2);
				toggleIconList[0].sprite = getBuffSprite( currentNodeConfig, num, 1 );
				toggleIconList[1].sprite = getBuffSprite( currentNodeConfig, num, 2 );

				foreach (Toggle toggle in toggleList) {
					toggle.isOn = false;
					// Toggles can only be used on the next upgradable node while the player has no
					// hero in training; otherwise their background click handlers are removed too.
					if (currentNode.isCurrentUpdate && currentSelectPlayerAttribute.trainHeroId == 0) {
						toggle.interactable = true;
					} else {
						toggle.interactable = false;
					}
				}
				if (currentNode.isCurrentUpdate && currentSelectPlayerAttribute.trainHeroId == 0) {
					EventTriggerListener.Get (toggleImageList [0].gameObject).onClick = onClickToggleBG;
					EventTriggerListener.Get (toggleImageList [1].gameObject).onClick = onClickToggleBG;
				} else {
					EventTriggerListener.Get (toggleImageList [0].gameObject).onClick = null;
					EventTriggerListener.Get (toggleImageList [1].gameObject).onClick = null;
				}
				// Refreshes toggle colours and selectOption after every toggle has been forced
				// off.
				updteToggleEffect ();
			}
		}


		// Exactly one bottom panel is shown: 2 unlocked, 0 locked and not next, 1 ready to start,
		// 3 progress of this hero's training, 4 another hero of this player is training.
		if (currentNode.isUnlock) {
			currentInfoList [2].gameObject.SetActive (true);
		} else if (!currentNode.isCurrentUpdate) {//no有attribute点
			currentInfoList [0].gameObject.SetActive (true);
		} else {
			if (currentSelectPlayerAttribute.trainHeroId == 0) { 
				currentInfoList [1].gameObject.SetActive (true);
				// Clears the choice so the player must pick a toggle again before starting on a
				// small node.
				selectOption = 0;
				consumeTimeText.text = ( HeroManage.trainHeroHours + SkillManage.getSkillValue( 151 ) ).ToString();
				float tropismAdd = 0;
				if( tropismLevel == 3 ){
					tropismAdd = ConfigManage.otherNode["good_tropism_points"].AsFloat;
				}else if( tropismLevel == 1 ){
					tropismAdd = ConfigManage.otherNode["poor_tropism_points"].AsFloat;
				}
				// Cost is read from option 1's "expend" key and scaled by tropism: level 3 adds
				// good_tropism_points, level 1 adds poor_tropism_points, and level 2 adds nothing.
				// For example, expend 10 with an add of 0.2 rounds to 12.
				consumePoint = Mathf.RoundToInt( currentNodeConfig[ HeroManage.getHeroProficiencyAttributeKey( num, 1 , "expend" ) ].AsFloat * ( 1 + tropismAdd ) );
				consumePointText.text = consumePoint.ToString();
			} else 
				if (currentSelectPlayerAttribute.trainHeroId == currentSelectHeroHead.roleHero.heroId) {
				currentInfoList [3].gameObject.SetActive (true);
				currentInfoList [3].transform.Find ("Image/Image").GetComponent<Image> ().fillAmount = currentSelectPlayerAttribute.trainHeroTime / currentSelectPlayerAttribute.trainHeroAllTime;
			} else {
				currentInfoList [4].gameObject.SetActive (true);
				currentInfoList [4].transform.Find ("Text (1)").GetComponent<Text>().text = HeroManage.getHeroName( currentSelectPlayerAttribute.trainHeroId );
			}

		}
	}

	//0,1,2,3 or 0,1,2,3,4...
	int getNodeIndex( int num ){
		int indexNum = 1;
		switch (num) {
		case 1:
			indexNum = 1;
			break;
		case 2:
		case 3:
		case 4:
		case 5:
			indexNum = num - 1;
			break;
		case 6:
			indexNum = 2;
			break;
		case 7:
		case 8:
		case 9:
		case 10:
			indexNum = num - 2;
			break;
		case 11:
			indexNum = 3;
			break;
		case 12:
		case 13:
		case 14:
		case 15:
			indexNum = num - 3;
			break;
		case 16:
			indexNum = 4;
			break;
		}
		return indexNum - 1;
	}

	//1,2,3,4
	int getNodeProficiency( int num ){
		int indexNum = 1;
		switch (num) {
		case 1:
		case 2:
		case 3:
		case 4:
		case 5:
			indexNum = 1;
			break;
		case 6:
		case 7:
		case 8:
		case 9:
		case 10:
			indexNum = 2;
			break;
		case 11:
		case 12:
		case 13:
		case 14:
		case 15:
			indexNum = 3;
			break;
		case 16:
			indexNum = 4;
			break;
		}
		return indexNum;
	}

	//str : type + effert
	private string getBuffString(JSONNode nodeConfig, int num, int option){
		int type = nodeConfig [HeroManage.getHeroProficiencyAttributeKey (num, option, "type")].AsInt;
		float effect = nodeConfig [HeroManage.getHeroProficiencyAttributeKey (num, option, "effect")].AsFloat * 100;
		string str = string.Empty;
		if (effect > 0) {
			str = CompetitionManage.getBuffName (type) + "+" + effect + "%";
		} else {
			str = CompetitionManage.getBuffName (type) + effect + "%";
		}
		return str;
	}

	//sprite: type
	Sprite getBuffSprite(JSONNode nodeConfig, int num, int option){
		int type = nodeConfig [HeroManage.getHeroProficiencyAttributeKey (num, option, "type")].AsInt;
		return ResManage.getBuffSprite (type);
	}

	private bool isBigNode(int num){
		if (num == 1 || num == 6 || num == 11 || num == 16) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Spends consumePoint from the most recent showNodeInfo on currentNodeNum and runs the
	/// training for trainHeroHours plus skill 151's value, multiplied by eachHourTime. Without a
	/// chosen option a tip is shown; without enough ManageAbility a different tip is shown and
	/// nothing is spent.
	/// </summary>
	public void onClickStartTrainHero(){
		//选择了开始，判断消耗但经验值
		if (isBigNode (currentNodeNum)) {
			selectOption = 1;
		}
		if (selectOption == 0) {
			TipsManage.showDisappearTips (CommonManage.getLanguageByID ("UI_words_596"), 1.5f);
		} else {
			if (clubController.ManageAbility >= consumePoint) {
				clubController.addManageAbility (-consumePoint);
				float gameTime = (HeroManage.trainHeroHours + SkillManage.getSkillValue (151)) * ClubController.eachHourTime;
				clubController.getRoleAnimationById (currentSelectPlayerAttribute.roleid, RoleType.player).startTrainHero (currentSelectHeroHead.roleHero.heroId, gameTime, selectOption);
				// Only the trained node and the panel are redrawn; the rest of the route keeps its
				// drawn state.
				currentHeroProficiencyList [currentNodeNum - 1] = updateNode (currentNodeNum);
				showNodeInfo (currentNodeNum);
			} else {
				TipsManage.showDisappearTips (7, string.Empty, string.Empty, true, 1.5f);
			}
		}
	}

	//Toggle方法
	public void onToggleValueChanged(){
		updteToggleEffect ();
	}

	/// <summary>
	/// selectOption becomes index+1 of the last toggle that is on. The highlight arrays are indexed
	/// in parallel with toggleList.
	/// </summary>
	private void updteToggleEffect(){
		int num = 0;
		selectOption = 0;
		bool allFalse = true;
		bool anyTrue = false;
		foreach (Toggle toggle in toggleList) {
			if (toggle.interactable) {
				anyTrue = true;
			}
			if (toggle.isOn) {
				allFalse = false;
				selectOption = num + 1;
				toggleImageList[num].color = new Color32( 255, 173, 15, 255);
				toggleIconList[num].color = new Color32( 255, 173, 15, 255);
				toggleTextList[num].color = new Color32( 103, 58, 6, 255);
				toggleIconBGList[num].sprite = spriteNodeInfoIconBGConfig[1];
			}else{
				toggleImageList[num].color = new Color32( 154, 154, 154, 255);
				toggleIconList[num].color = new Color32( 154, 154, 154, 255);
				toggleTextList[num].color = new Color32( 255, 255, 255, 255);
				toggleIconBGList[num].sprite = spriteNodeInfoIconBGConfig[0];
			}
			num++;
		}

		foreach (Image image in toggleIconBGList) {
			// The icon backgrounds pulse only when no toggle is on and at least one toggle can be
			// used, prompting a choice; otherwise the pulse stops.
			if( allFalse && anyTrue ){
				image.GetComponent<Animator> ().Play ("HeroPool_Breathe", 0, 0);
			} else {
				image.GetComponent<Animator> ().Play ("HeroPool_BreatheStop", 0, 0);
			}
		}
	}

	//统计
	public void onClickStatistics(){
		// Shows or hides the statistics panel and flips the arrow vertically to match.
		if (statisticsNode.activeSelf) {
			statisticsNode.SetActive (false);
			statisticsArrow.transform.localScale = new Vector3 (1, 1, 1);
		} else {
			statisticsNode.SetActive (true);
			statisticsArrow.transform.localScale = new Vector3 (1, -1, 1);
		}
	}

	/// <summary>
	/// Sums the effects of every chosen small-node option by buff type, skipping big-node slots and
	/// empty slots. For example, two slots of one type with 0.05 and 0.1 become one row reading
	/// "+15%". Old rows are destroyed first, then one row is created for each type.
	/// </summary>
	private void updateStatistics(){
		Dictionary<int, float> buffDictionary = new Dictionary<int, float>();
		for (int i = 0; i < currentHeroProficiency.attributeList.Count; i++) {
			if (!HeroManage.isProficiencyBigIndex (i)) {
				int option = currentHeroProficiency.attributeList [i];
				if (option != 0) {
					int type = currentNodeConfig [HeroManage.getHeroProficiencyAttributeKey (i + 1, option, "type")].AsInt;
					float effect = currentNodeConfig [HeroManage.getHeroProficiencyAttributeKey (i + 1, option, "effect")].AsFloat;
					if (buffDictionary.ContainsKey (type)) {
						buffDictionary [type] = buffDictionary [type] + effect;
					} else {
						buffDictionary.Add (type, effect);
					}																						
				}
			}
		}

		if (allStatisticsGOList.Count > 0) {
			for (int i = allStatisticsGOList.Count - 1; i >= 0; i--) {
				Destroy (allStatisticsGOList [i]);
			}
			allStatisticsGOList.Clear ();
		}

		foreach (KeyValuePair<int, float> kvp in buffDictionary) {
			GameObject go = Instantiate (statisticsOneWidget) as GameObject;
			go.transform.SetParent (statisticsNode.transform, false);
			go.gameObject.SetActive (true);
			go.transform.Find ("Image").GetComponent<Image> ().sprite = ResManage.getBuffSprite (kvp.Key);
			go.transform.Find ("Text").GetComponent<Text> ().text = CompetitionManage.getBuffName (kvp.Key);
			string str = "+" + kvp.Value * 100 + "%";
			if (kvp.Value < 0) {
				str = (kvp.Value * 100) + "%";
			}
			go.transform.Find ("Text_value").GetComponent<Text> ().text = str;
			allStatisticsGOList.Add (go);
		}

		//没有精通
		if (buffDictionary.Count == 0) {
			statisticsOneNone.gameObject.SetActive (true);
		} else {
			statisticsOneNone.gameObject.SetActive (false);
		}
	}
}
