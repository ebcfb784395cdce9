/*
 * Builds and runs the evening planning panel. After a delayed intro, it lists one row per
 * player-type role in a scroll view. Each row can open a shared activity picker or webcast picker.
 * On start, each free role's chosen evening item is sent to NightWorkManage and the panel closes.
 * The rows call showSelectItem and showSelectWebcast, which store the calling row in
 * currentSelectPlayer. Picker entries are instantiated on first use and then kept for later
 * openings.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UI_EveningPlan : UI_Base
{
    public Button startButton;
    public Button closeSelectButton;

    public GameObject scrollView;
    public GameObject player_prefab;
    public GameObject mainEveningPlan;

    public GameObject animatorGameObject;
    public GameObject itemSelectObject;
    public GameObject webcastSelectObject;
    public GameObject webcastSelectBG;
    public Text      itemSelectTitle;
    public Image     itemSelectBG;

    public GameObject list_activity_prefab;
    public GameObject list_webcast_prefab;

    public list_night1_1        currentSelectPlayer;
    public List<list_night1_1>  playerNightList = new List<list_night1_1>();

    private List<list_activities> activitiesList = new List<list_activities>();
    private List<list_webcast_old>  webcastList = new List<list_webcast_old>();

    public override void Start()
    {
        base.Start();


        showGrayFloor(0);
        StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(()=>{
            showNightWorkList();
        }, 1.5f));


        // 3 seconds later, we shall hide the animator
        StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(()=>{
            animatorGameObject.SetActive(false);
        }, 3.0f));


        // This runs right away in Start, well before the rows are built by the 1.5 s delayed call
        // above.
        NightWorkManage.resetSelectPeople();
    }
    
    private void showNightWorkList()
    {
        mainEveningPlan.SetActive(true);
        mainEveningPlan.GetComponent<Animator>().Play("UI_eveningPanel");

        var playerBGSizeDelta = scrollView.GetComponent<RectTransform>().sizeDelta;
        int i=0;
        float prefabHeight = player_prefab.GetComponent<RectTransform>().rect.height;
        float prefabDis = 10;
        // The content height is never less than the scroll view's current height. For example,
        // with 100-high rows, a 10 spacing and 5 players it needs 550, so a 400-high view grows to
        // 550.
        float playerBGSizeHeight = Mathf.Max(playerBGSizeDelta.y, (prefabHeight + prefabDis) * (clubController.playerList.Count));
        scrollView.GetComponent<RectTransform>().sizeDelta = new Vector2(playerBGSizeDelta.x, playerBGSizeHeight);
        scrollView.transform.localPosition = new Vector3(0, -playerBGSizeHeight/2f, 0);

        //all club roles
        foreach(RoleAnimation role in clubController.roleList)
        { 
            if(role.roleInfo.attribute.type != RoleType.player) continue;
            GameObject player = GameObject.Instantiate(player_prefab);

            //set the prefab's direction
            player.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 1f);
            player.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 1f);

            //every prefab's animation will be a little different
            player.GetComponent<list_night1_1>().initWithData(role, this, 0.3f + i*0.1f);
            // Rows step down by height plus spacing. With a height of 100, row 0 sits at -50 and
            // row 1 at -160.
            player.transform.localPosition = new Vector3(0, -prefabHeight/2f - i*(prefabHeight+prefabDis), 0);
            player.transform.SetParent(scrollView.transform, false);

            playerNightList.Add(player.GetComponent<list_night1_1>());
            i++;
        }

    }

    //click start evening work
    public void clickStart()
    {
        foreach(var list in playerNightList)
        {
            // Roles already doing some work are skipped and keep that work.
            if(list.role.currentWork != workType.Free) continue;

            // Fitness and leisure use the work type of the activity config the row chose. Null
            // starts Free. Any other selection starts nothing.
            if(list.currentSelect == nightWorkItem.fitness || list.currentSelect == nightWorkItem.leisure)
            {
                NightWorkManage.startNightWork(list.role, list.activity_config.workType, list.currentSelect);
            }
            else if(list.currentSelect == nightWorkItem.Null)
            {
                NightWorkManage.startNightWork(list.role, workType.Free, list.currentSelect);
            }
            else if(list.currentSelect == nightWorkItem.webCast)
            {
                NightWorkManage.startNightWork(list.role, workType.Webcast, list.currentSelect);
            }
        }

        // The panel is destroyed before the night top UI is shown and the camera is moved.
        DestroyUI();
        uiController.showNode(UI_NODE.UI_TopNight);

        touchController.cameraMoveLateral();

    }

    public void showSelectWebcast(list_night1_1 player)
    {
        currentSelectPlayer = player;
        webcastSelectObject.SetActive(true);


        //list webcast
        var webcasts = NightWorkManage.getUnlockWebcastList();

        // The entries are built only on the first opening. Later openings reuse them without
        // calling initWithData again.
        if(webcastList.Count == 0)
        {
            int i=0;
            // This centres the entries 260 apart. For 3 webcasts, startX is -260, giving x
            // positions of -260, 0 and 260.
            int startX = -130*(webcasts.Count-1);
            
            foreach(var webcast in webcasts)
            {
                GameObject obj = GameObject.Instantiate(list_webcast_prefab);
                obj.transform.SetParent(webcastSelectObject.transform, false);
                obj.transform.localPosition = new Vector3(startX + i*260, -20f, 0);

                var list_webcastComponent = obj.GetComponent<list_webcast_old>();
                list_webcastComponent.initWithData(webcast, this);
                webcastList.Add(list_webcastComponent);
                i++;
            }

            // The width is 545 for two entries plus 260 for each extra one, so 3 entries give 805.
            webcastSelectBG.GetComponent<RectTransform>().sizeDelta = new Vector2(545 + (webcasts.Count - 2) * 260, 415);
        }
    }

    //click work' select
    public void showSelectItem(list_night1_1 player, int activityType)
    {
        currentSelectPlayer = player;
        itemSelectObject.SetActive(true);

        // 1 means fitness and 2 means leisure. Any other value keeps the previous title and
        // sprite.
        if(activityType == 1)
        {
            itemSelectTitle.text = "FITNESS ACTIVITIES";
            itemSelectBG.sprite = Resources.Load<Sprite>("UI/Pic1_night2");
        }
        else if(activityType == 2)
        {
            itemSelectTitle.text = "LEISURE ACTIVITIES";
            itemSelectBG.sprite = Resources.Load<Sprite>("UI/Pic1_night1");
        }
        List<night_work_config> activities = NightWorkManage.getNightWorkListByType(activityType);


        if(activitiesList.Count == 0)
        {
            // This indexes the first three configs, so the list for the type must hold at least
            // three.
            for(int i=0; i<3; i++)
            {
                GameObject obj = GameObject.Instantiate(list_activity_prefab);
                obj.transform.SetParent(itemSelectObject.transform, false);
                // The three entries sit at x positions -250, 0 and 250.
                obj.transform.localPosition = new Vector3(-250+ i*250, -116f, 0);
                
                obj.GetComponent<list_activities>().initWithData(activities[i], this);
                activitiesList.Add(obj.GetComponent<list_activities>());
            } 
        }
        else
        {
            // Reopening reuses the same three entries and refills them with the configs for the
            // requested type.
            for(int i=0; i<3; i++)
            {
                activitiesList[i].initWithData(activities[i], this);
            }   
        }

    }

    public void unShowSelectItem()
    {
        // This only hides the picker. Its entries stay in activitiesList for reuse.
        itemSelectObject.SetActive(false);
    }

    public void unShowSelectWebcast()
    {
        // This only hides the picker. The webcast entries stay in webcastList.
        webcastSelectObject.SetActive(false);
    }


}
