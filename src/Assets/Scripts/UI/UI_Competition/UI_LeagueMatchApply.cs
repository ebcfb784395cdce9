/*
 * Shows the requirements for applying to a league level and lets the player apply once all of them
 * are met. initWithData collects the League_match_require rows for the given id and fills one row
 * per requirement by cloning the requireContent template. Each row compares the required count
 * with UnlockManage's finished count to mark it as passed or not. clickApply raises the club's
 * league level, up to CompetitionManage.maxLeagueLevel, records the unlock, swaps the management
 * panel's sign-up buttons and closes the window. isFinishAllCondition repeats the same check
 * without any UI.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

public class UI_LeagueMatchApply : UI_Base {
    public Text leagueMatchNameText;

    public GameObject bigCancelButton;

    public Sprite passNumberImage;

    public GameObject requireContent;

    public Button applyButton;

    private int leagueMatchId;

    public UI_CompetitionManagement ui_CompetitionManagement;

    /// <summary>
    /// Starts true and is cleared by any unmet requirement in initWithData. Nothing sets it back to
    /// true, and clickApply depends on it.
    /// </summary>
    bool isAllPass = true;

    // Use this for initialization
    public override void Start ()
    {

        base.Start();

        showGrayFloor(0);
    }

    public void initWithData(int league_id)
    {
        //需要的成就列表
        leagueMatchId = league_id;

       
        leagueMatchNameText.text = CompetitionManage.getMatchName(leagueMatchId);


        //成就顺序列表
        List<JSONNode> abData = new List<JSONNode>();

        
        

        //查到有几个成就条件
        for (int i = 0; i < ConfigManage.Data["League_match_require"].Count; i++)
        {
            JSONNode temp = ConfigManage.Data["League_match_require"][i];



            // Only rows whose League_match_id equals the requested id are kept, in config order.
            int apply_id =  temp["League_match_id"].AsInt ;
            if (apply_id != league_id)
            {

                continue;
            }

            abData.Add(temp);
        }




        int offset = 0;
        foreach (JSONNode json in abData)
        {
           

            GameObject go = null;

            // The first requirement reuses the scene template. Later ones are clones under the
            // same parent, each 70 units below the previous one, so the third sits at -140 from
            // the template.
            if (offset == 0)
            {

                go = requireContent;
            }
            else {
                go = Instantiate(requireContent);
                go.transform.SetParent(requireContent.transform.parent, false);
                go.transform.localPosition = requireContent.transform.localPosition + new Vector3(0, -70 * offset, 0);
            }


            // The first part is passed to getUnlockFinishCount as an id and the second part is the
            // needed count. A value without a '-' makes require[1] throw.
            string[] require = (json["require"].ToString()).Split('-');

            go.transform.Find("title").GetComponent<Text>().text = CommonManage.getLanguageByID((string)json["L_League_match_require"]);

         

            int needNumber = int.Parse(require[1]);
            int now = UnlockManage.getUnlockFinishCount(int.Parse(require[0]));

            
            go.transform.Find("count").GetComponent<Text>().text = now + "/" + needNumber;
            // Row numbers shown to the player start at 1.
            go.transform.Find("panel_number/Text").GetComponent<Text>().text = (offset + 1).ToString();

            // A passed row shows the pass mark, a green title and the pass number sprite, and
            // hides the count.
            if (now >= needNumber)
            {
                go.transform.Find("pass").gameObject.SetActive(true);
                go.transform.Find("title").GetComponent<Text>().color = new Color32(1, 189, 58, 255);
                go.transform.Find("count").gameObject.SetActive(false);
                go.transform.Find("notFinish").gameObject.SetActive(false);
                go.transform.Find("panel_number").GetComponent<Image>().sprite = passNumberImage;

            }
            else {
                isAllPass = false;
                go.transform.Find("pass").gameObject.SetActive(false);
                go.transform.Find("title").GetComponent<Text>().color = new Color32(42, 54, 74, 255);
                go.transform.Find("count").gameObject.SetActive(true);
                go.transform.Find("notFinish").gameObject.SetActive(true);
            }



            offset++;
        }


        // The apply button is shown only when every row passed. Otherwise the large cancel button
        // takes its place.
        if (isAllPass)
        {
            bigCancelButton.SetActive(false);

            applyButton.gameObject.SetActive(true);

        }
        else {
            bigCancelButton.SetActive(true);

            applyButton.gameObject.SetActive(false);

        }



    }

    public void clickApply()
    {

        if (!isAllPass)
        {
            return;
        }


        // At the top league level the level is not raised, but the buttons still swap and the
        // window still closes.
        if (ClubController.singleton.leagueMatchLevel < CompetitionManage.maxLeagueLevel)
        {

            ClubController.singleton.leagueMatchLevel++;

            // Records the new level as progress on the unLockMatch condition before the event and
            // notice tips are shown.
            UnlockManage.addUnlockValue((int)UnlockCondition.unLockMatch, ClubController.singleton.leagueMatchLevel);


            TipsManage.showEvent(42, leagueMatchId, null, 0);
            TipsManage.showNotice(11, "", "");

        }

        // The null check lets the window close cleanly when no management panel was attached.
        if (ui_CompetitionManagement != null)
        {
            ui_CompetitionManagement.leagueSignUpButton.gameObject.SetActive(true);
            ui_CompetitionManagement.leagueSignUpCDButton.gameObject.SetActive(false);
          
        }



        DestroyUI();
    }

    public void DestroyUI()
    {
        // After the base teardown, the menu's league icon is refreshed and the guide event is
        // fired.
        base.DestroyUI();

        uiController.uimenu.iconLeagueMatch.updateNewLeagueMatch();

       
        GuideManage.triggerEvent(GuideEvent.TipsLeagueMatchRequire);

    }

    /// <summary>
    /// Runs the same requirement check as initWithData without touching any UI. When no rows match
    /// the id, it returns true.
    /// </summary>
    public static bool isFinishAllCondition(int league_id)
    {
        bool isAllPass = true;

        //需要的成就列表
        List<JSONNode> abData = new List<JSONNode>();
   

        //查到有几个成就条件
        for (int i = 0; i < ConfigManage.Data["League_match_require"].Count; i++)
        {
            JSONNode temp = ConfigManage.Data["League_match_require"][i];



            int apply_id = temp["League_match_id"].AsInt;
            if (apply_id != league_id)
            {

                continue;
            }

            abData.Add(temp);
        }

       

        foreach (JSONNode json in abData)
        {


            string[] require = (json["require"].ToString()).Split('-');
            int needNumber = int.Parse(require[1]);


            int now = UnlockManage.getUnlockFinishCount(int.Parse(require[0]));



            if (now >= needNumber)
            {
                continue;

            }
            else
            {

                isAllPass = false;
            }
        }

        return isAllPass;

    }

}
