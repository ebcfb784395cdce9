using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    // The competition prefabs' inspector values.
    public partial class GameHost
    {
        // UI_CompetitionMap: the schedule panel is its own child and points back at the map; each map level root/map/<n>
        // holds one position marker per match of that map, named by the match id (second leagues and simulation matches
        // are not markers: a league's icon turns into its second league itself).
        static void Prefab_UI_CompetitionMap(GameObject prefab)
        {
            UI_CompetitionMap map = prefab.GetComponent<UI_CompetitionMap>();
            Object.DestroyImmediate(map.ui_CompetitionManagement.ui_CompetitionMap.gameObject);
            map.ui_CompetitionManagement.ui_CompetitionMap = map;
            // the schedule's day rows and the sign-up panel's team rows carry their parts (team rows, team logos); a day row's
            // result marks and opponent show inside matchObject, which initWithData hides on a free day
            list_day_plan day = map.ui_CompetitionManagement.listDayPrefab.GetComponent<list_day_plan>();
            WirePrefabParts(day, 1);
            Nest("matchObject", day.winObject.transform, day.loseObject.transform, day.leagueTeam, day.cupTeam);
            WirePrefabParts(map.ui_CompetitionManagement.signUpDtailPanel.listMatchTeamPrefab.GetComponent<list_match_team>(), 1);
            // the icons' buttons tint their own Image (MatchMapIcon sets its sprite through Button.image)
            foreach (GameObject iconPrefab in new GameObject[] { map.beisaiIconPrefab, map.liansaiIconPrefab })
            {
                MatchMapIcon icon = iconPrefab.GetComponent<MatchMapIcon>();
                Placeholder.Wire(icon);
                Button button = icon.canClickButton;
                button.image = button.GetComponent<Image>();
            }
            foreach (KeyValuePair<int, JSONNode> match in CompetitionManage.matchConfig)
            {
                if (match.Key < 1000 && !CompetitionManage.isLeagueSecondMatch(match.Key))
                {
                    new GameObject(match.Key.ToString()).transform.SetParent(prefab.transform.Find("root/map/" + match.Value["match_map"].AsInt), false);
                }
            }
        }

        // panel_league_rank: its table rows carry their team logo part.
        static void Prefab_panel_league_rank(GameObject prefab)
        {
            WirePrefabParts(prefab.GetComponent<panel_league_rank>().listLeagueRankPrefab.GetComponent<list_league_rank>(), 1);
        }

        // UI_LeagueMatchApply: the schedule that opens it sets ui_CompetitionManagement; the prefab holds none (the menu icon opens it too).
        static void Prefab_UI_LeagueMatchApply(GameObject prefab)
        {
            Refer(prefab.GetComponent<UI_LeagueMatchApply>(), "ui_CompetitionManagement", null);
        }

        // UI_Game: its simulation panels and its match-day pages (the staff-skill page among them).
        static void Prefab_UI_Game(GameObject prefab)
        {
            SimulationParts(prefab.GetComponent<UI_Game>());
            MatchDayParts(prefab.GetComponent<UI_Game>());
        }

        // The three title simulations and the league table are hidden panels of UI_Game (startSimulationGame shows one), and
        // point back at it and at each other; the world-championship panel has 16 team cards (4 groups of 4) and 16 group
        // cells (the 4 teams, then their 3 rounds' opponents); the LPL play-offs have 8 cards. Cards point at their panel.
        static void SimulationParts(UI_Game game)
        {
            UI_MatchSimulation world = game.ui_MatchSimulation;
            UI_MatchLeagueResult table = game.ui_MatchLeagueResult;
            foreach (Component panel in new Component[] { world, game.ui_MatchSimulationSingle, game.ui_MatchSimulationLPL, table })
            {
                panel.gameObject.SetActive(false);
            }
            // The cup's restart button and tips show after a cup round (showCupTips); the single match's team choice when it starts.
            foreach (GameObject part in new GameObject[] { world.cupMatchRestartButton.gameObject, world.cupMatchTipsNode, world.cupMatchTipsText.gameObject,
                game.ui_MatchSimulationSingle.selectTeamGO })
            {
                part.SetActive(false);
            }
            WirePrefabParts(table.listLeagueRankPrefab.GetComponent<list_league_rank>(), 1);
            foreach (UI_TeamInfo info in new UI_TeamInfo[] { world.teamInfo, game.ui_MatchSimulationSingle.teamInfo, game.ui_MatchSimulationLPL.teamInfo })
            {
                Prefab_UI_TeamInfo(info.gameObject);
            }
            Refer(world, "ui_Game", game);
            Refer(world, "ui_MatchLeagueResult", table);
            Refer(table, "ui_Game", game);
            Refer(table, "ui_MatchSimulation", world);
            Refer(game.ui_MatchSimulationSingle, "ui_Game", game);
            Refer(game.ui_MatchSimulationLPL, "ui_Game", game);
            Refer(game.ui_MatchSimulationLPL, "ui_MatchLeagueResult", table);
            world.teamSelectList = Cards(world.teamSelectList, 16, world);
            world.teamGroupList = Cards(world.teamGroupList, 16, world);
            game.ui_MatchSimulationSingle.teamSelectList = Cards(game.ui_MatchSimulationSingle.teamSelectList, 16, game.ui_MatchSimulationSingle);
            game.ui_MatchSimulationLPL.teamSelectList = Cards(game.ui_MatchSimulationLPL.teamSelectList, 8, game.ui_MatchSimulationLPL);
            game.ui_MatchSimulationLPL.teamGroupList = Cards(game.ui_MatchSimulationLPL.teamGroupList, 16, game.ui_MatchSimulationLPL);
        }

        // Sets a script-typed field to an object of the prefab, dropping the stand-alone part the wiring made for it.
        static void Refer(Component owner, string field, Component target)
        {
            System.Reflection.FieldInfo info = owner.GetType().GetField(field);
            Component part = info.GetValue(owner) as Component;
            if (part != null && part != target && part.transform.IsChildOf(owner.transform))
            {
                Object.DestroyImmediate(part.gameObject);
            }
            info.SetValue(owner, target);
        }

        // count cards under the first one's parent, each referring to its panel only.
        static T[] Cards<T>(T[] parts, int count, Component panel) where T : Component
        {
            T[] cards = new T[count];
            for (int i = 0; i < count; i++)
            {
                cards[i] = i < parts.Length ? parts[i] : Object.Instantiate(parts[0].gameObject, parts[0].transform.parent).GetComponent<T>();
                cards[i].name = parts[0].name.TrimEnd('0') + i;
                Placeholder.Wire(cards[i]);
                foreach (string field in new string[] { "ui_MatchSimulation", "ui_MatchSimulationSingle", "ui_MatchSimulationLPL" })
                {
                    if (typeof(T).GetField(field) != null)
                    {
                        Refer(cards[i], field, field == panel.GetType().Name.Replace("UI_", "ui_") ? panel : null);
                    }
                }
            }
            for (int i = count; i < parts.Length; i++)
            {
                Object.DestroyImmediate(parts[i].gameObject);
            }
            return cards;
        }
    }
}
