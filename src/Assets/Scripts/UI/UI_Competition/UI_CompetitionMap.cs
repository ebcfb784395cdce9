/*
 * Runs the competition map screen. Start takes the signed-up match id, preferring a cup over a
 * league, and opens the map of the last entry in CompetitionManage.matchList. It counts the maps
 * that have a match open for sign-up, capped at 4, and sets up either the single map button or the
 * multi-map selector and its animation names. showMap activates a map root, builds MatchMapIcon
 * objects from the root's child placeholders on the first visit, and refreshes them on later
 * visits. checkMapLevelButtonNew places red points on the selector or on its entries according to
 * the unlock red points.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

using UnityEngine.UI;

public class UI_CompetitionMap : UI_Base
{



    public GameObject beisaiIconPrefab;
    public GameObject liansaiIconPrefab;


    public GameObject sigleMapButton;
    public GameObject multipleMapButton;

    public Animator multipleMapButtonAnimator;
    public Text multipleMapButtonText;

    public Button[] mapButtonList;

    public Transform[] iconPosList;

    public Sprite[] mapBgList;
    public Image mapBgImage;

    public UI_CompetitionManagement ui_CompetitionManagement;



    private GameObject mapLevelRoot;

    private matchInformation cupMatch;

    private matchInformation leagueMatch;

    /// <summary>
    /// 0 when there is neither a cup nor a league sign-up. Each MatchMapIcon reads it in
    /// updateData.
    /// </summary>
    public int currentSignUpMatchId = 0;

    private int currentMapLevel = 1;

    /// <summary>
    /// Icons are cached per map level, so revisiting a map refreshes them instead of creating them
    /// again.
    /// </summary>
    private Dictionary<int, List<GameObject>> iconsDic =
        new Dictionary<int, List<GameObject>>();

    private bool isButtonOpen = false;


    /// <summary>
    /// The number of maps the selector offers. getMapCount never returns less than 1, and Start
    /// caps the value at 4.
    /// </summary>
    private int maxLeagueLevel = 1;

    private string buttonOpenAnimatorName = "CompetitionMapSelect1";
    private string buttonCloseAnimatorName = "CompetitionMapSelect1";

    public override void Start()
    {
       
        base.Start();

        showGrayFloor(0);

        cupMatch = CompetitionManage.getSignUpCupMatch();
        leagueMatch = CompetitionManage.getSignUpLeagueMatch();
        // When both sign-ups exist, the cup wins.
        if (cupMatch != null)
        {
            currentSignUpMatchId = cupMatch.id;
        }
        else if (leagueMatch != null)
        {
            currentSignUpMatchId = leagueMatch.id;
        }


        currentMapLevel = getCurrentMapLevel();

        // The selector label copies the text of the button for the opening map. Map level n uses
        // mapButtonList[n - 1].
        multipleMapButton.transform.Find("Button/Text").GetComponent<Text>().text = 
            mapButtonList[currentMapLevel - 1].transform.Find("Text").GetComponent<Text>().text;



        maxLeagueLevel = getMapCount();

   
        if (maxLeagueLevel > 4)
        {

            maxLeagueLevel = 4;
        }


        // The clip names follow the map count. With 3 maps, the open clip is CompetitionMapSelect2
        // and the close clip is CompetitionMapSelect2_back.
        buttonOpenAnimatorName = "CompetitionMapSelect" + (maxLeagueLevel - 1);
        buttonCloseAnimatorName = "CompetitionMapSelect" + (maxLeagueLevel - 1) + "_back";

       

    

        if (maxLeagueLevel > 1)
        {
            sigleMapButton.gameObject.SetActive(false);
            multipleMapButton.gameObject.SetActive(true);
            // Plays the close clip on layer 0 at normalised time 1, so the selector starts in its
            // fully closed pose.
            multipleMapButtonAnimator.Play(buttonCloseAnimatorName,0,1);
           

        }
        else {
            sigleMapButton.gameObject.SetActive(true);
            multipleMapButton.gameObject.SetActive(false);
        
        
        }


        showMap(currentMapLevel);

        checkMapLevelButtonNew();


    }


    private void showMap(int level)
    {

        // Map roots are found by name under root/map, for example root/map/2. Start and
        // onClickChangeMap set currentMapLevel to level before calling, so both values name the
        // same map.
        mapLevelRoot = transform.Find("root/map/" + currentMapLevel).gameObject;
        mapLevelRoot.gameObject.SetActive(true);


        if (!iconsDic.ContainsKey(level))
        {


            // The children are copied into a list first because createMapIcons parents new icons
            // under this same root, which would change the collection while it is being
            // enumerated.
            List<Transform> transformList = new List<Transform>();
            foreach (Transform tra in mapLevelRoot.transform)
            {
                transformList.Add(tra);

            }




            iconsDic[level] = createMapIcons(transformList);


        }
        else {

            foreach (GameObject go in iconsDic[currentMapLevel])
            {


                go.GetComponent<MatchMapIcon>().updateData();


            }
        
        }

      

        // mapBgList is indexed by level - 1, the same way as mapButtonList.
        mapBgImage.sprite = mapBgList[level - 1];



        // Choosing a map while the selector is open closes the selector and relabels it with the
        // chosen map's button text.
        if (isButtonOpen)
        {
            onClickMapButton();

            multipleMapButton.transform.Find("Button/Text").GetComponent<Text>().text =
           mapButtonList[level - 1].transform.Find("Text").GetComponent<Text>().text;

        }
    }

    public void onClickSchedule()
    {
        ui_CompetitionManagement.showMain();
    }


    List<GameObject> createMapIcons(List<Transform> posTransformList)
    {

        List<GameObject> goList = new List<GameObject>();

        foreach (Transform tra in posTransformList)
        {
            // Each placeholder is hidden. Its name is the match id and its local position places
            // the icon, so a non-numeric name makes int.Parse throw.
            tra.gameObject.SetActive(false);

            int id = int.Parse(tra.name);

            int type = CompetitionManage.getMatchType(id);

            GameObject go = null;
            if (type == CompetitionManage.typeCup)
            {

                go = Instantiate(beisaiIconPrefab);
            }
            else
            {
                go = Instantiate(liansaiIconPrefab);

                // A league slot shows its second match instead once that match is open for
                // sign-up.
                int secondLeagueMatchId = CompetitionManage.getLeagueSecondMatchId(id);

                if (secondLeagueMatchId > 0 && CompetitionManage.isCanSignUpMatch(secondLeagueMatchId))
                {
                    id = secondLeagueMatchId;
                
                }
            }

            go.GetComponent<MatchMapIcon>().initData(id,this);
            go.transform.SetParent(tra.parent, false);
            // With false passed to SetParent, the icon takes the placeholder's local position
            // under the same parent.
            go.transform.localPosition = tra.localPosition;

            goList.Add(go);



        }

        return goList;

    }

    public void onClickChangeMap(int level)
    {

        // Re-selecting the current map does nothing. Otherwise the old root is hidden before the
        // new one is shown.
        if (currentMapLevel == level)
        {
            return;
        }

        mapLevelRoot.gameObject.SetActive(false);

        currentMapLevel = level;

        showMap(currentMapLevel);
      
        

    }

    /// <summary>
    /// Only the current map's icons are refreshed. The others refresh when showMap revisits them.
    /// </summary>
    public void updateCurrentMap()
    {

        foreach (GameObject go in iconsDic[currentMapLevel])
        {


            go.GetComponent<MatchMapIcon>().updateData();


        }


    }


    public void onClickMapButton()
    {
        if (isButtonOpen)
        {
            isButtonOpen = false;
            multipleMapButtonAnimator.Play(buttonCloseAnimatorName);
        }
        else
        {
            isButtonOpen = true;
            multipleMapButtonAnimator.Play(buttonOpenAnimatorName);
        }

        // Red points move between the selector and its map buttons depending on the new open
        // state.
        checkMapLevelButtonNew();
    }


    public void DestroyUI()
    {
        uiController.uitop.updateNearstMatch();

        base.DestroyUI();
    }

    //得到赛事需要多少张地图
    int  getMapCount()
    {

        // Starts at 1, so at least one map is always reported. Open matches on maps 1 and 3 give
        // 3, even if map 2 has none.
        int mapCout = 1;

        foreach (KeyValuePair<int, JSONNode> pair in CompetitionManage.matchConfig)
        {

            if (CompetitionManage.isCanSignUpMatch(pair.Key))
            {

                int mapLevel = pair.Value["match_map"].AsInt;

                if (mapLevel > mapCout)
                {

                    mapCout = mapLevel;
                
                }
            }
        
        
        }

        return mapCout;
    }

    //得到当前应该显示的地图
    int getCurrentMapLevel()
    {

        int mapLevel = 1;

        // With an empty matchList, map 1 opens.
        if(CompetitionManage.matchList.Count>0)
        {
            matchInformation matchInfo = CompetitionManage.matchList[CompetitionManage.matchList.Count - 1];

   
            JSONNode data =  CompetitionManage.getMatchConfig(matchInfo.id);

            return data["match_map"].AsInt;

        }

        return mapLevel;
    
    }


    void checkMapLevelButtonNew()
    {

        List<int> mapIds = new List<int>();

        foreach (redPoint redPoint in RedPointManage.redPointList)
        {
            if (redPoint.type == redPointType.UnlockCupMatch || redPoint.type == redPointType.UnlockLeaguMatch)
            {

                // Each cup or league unlock red point adds the map of its match. The same map can
                // appear more than once.
                mapIds.Add(CompetitionManage.getMatchConfig(redPoint.newId)["match_map"].AsInt);

            
            }
        }



        if (mapIds.Count > 0)
        {

            // While the selector is open, its own point is hidden and each listed map button gets
            // one.
            if (isButtonOpen)
            {

                RedPointManage.setVisileRedPoint(multipleMapButton.gameObject.transform, false);

                foreach (int mapLevel in mapIds)
                {

                    RedPointManage.showRedPoint(true, mapButtonList[mapLevel - 1].gameObject.transform, new Vector3(0, 40, 0));
                
                }
            }
            else {

                // While the selector is closed, a single unlock on the map already shown needs no
                // hint. One unlock elsewhere, or two or more entries even on the current map, put
                // a point on the selector.
                if (mapIds.Count == 1)
                {
                    if (mapIds[0] != currentMapLevel)
                    {
                        RedPointManage.showRedPoint(true, multipleMapButton.gameObject.transform, new Vector3(53, 185, 0));
                    }

                }
                else {

                    RedPointManage.showRedPoint(true, multipleMapButton.gameObject.transform, new Vector3(53, 185, 0));
                }
            
            }

        }
        else
        {

            // With no unlock points left, the points on the selector and on every map button are
            // hidden.
            RedPointManage.setVisileRedPoint(multipleMapButton.gameObject.transform, false);

            foreach (Button mapButton in mapButtonList)
            {

                RedPointManage.setVisileRedPoint(mapButton.transform, false);
            
            }
        }
    
     

    }

}
