using System;
using UnityEngine;

namespace Host
{
    // The roster's prefabs (team information, players, staff, market, webcasts, heroes): the inspector values the code needs.
    public partial class GameHost
    {
        // An inspector array as the prefab holds it: its first `count` elements (the blank extras are removed).
        static T[] KeepFirst<T>(T[] array, int count) where T : UnityEngine.Object
        {
            for (int i = count; i < array.Length; i++)
            {
                UnityEngine.Object.DestroyImmediate(array[i] is Component ? ((Component)(object)array[i]).gameObject : array[i]);
            }
            Array.Resize(ref array, count);
            return array;
        }

        // A code-set reference (HeroInfo.setSimulator) is not part of the prefab: the blank part is removed.
        static void DropSimulator(HeroInfo info)
        {
            UnityEngine.Object.DestroyImmediate(info.simulator.gameObject);
            info.simulator = null;
        }

        // UI_Role: 3 equipment slots, 4 battle attributes, 3 bad + 3 good habit labels; the tip icons are named by
        // their tip number (read back by int.Parse); 2 info tabs.
        static void Prefab_UI_Role(GameObject prefab)
        {
            UI_Role role = prefab.GetComponent<UI_Role>();
            role.equipmentImageList = KeepFirst(role.equipmentImageList, 3);
            role.battleAttributeList = KeepFirst(role.battleAttributeList, 4);
            role.habitsList = KeepFirst(role.habitsList, 6);
            role.iconImageList = KeepFirst(role.iconImageList, 2);
            role.tipsImageList = KeepFirst(role.tipsImageList, 2);
            for (int i = 0; i < role.iconImageList.Length; i++)
            {
                role.iconImageList[i].name = (i + 1).ToString();
            }
            role.infoTabButtonList = KeepFirst(role.infoTabButtonList, 2);
            role.infoTabContentList = KeepFirst(role.infoTabContentList, 2);
            // The player list scrolls inside its own panel, which showSingleRole hides (a player clicked in the club).
            Nest(role.playerListScrollView.transform, "playerListPanel");
            // The replace button shows only when a player is picked to replace another (initData), the buy button only for
            // another club's player (setCanBeBuy), the card's background only for one player (showSingleRole).
            role.changePlayerButton.gameObject.SetActive(false);
            role.buyButton.gameObject.SetActive(false);
            role.singleBg.SetActive(false);
        }

        // UI_Staff: the staff list scrolls inside its own panel, which showSingleRole hides (a staff member clicked in the club);
        // the card's work button, which showSingleRole shows, is shaped as the day's (its three job buttons, not the blank ones);
        // the replace button shows only for a replacement (initData), the card's background only for one member (showSingleRole).
        static void Prefab_UI_Staff(GameObject prefab)
        {
            UI_Staff staff = prefab.GetComponent<UI_Staff>();
            Nest(staff.staffListScrollView.transform, "staffListPanel");
            staff.dayWorkButton.twoThingsButtons = KeepFirst(staff.dayWorkButton.twoThingsButtons, 0);
            staff.dayWorkButton.twoThingsTexts = KeepFirst(staff.dayWorkButton.twoThingsTexts, 0);
            Prefab_staffWorkButtonWidget(staff.dayWorkButton.gameObject);
            staff.dayWorkButton.gameObject.SetActive(false);
            staff.changeStaffButton.gameObject.SetActive(false);
            staff.singleBg.SetActive(false);
        }

        // UI_TeamInfo: its player card (initWithData copies it beside itself) is a player row, each tactic in its own slot.
        static void Prefab_UI_TeamInfo(GameObject prefab)
        {
            ShapePlayerRow(WiredTemplate<list_player>(prefab.GetComponent<UI_TeamInfo>().teamInfoPrefab));
        }

        // UI_TeamInformation: the finished game's mark shows once the club has won the championship.
        static void Prefab_UI_TeamInformation(GameObject prefab)
        {
            prefab.GetComponent<UI_TeamInformation>().passGameGO.SetActive(false);
        }

        // UI_WebCast: a webcast's lock tip shows only while it is locked (list_webcast.initWithData).
        static void Prefab_UI_WebCast(GameObject prefab)
        {
            WiredTemplate<list_webcast>(prefab.GetComponent<UI_WebCast>().webcastPrefab).lockTipsGO.SetActive(false);
        }

        // UI_Equipment: each row of the list is the list_equipment widget.
        static void Prefab_UI_Equipment(GameObject prefab)
        {
            prefab.GetComponent<UI_Equipment>().equipmentWidget = Resources.Load<GameObject>("Prefabs/UI/widget/list_equipment");
        }

        // list_equipment: an equipment shows up to 3 attributes.
        static void Prefab_list_equipment(GameObject prefab)
        {
            list_equipment row = prefab.GetComponent<list_equipment>();
            row.attributeIconList = KeepFirst(row.attributeIconList, 3);
            row.attributeTextList = KeepFirst(row.attributeTextList, 3);
        }

        // UI_RoleCard: 4 battle attributes, habits up to 2.
        static void Prefab_UI_RoleCard(GameObject prefab)
        {
            UI_RoleCard card = prefab.GetComponent<UI_RoleCard>();
            card.battleAttributeList = KeepFirst(card.battleAttributeList, 4);
            card.habitList = KeepFirst(card.habitList, 2);
        }

        // UI_Menu: the letter icon is hidden until a letter comes (receiveNewLetter shows it and makes it clickable);
        // so are the news, random-event and random-shop icons (receiveNewReport, receiveNewRandomEvent, receiveEvent), and
        // the menu buttons that clickMenu shows as each unlocks.
        static void Prefab_UI_Menu(GameObject prefab)
        {
            UI_Menu menu = prefab.GetComponent<UI_Menu>();
            menu.iconLetter.gameObject.SetActive(false);
            menu.iconReport.gameObject.SetActive(false);
            menu.iconRandomEvent.gameObject.SetActive(false);
            menu.iconRandomShop.gameObject.SetActive(false);
            foreach (GameObject button in new GameObject[] { menu.menu_button_shop, menu.menu_button_aims, menu.menu_button_room,
                menu.menu_button_competition, menu.menu_button_webcast, menu.menu_button_heropool })
            {
                button.SetActive(false);
            }
        }

        // A prefab asset the code instantiates, kept in a GameObject field: it carries its script with its parts wired
        // (its hero cards' simulators are dropped with the prefab's own, in PrefabMade).
        static T WiredTemplate<T>(GameObject template) where T : Component
        {
            T script = template.GetComponent<T>();
            WirePrefabParts(script, 1);
            return script;
        }

        // UI_Hero: the filter buttons are named Button_<filter> (getButton), the tab buttons Button_<tab> and the tabs <tab>
        // (showTab); the radar has 5 axes; the lineup simulator and this week's hero update report are tabs of the panel, reached by no field;
        // the report's new hero shows only in a week that has one (initData).
        static void Prefab_UI_Hero(GameObject prefab)
        {
            UI_Hero hero = prefab.GetComponent<UI_Hero>();
            string[] filters = { "ALL", "Strengthen", "Weaken", "TOP", "JUN", "MID", "ADC", "SUP" };
            hero.buttonList = KeepFirst(hero.buttonList, filters.Length);
            for (int i = 0; i < filters.Length; i++)
            {
                hero.buttonList[i].name = "Button_" + filters[i];
            }
            string[] tabs = { "Hero", "LineUp", "Simulator", "Report" };
            hero.tabButtonList = KeepFirst(hero.tabButtonList, tabs.Length);
            hero.tabList = KeepFirst(hero.tabList, tabs.Length);
            for (int i = 0; i < tabs.Length; i++)
            {
                hero.tabButtonList[i].name = "Button_" + tabs[i];
                hero.tabList[i].name = tabs[i];
                hero.tabList[i].SetActive(i == 0);
            }
            WiredTemplate<HeroInfo>(hero.heroInfoPrefab);
            WiredTemplate<HeroLineUp>(hero.lineUpPrefab);
            LineupSimulator simulator = hero.tabList[2].AddComponent<LineupSimulator>();
            WirePrefabParts(simulator, 0);
            simulator.heroRadar.attributeImageList = KeepFirst(simulator.heroRadar.attributeImageList, 5);
            simulator.heroRadar.attributeTextList = KeepFirst(simulator.heroRadar.attributeTextList, 5);
            simulator.heroRadar.radar.maxPoints = KeepFirst(simulator.heroRadar.radar.maxPoints, 5);
            simulator.playerInfo.attributeImages = KeepFirst(simulator.playerInfo.attributeImages, 4);
            simulator.selectHeroGo.SetActive(false);
            WiredTemplate<HeroPlayer>(simulator.heroPlayerPrefab);
            WiredTemplate<HeroInfo>(simulator.heroInfoVerticalPrefab);
            WiredTemplate<HeroLineUpEffectNode>(simulator.heroLineUpEffectPrefab);
            HeroUpdateReport report = hero.tabList[3].AddComponent<HeroUpdateReport>();
            WirePrefabParts(report, 0);
            report.newHeroGO.SetActive(false);
        }


        // UI_HeroPool: a hero's route has 16 nodes (big ones at 1, 6, 11, 16) joined by 15 lines; a small node offers 2 options.
        static void Prefab_UI_HeroPool(GameObject prefab)
        {
            UI_HeroPool pool = prefab.GetComponent<UI_HeroPool>();
            pool.nodeList = KeepFirst(pool.nodeList, 16);
            pool.lineList = KeepFirst(pool.lineList, 15);
            pool.toggleList = KeepFirst(pool.toggleList, 2);
            pool.toggleImageList = KeepFirst(pool.toggleImageList, 2);
            pool.toggleIconBGList = KeepFirst(pool.toggleIconBGList, 2);
            pool.toggleIconList = KeepFirst(pool.toggleIconList, 2);
            pool.toggleTextList = KeepFirst(pool.toggleTextList, 2);
            pool.bigOrSmallInfoList = KeepFirst(pool.bigOrSmallInfoList, 2);
        }
    }
}
