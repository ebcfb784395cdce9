using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    // Inspector values of the prefabs on the leader's day work (life guidance, team contact, talent upgrade) and the skills.
    public partial class GameHost
    {
        // UI_UpgradeTalent: a master row is a list_player_UpgradeTalent with its head; the result page opens after the upgrade.
        static void Prefab_UI_UpgradeTalent(GameObject prefab)
        {
            WiredTemplate<list_player_UpgradeTalent>(prefab.GetComponent<UI_UpgradeTalent>().masterListWidget);
            prefab.GetComponent<UI_UpgradeTalent>().UI_Seq4.gameObject.SetActive(false);
        }

        // UI_LifeGuidance: the result page opens after the guidance (showComplete).
        static void Prefab_UI_LifeGuidance(GameObject prefab)
        {
            prefab.GetComponent<UI_LifeGuidance>().UI_Seq4.gameObject.SetActive(false);
        }

        // UI_TeamContact: the player row (listed, and the chosen one in Panel_1) is a list_player_TeamContact with its head;
        // the empty market's text shows only when no player is listed.
        static void Prefab_UI_TeamContact(GameObject prefab)
        {
            UI_TeamContact contact = prefab.GetComponent<UI_TeamContact>();
            contact.noMarketPlayerText.gameObject.SetActive(false);
            WiredTemplate<list_player_TeamContact>(contact.list_player_widget);
            WirePrefabParts(prefab.transform.Find("UI_TeamContact2/Panel_1").GetComponent<list_player_TeamContact>(), 1);
        }

        // UI_ManagerSkill: three skill types, each with its title and its route; a route's icon markers are named by the skill
        // ids of its type (initIconList parses them); the route and the card point back at this screen, not at a copy of it.
        static void Prefab_UI_ManagerSkill(GameObject prefab)
        {
            UI_ManagerSkill ui = prefab.GetComponent<UI_ManagerSkill>();
            ui.skillTypeTitlList = KeepFirst(ui.skillTypeTitlList, 3);
            ui.skillRoutelList = KeepFirst(ui.skillRoutelList, 3);
            for (int type = 1; type <= 3; type++)
            {
                managerSkillRoute route = ui.skillRoutelList[type - 1];
                Object.DestroyImmediate(route.ui_managerSkill.gameObject);
                route.ui_managerSkill = ui;
                route.skillType = type;
                foreach (Transform marker in route.iconList)
                {
                    Object.DestroyImmediate(marker.gameObject);
                }
                route.iconList.Clear();
                for (int i = 0; i < ConfigManage.Data["manager_gift"].Count; i++)
                {
                    if (ConfigManage.Data["manager_gift"][i]["gift_type"].AsInt == type)
                    {
                        route.iconList.Add(route.transform.Find(ConfigManage.Data["manager_gift"][i]["gift_id"].ToString()));
                    }
                }
            }
            Object.DestroyImmediate(ui.card.ui_managerSkill.gameObject);
            ui.card.ui_managerSkill = ui;
        }

        // UI_StaffSkill: each staff head sits in its own frame (initUI hides the frames of missing staff); a player's tips show
        // only while pointed at (updateTipsInfo does nothing while they are hidden), the selection mark once a head is clicked.
        static void Prefab_UI_StaffSkill(GameObject prefab)
        {
            UI_StaffSkill page = prefab.GetComponent<UI_StaffSkill>();
            page.roleInfoTips.SetActive(false);
            page.staffSelectGO.SetActive(false);
            for (int i = 0; i < page.staffHeadList.Length; i++)
            {
                page.staffHeadList[i].transform.SetParent(prefab.transform.Find("head" + i), false);
            }
        }
    }
}
