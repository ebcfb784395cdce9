using UnityEngine;

namespace Host
{
    // The day loop's prefabs: the values their scripts need that a blank placeholder lacks.
    // (UI_Menu's hidden news icons and UI_RoleCard are set in PrefabsRoster.cs.)
    public partial class GameHost
    {
        // The club of house level 1: the players' training desks stand side by side on the ground floor and the
        // staff's office desks on the floor above, so that each role at work stands where a click can tell it apart.
        static void Prefab_root1(GameObject prefab)
        {
            House house = prefab.GetComponent<House>();
            for (int i = 0; i < house.trainPosList.Length; i++)
            {
                house.trainPosList[i].transform.position = new Vector3(4f + i, -9f, 0f);
            }
            for (int i = 0; i < house.officePosList.Length; i++)
            {
                house.officePosList[i].transform.position = new Vector3(4f + i, -5f, 0f);
            }
            // The bus stop stands apart from the desks: on a match day the roles walk there (arriving calls checkBusGo).
            house.busTransform.localPosition = new Vector3(2.72f, -8.857f, 3.68f);
        }

        // UI_Expenditure: the close button is joined to checkOverspendpProtect, which closes the screen (or shows the emergency
        // fund first) and goes on with the morning.
        static void Prefab_UI_Expenditure(GameObject prefab)
        {
            UI_Expenditure expenditure = prefab.GetComponent<UI_Expenditure>();
            expenditure.closeButton.onClick.AddListener(expenditure.checkOverspendpProtect);
        }

        // UI_Event: the dialogue's two answer buttons show only when asked for (showTwoButton); a habit row's replace button
        // only for a habit that replaces another (list_player_new_habit.initWithData).
        static void Prefab_UI_Event(GameObject prefab)
        {
            UI_Event ui = prefab.GetComponent<UI_Event>();
            EventDialogueGuide dialogue = WiredTemplate<EventDialogueGuide>(ui.EventDialogueGuide);
            dialogue.button1.gameObject.SetActive(false);
            dialogue.button2.gameObject.SetActive(false);
            WiredTemplate<list_player_new_habit>(ui.EventHabit).replaceButton.SetActive(false);
        }

        // UI_GuideDialogue: the guide's two answer buttons show only when the guide asks (showTwoButton).
        static void Prefab_UI_GuideDialogue(GameObject prefab)
        {
            EventDialogueGuide dialogue = WiredTemplate<EventDialogueGuide>(prefab.GetComponent<UI_GuideDialogue>().GuideDialogue);
            dialogue.button1.gameObject.SetActive(false);
            dialogue.button2.gameObject.SetActive(false);
        }

        // UI_Habits: a habit row's replace button shows only for a habit that replaces another.
        static void Prefab_UI_Habits(GameObject prefab)
        {
            WiredTemplate<list_player_new_habit>(prefab.GetComponent<UI_Habits>().listWidght).replaceButton.SetActive(false);
        }

        // UI_Report: the hero news shows after the phone has loaded (initWithData).
        static void Prefab_UI_Report(GameObject prefab)
        {
            prefab.GetComponent<UI_Report>().heroContent.SetActive(false);
        }

        // UI_EveningPlan: the plan shows after the evening's animation (showNightWorkList); its webcast card is the evening's list_webcast_old.
        static void Prefab_UI_EveningPlan(GameObject prefab)
        {
            UI_EveningPlan plan = prefab.GetComponent<UI_EveningPlan>();
            plan.mainEveningPlan.SetActive(false);
            WiredTemplate<list_webcast_old>(plan.list_webcast_prefab);
        }

        // UI_NightSettlement: a player's money shows only for a night of webcast (list_night2.endNightWork).
        static void Prefab_UI_NightSettlement(GameObject prefab)
        {
            WiredTemplate<list_night2>(prefab.GetComponent<UI_NightSettlement>().player_prefab).moneyObj.SetActive(false);
        }
    }
}
