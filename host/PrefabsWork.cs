using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    // Inspector values of the prefabs on the staff day-work path (UI_Day and its per-staff work button widget).
    public partial class GameHost
    {
        // A widget field holds a prefab asset (instantiated per row), not a part of the screen's own tree: the asset carries
        // the script of its name with its parts.
        static GameObject WidgetAsset(GameObject placeholder, string prefabName)
        {
            Object.Destroy(placeholder);
            return Resources.Load<GameObject>(prefabName);
        }

        static void Prefab_UI_Day(GameObject prefab)
        {
            UI_Day day = prefab.GetComponent<UI_Day>();
            // Each office desk's button marker sits in its own group, so each staff's widget (put beside it) has its own path.
            for (int i = 0; i < day.buttonTransformList.Length; i++)
            {
                GameObject desk = new GameObject("desk" + i);
                desk.transform.SetParent(prefab.transform, false);
                day.buttonTransformList[i].SetParent(desk.transform, false);
            }
            day.staffWorkButtonWidget = WidgetAsset(day.staffWorkButtonWidget, "staffWorkButtonWidget");
        }

        static void Prefab_staffWorkButtonWidget(GameObject prefab)
        {
            dayWorkButton widget = prefab.GetComponent<dayWorkButton>();
            // Three job buttons, each tinted through its own Image (Button.image), in a group that showButton opens.
            Transform group = prefab.transform.Find("twoThingsGameObject");
            group.gameObject.SetActive(false);
            // The work clock shows only while the staff works (showWorkProgress).
            prefab.transform.Find("loadingGameObject").gameObject.SetActive(false);
            widget.twoThingsButtons = new Button[3];
            widget.twoThingsTexts = new Text[3];
            for (int i = 0; i < 3; i++)
            {
                widget.twoThingsButtons[i] = group.Find("button" + i).GetComponent<Button>();
                widget.twoThingsButtons[i].image = widget.twoThingsButtons[i].GetComponent<Image>();
                widget.twoThingsTexts[i] = widget.twoThingsButtons[i].transform.Find("Text").GetComponent<Text>();
            }
        }

        static void Prefab_UI_BusinessActivities(GameObject prefab)
        {
            // Only the activity page shows at first; the lists and the result page are opened by their buttons and showComplete.
            prefab.transform.Find("UI_BusinessActivities2").gameObject.SetActive(false);
            prefab.transform.Find("UI_BusinessActivities3").gameObject.SetActive(false);
            prefab.transform.Find("UI_BusinessActivities4").gameObject.SetActive(false);
            // The next level's tip has a frame, hidden for an activity with no next level (showSelectActivity).
            UI_BusinessActivities business = prefab.GetComponent<UI_BusinessActivities>();
            business.unlockTipsText.transform.SetParent(prefab.transform.Find("unlockTips"), false);
        }

        static void Prefab_UI_SpecialTraining(GameObject prefab)
        {
            UI_SpecialTraining training = prefab.GetComponent<UI_SpecialTraining>();
            training.list_specialTraining_widget = WidgetAsset(training.list_specialTraining_widget, "list_specialTraining");
            training.settlePlayerWidget = WidgetAsset(training.settlePlayerWidget, "list_player_train_settle");
            // Only the training page shows at first; the lists and the result page are opened by their buttons and showComplete.
            prefab.transform.Find("UI_specialTraining2").gameObject.SetActive(false);
            prefab.transform.Find("UI_specialTraining3").gameObject.SetActive(false);
            prefab.transform.Find("UI_specialTraining4").gameObject.SetActive(false);
        }

        static void Prefab_list_player_2(GameObject prefab)
        {
            // One bar per battle attribute (getRealBattleAttributeList gives four).
            list_player_2 row = prefab.GetComponent<list_player_2>();
            row.battleAttributeList = KeepFirst(row.battleAttributeList, 4);
            row.battleAttributeImageList = KeepFirst(row.battleAttributeImageList, 4);
            row.role = NoRole(row.role);
        }

        static void Prefab_list_player_train_settle(GameObject prefab)
        {
            list_player_train_settle row = prefab.GetComponent<list_player_train_settle>();
            row.role = NoRole(row.role);
        }

        // A row's `role` is the club member initWithData shows, not a part of the prefab.
        static RoleAnimation NoRole(RoleAnimation part)
        {
            Object.Destroy(part.gameObject);
            return null;
        }

        static void Prefab_UI_TacticalResearch(GameObject prefab)
        {
            UI_TacticalResearch research = prefab.GetComponent<UI_TacticalResearch>();
            research.list_prefab = WidgetAsset(research.list_prefab, "list_TacticalResearch");
            research.workResultPrefab = WidgetAsset(research.workResultPrefab, "work_result");
            // The result page shows only after the research (showComplete); its talk verdict has a frame, hidden once a tactic is complete.
            research.UI_Seq3.gameObject.SetActive(false);
            research.talkResultText.transform.SetParent(prefab.transform.Find("talkResult"), false);
        }

        static void Prefab_UI_Sponsor(GameObject prefab)
        {
            UI_Sponsor sponsor = prefab.GetComponent<UI_Sponsor>();
            sponsor.sponsor_prefab = WidgetAsset(sponsor.sponsor_prefab, "list_sponsor");
            sponsor.workResultPrefab = WidgetAsset(sponsor.workResultPrefab, "work_result");
            // The talk page and the result page are opened by a sponsor's button and showComplete.
            sponsor.UI_Seq2.gameObject.SetActive(false);
            sponsor.UI_Seq3.gameObject.SetActive(false);
            // The talk verdict has a frame, hidden once the sponsor signs.
            sponsor.talkResultText.transform.SetParent(prefab.transform.Find("talkResult"), false);
            Prefab_list_sponsor(sponsor.compelete_list_sponsor.gameObject);
        }

        // list_sponsor (a listed sponsor, and the one talked to on the result page): the complete mark shows only once the
        // deal reaches 100% (setPencent).
        static void Prefab_list_sponsor(GameObject prefab)
        {
            prefab.GetComponent<list_sponsor>().completeObject.SetActive(false);
        }

        static void Prefab_list_TacticalResearch(GameObject prefab)
        {
            // The percent bar sits in its own frame, which initWithData hides on the pick list (percentShow2 shows there instead);
            // the completed mark shows only at 100%.
            list_TacticalResearch row = prefab.GetComponent<list_TacticalResearch>();
            row.percentImage.transform.SetParent(prefab.transform.Find("percentShow1"), false);
            row.completedObj.SetActive(false);
        }
    }
}
