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
    }
}
