using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    // The base and economy prefabs' inspector values (rooms, shops, warehouse, aims, fans).
    public partial class GameHost
    {
        // UI_BaseConstruction: each house level lists its rooms as "<room_id>-<name>" under Level_N/RoomList (the rooms of
        // RoomManage.house_room_2Res); the level marks are named "Level_<level>" (onSelectLevel reads the number), one per level 1..6.
        static void Prefab_UI_BaseConstruction(GameObject prefab)
        {
            int[][] rooms = { new int[] { 1, 8, 10 }, new int[] { 1, 10, 2, 9, 8, 13 }, new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 } };
            for (int level = 1; level <= 3; level++)
            {
                Transform list = prefab.transform.Find("UI_BaseConstruction1/Level_" + level + "/RoomList");
                list.parent.gameObject.SetActive(false);
                foreach (int room in rooms[level - 1])
                {
                    GameObject roomGO = new GameObject(room + "-room");
                    roomGO.isPlaceholder = true;
                    roomGO.transform.SetParent(list, false);
                }
            }
            prefab.transform.Find("UI_BaseConstruction2").gameObject.SetActive(false);
            UI_BaseConstruction ui = prefab.GetComponent<UI_BaseConstruction>();
            Image[] marks = new Image[6];
            for (int i = 0; i < ui.detailLevelList.Length; i++)
            {
                if (i < marks.Length)
                {
                    marks[i] = ui.detailLevelList[i];
                    marks[i].name = "Level_" + (i + 1);
                }
                else
                {
                    Object.DestroyImmediate(ui.detailLevelList[i].gameObject);
                }
            }
            ui.detailLevelList = marks;
        }

        // UI_ShopEquipment: each row of the list shows up to three attribute bonuses (initWithData fills 3 icons and texts).
        static void Prefab_UI_ShopEquipment(GameObject prefab)
        {
            list_equipment_sell sell = prefab.GetComponent<UI_ShopEquipment>().equipment_sell_prefab.GetComponent<list_equipment_sell>();
            sell.attributeIconList = new attribute_icon[3];
            sell.attributeTextList = new Text[3];
            for (int i = 0; i < 3; i++)
            {
                sell.attributeIconList[i] = sell.transform.Find("attributeIconList" + i).GetComponent<attribute_icon>();
                sell.attributeTextList[i] = sell.transform.Find("attributeTextList" + i).GetComponent<Text>();
            }
        }

        // UI_FansGift: the finish button shows after the last gift (showFinishAnimation).
        static void Prefab_UI_FansGift(GameObject prefab)
        {
            prefab.GetComponent<UI_FansGift>().finishButton.SetActive(false);
        }

        // list_aims1: the aims widget carries list_aims (UI_AIMS asks for it), with its reward icons (Image_res).
        static void Prefab_list_aims1(GameObject prefab)
        {
            WirePrefabParts(prefab.GetComponent<list_aims>(), 0);
        }

        // UI_YuShou: three draft picks, each card with its "man_ui" spine figure (a SkeletonGraphic driven by RoleUIAnimation).
        static void Prefab_UI_YuShou(GameObject prefab)
        {
            UI_YuShou ui = prefab.GetComponent<UI_YuShou>();
            list_player[] picks = new list_player[3];
            for (int i = 0; i < ui.playerList.Length; i++)
            {
                if (i < picks.Length)
                {
                    picks[i] = ui.playerList[i];
                    picks[i].transform.Find("man_ui").gameObject.AddComponent<Spine.Unity.SkeletonGraphic>().gameObject.AddComponent<RoleUIAnimation>();
                }
                else
                {
                    Object.DestroyImmediate(ui.playerList[i].gameObject);
                }
            }
            ui.playerList = picks;
        }
    }
}
