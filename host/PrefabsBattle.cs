using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    // Inspector values of the prefabs on the match-day path (sign-up to a match, UI_Game, ban/pick, the battle, the results).
    public partial class GameHost
    {
        // UI_Game's match-day parts (called from Prefab_UI_Game in PrefabsCompetition.cs, beside the simulation parts).
        static void MatchDayParts(UI_Game game)
        {
            // The match screen's pages and effects start hidden; its code opens each in turn (showVS, showMatchInfo, ...).
            foreach (GameObject page in new GameObject[] { game.node_battle_show, game.node_hall, game.node_selectPlayer, game.node_confirmPlayer,
                game.node_Settlement, game.node_SettlementHabit, game.node_SettlementPlayer, game.node_MatchDialogue, game.node_Loading,
                game.ui_MatchSelectHero.gameObject, game.commentaryGO,
                game.settlementHabitNextObject, game.settlementNextObject, game.fansDialogueNextObject, game.blastBlue, game.blastRed,
                game.blastMid, game.barDebuffImage1.gameObject, game.barDebuffImage2.gameObject, game.mask })
            {
                page.SetActive(false);
            }
            // The fans' bubble (moved and hidden through its parent) and the commentary box belong to the dialogue page.
            Nest(game.fansDialogueAnimator.transform, "fansDialogue").SetParent(game.node_MatchDialogue.transform, false);
            game.commentaryGO.transform.SetParent(game.node_MatchDialogue.transform, false);
            // The club's rewards (match money, sponsors, peripherals, the fans' gift, the points) and the next mark are the settlement page's.
            Nest("node_Settlement", game.matchMoneyText, game.sponsorMoneyText, game.salesAroundMoneyText, game.fansGiftText, game.settlementNextObject.transform);
            Nest("node_Settlement", game.pointsListText);
            foreach (Component part in new Component[] { game.commentaryNameText, game.commentaryText, game.commentaryTextAnimator })
            {
                part.transform.SetParent(game.commentaryGO.transform, false);
            }
            // Each side's radar chart has its five corners (assassinate, poke, control, protect, late game) and five labels.
            foreach (HeroRadar radar in new HeroRadar[] { game.ui_MatchSelectHero.blueHeroRadar, game.ui_MatchSelectHero.redHeroRadar })
            {
                System.Array.Resize(ref radar.radar.maxPoints, 5);
                System.Array.Resize(ref radar.attributeImageList, 5);
                System.Array.Resize(ref radar.attributeTextList, 5);
            }
            // The ban/pick hero list works for the ban/pick page it sits in; nothing is chosen yet (submitHero refuses then).
            UI_MatchSelectHero draft = game.ui_MatchSelectHero;
            HeroHeadBanPickList heads = draft.banPickList;
            Refer(heads, "ui_MatchSelectHero", draft);
            Refer(heads, "currentHeroHeadBanPick", null);
            HeroHeadBanPick head = heads.heroHeadBanPickPrefab;
            // The head template (Start shows each copy) starts plain: no pick, ban or gray mark.
            foreach (GameObject hidden in new GameObject[] { heads.selectedImage.gameObject, heads.enterShowHeroInfoGO.gameObject, head.gameObject,
                head.pickImage.gameObject, head.banImage.gameObject, head.grayImage.gameObject, draft.nextButton.gameObject,
                draft.autoBanPickStatusTips, draft.havePickTips, draft.lineUpListNode, draft.texingGO, draft.heroPool.gameObject })
            {
                hidden.SetActive(false);
            }
            // The players' settlement page carries its script (init on Start), points back at the screen; the MVP page is a prefab asset.
            UI_MatchPlayerSettlement settlement = game.node_SettlementPlayer.AddComponent<UI_MatchPlayerSettlement>();
            WirePrefabParts(settlement, 1);
            Refer(settlement, "ui_Game", game);
            Object.DestroyImmediate(settlement.ui_MatchMvpPrefab.gameObject);
            settlement.ui_MatchMvpPrefab = Resources.Load<GameObject>("UI_MatchMvp").GetComponent<UI_MatchMvp>();
            settlement.nextButton.SetActive(false);
            // A habit row's replace button shows only for a habit that replaces another (initWithData).
            WiredTemplate<list_player_new_habit>(game.listHabitPrefab).replaceButton.SetActive(false);
            // Its row template is a player row (list_player_popularity) shaped as the other match rows.
            list_player_popularity row = settlement.listPlayerPopularityPrefab.AddComponent<list_player_popularity>();
            WirePrefabParts(row, 1);
            ShapePlayerRow(row);
            // The staff-skill page is a prefab asset that showStaffSkillPage instantiates, not a part of the screen.
            Object.DestroyImmediate(game.UI_StaffSkill_Prefab.gameObject);
            game.UI_StaffSkill_Prefab = Resources.Load<GameObject>("UI_StaffSkill").GetComponent<UI_StaffSkill>();
        }

        // A player row of the match screens: each tactic/attribute icon sits in its own slot (the code hides a slot through
        // the icon's parent), and the row's RoleAnimation is the club role the code may set, not a part of the row.
        static void ShapePlayerRow(list_player row)
        {
            foreach (Image[] icons in new Image[][] { row.tacticsImages, row.attributeImages })
            {
                foreach (Image icon in icons)
                {
                    Nest(icon.transform, icon.name + "Slot");
                }
            }
            if (row.role != null)
            {
                Object.DestroyImmediate(row.role.gameObject);
                row.role = null;
            }
        }

        static Transform Nest(Transform part, string group)
        {
            // A blank part (Find grows it), so what the code looks for around the part grows there too.
            Transform slot = part.parent.Find(group);
            part.SetParent(slot, false);
            return slot;
        }

        // Parts put in one group beside them (the object that the code shows and hides for all of them).
        static void Nest(string group, params Component[] parts)
        {
            foreach (Component part in parts)
            {
                Nest(part.transform, group);
            }
        }

        static void Prefab_list_player_5(GameObject prefab)
        {
            ShapePlayerRow(prefab.GetComponent<list_player_5>());
        }

        static void Prefab_list_player_6(GameObject prefab)
        {
            ShapePlayerRow(prefab.GetComponent<list_player_6>());
        }

        static void Prefab_list_player_8(GameObject prefab)
        {
            list_player_8 row = prefab.GetComponent<list_player_8>();
            ShapePlayerRow(row);
            // The line-up effect texts sit in a list inside a panel that initWithData hides when there is no effect.
            Nest(Nest(row.lineUpEffectPrefab.transform, "lineUpEffectList"), "lineUpEffectPanel");
            row.lineUpEffectPrefab.gameObject.SetActive(false);
        }

        // The enemy's row: the same widget as list_player_8 (UI_Game reads list_player_8 from it).
        static void Prefab_list_player_8_e(GameObject prefab)
        {
            WirePrefabParts(prefab.AddComponent<list_player_8>(), 0);
            Prefab_list_player_8(prefab);
        }

        // The battle map (BattleManage on its root): its references to battle units are set while the battle runs, so the
        // prefab carries none; the units it spawns are prefab assets; it holds both teams' structures and way points.
        static void Prefab_BattleRoot(GameObject prefab)
        {
            BattleManage battle = prefab.GetComponent<BattleManage>();
            StripParts(battle);
            Object.DestroyImmediate(battle.HeroPrefab);
            Object.DestroyImmediate(battle.SoldierPrefab);
            // The battle's tip words (BattleEffect.showTipsEffect) run to index 14.
            foreach (Sprite[] words in new Sprite[][] { battle.TipsWordSprites, battle.TipsWordSpritesEnglish })
            {
                for (int i = 0; i < words.Length; i++)
                {
                    words[i].name = "tips" + i;
                }
            }
            System.Array.Resize(ref battle.TipsWordSprites, 15);
            System.Array.Resize(ref battle.TipsWordSpritesEnglish, 15);
            for (int i = 12; i < 15; i++)
            {
                battle.TipsWordSprites[i] = Resources.Load<Sprite>("tips" + i);
                battle.TipsWordSpritesEnglish[i] = Resources.Load<Sprite>("tips" + i);
            }
            battle.HeroPrefab = Resources.Load<GameObject>("BattleHero");
            battle.SoldierPrefab = Resources.Load<GameObject>("BattleMinion");
            // Lanes run along x from the blue base (x<0) to the red one (x>0): top at z=1.5, mid at z=0, bot at z=-1.5.
            float[] lanes = { 1.5f, 0f, -1.5f };
            for (int team = 0; team < 2; team++)
            {
                float side = team == 0 ? -1f : 1f;
                // The stronghold first: getStructureByType answers a team's stronghold with its first structure.
                AddStructure(prefab, team, structureType.stronghold, playerType.stronghold, wayType.home, side * 5f, 0f);
                AddStructure(prefab, team, structureType.spring, playerType.tower, wayType.home, side * 5.8f, 0f);
                AddStructure(prefab, team, structureType.incisorTower, playerType.tower, wayType.home, side * 4.6f, 0.3f).incisorTowerType = wayType.top;
                AddStructure(prefab, team, structureType.incisorTower, playerType.tower, wayType.home, side * 4.6f, -0.3f).incisorTowerType = wayType.bot;
                for (int way = 0; way < 3; way++)
                {
                    AddStructure(prefab, team, structureType.barrack, playerType.crystal, (wayType)(way + 1), side * 4f, lanes[way]);
                    AddStructure(prefab, team, structureType.highlandTower, playerType.tower, (wayType)(way + 1), side * 3.3f, lanes[way]);
                    AddStructure(prefab, team, structureType.midTower, playerType.tower, (wayType)(way + 1), side * 2.4f, lanes[way]);
                    AddStructure(prefab, team, structureType.outerTower, playerType.tower, (wayType)(way + 1), side * 1.4f, lanes[way]);
                    // Minions start before their barrack; heroes first stand behind their outer tower (jungler: between top and mid).
                    battle.startPoints[team * 3 + way].position = new Vector3(side * 3.8f, 0f, lanes[way]);
                    battle.middlePoints[way].position = new Vector3(0f, 0f, lanes[way]);
                }
                float[] firstZ = { 1.5f, 0.8f, 0f, -1.5f, -1.4f };
                for (int station = 0; station < 5; station++)
                {
                    battle.heroFirstPoints[team * 5 + station].position = new Vector3(side * 1.7f, 0f, firstZ[station]);
                }
            }
            // The jungle: each team's blue and red buff camps on its half, the dragons in the river (HeroDragon watches both).
            for (int team = 0; team < 2; team++)
            {
                float side = team == 0 ? -1f : 1f;
                AddMonster(prefab, monsterType.blueBuff, (teamType)team, side * 2f, 0.75f);
                AddMonster(prefab, monsterType.redBuff, (teamType)team, side * 2f, -0.75f);
            }
            AddMonster(prefab, monsterType.bigDragon, teamType.neutral, 0f, 0.75f);
            AddMonster(prefab, monsterType.smallDragon, teamType.neutral, 0f, -0.75f);
            battle.blueHomePoint.position = new Vector3(-5.6f, 0f, 0f);
            battle.redHomePoint.position = new Vector3(5.6f, 0f, 0f);
            battle.blueHomeDefensePoint.position = new Vector3(-4.4f, 0f, 0f);
            battle.redHomeDefensePoint.position = new Vector3(4.4f, 0f, 0f);
        }

        static void Prefab_UI_Battle(GameObject prefab)
        {
            UI_Battle ui = prefab.GetComponent<UI_Battle>();
            // One data panel per hero (blue 0-4, red 5-9); each panel's hero is set by the battle (initBattleData).
            for (int i = 10; i < ui.battleDataList.Length; i++)
            {
                Object.DestroyImmediate(ui.battleDataList[i].gameObject);
            }
            System.Array.Resize(ref ui.battleDataList, 10);
            foreach (BattleData data in ui.battleDataList)
            {
                StripParts(data);
            }
            // The sentence lists keep their template as the list's first child (updateListPosition skips it).
            foreach (BattleSystemSentence sentences in new BattleSystemSentence[] { ui.battleSystemSentence, ui.battleSystemSentenceHero })
            {
                sentences.systemSentencePrefab.transform.SetParent(sentences.listTransform, false);
            }
            // The towers-destroyed counters start at "0" (distoryTower adds one to the number shown).
            ui.DamageTowerText1.text = "0";
            ui.DamageTowerText2.text = "0";
            // The result banner shows the win or the lose picture; it and the help pages open later (endBattle, showHelpNode).
            ui.winObject.transform.SetParent(ui.resultObject.transform, false);
            ui.loseObject.transform.SetParent(ui.resultObject.transform, false);
            // So do the small dragon counts (updateSmallDragonBuff, once a side has the buff).
            foreach (GameObject page in new GameObject[] { ui.resultObject, ui.winObject, ui.loseObject, ui.helpNode, ui.styleHelpNode, ui.debugToolsNode,
                ui.SmallDragonBuffBlueCount.gameObject, ui.SmallDragonBuffRedCount.gameObject })
            {
                page.SetActive(false);
            }
        }

        static void AddMonster(GameObject root, monsterType type, teamType side, float x, float z)
        {
            GameObject go = root.transform.Find("Monster_" + type + "_" + side).gameObject;
            go.transform.position = new Vector3(x, 0f, z);
            BattleMonster monster = go.AddComponent<BattleMonster>();
            monster.player_type = playerType.jungleMonster;
            monster.monster_type = type;
            monster.team_type = teamType.neutral;
            monster.monster_team_type = side;
            go.AddComponent<BattleAttack>().canAttack = true;
            // A camp stays where it stands (its move keeps it at its own place).
            go.AddComponent<BattleMove>().appointPos = go.transform.position;
        }

        // The kill/ace banners: each hero head shown in them is a BattleEventHead with its player head.
        static void Prefab_Battle_event1_1(GameObject prefab)
        {
            EventHeads(prefab, "Image (3)", "Image (4)");
        }

        static void Prefab_Battle_event2_1(GameObject prefab)
        {
            EventHeads(prefab, "Image (3)", "Image (4)");
        }

        static void Prefab_Battle_event3_1(GameObject prefab)
        {
            EventHeads(prefab, "Image (3)");
        }

        static void EventHeads(GameObject prefab, params string[] heads)
        {
            foreach (string head in heads)
            {
                WirePrefabParts(prefab.transform.Find(head).GetComponent<BattleEventHead>(), 0);
            }
        }

        // The match statistics: ten heroes (five a side), each name in its own card (the hero picture is found beside it).
        static void Prefab_UI_BattleStatistics(GameObject prefab)
        {
            UI_BattleStatistics statistics = prefab.GetComponent<UI_BattleStatistics>();
            System.Array.Resize(ref statistics.heroAttackDamageList, 10);
            System.Array.Resize(ref statistics.heroDamagePercentList, 10);
            System.Array.Resize(ref statistics.heroNameList, 10);
            foreach (Text name in statistics.heroNameList)
            {
                Nest(name.transform, name.name + "Card");
            }
            foreach (BattleData data in statistics.battleDataList)
            {
                StripParts(data);
            }
            // The league table is UI_Game's, not this page's; the MVP page is a prefab asset (showSimulationMvp).
            Refer(statistics, "ui_MatchLeagueResult", null);
            Object.DestroyImmediate(statistics.ui_MatchMvpPrefab.gameObject);
            statistics.ui_MatchMvpPrefab = Resources.Load<GameObject>("UI_MatchMvp").GetComponent<UI_MatchMvp>();
            statistics.nextGO.SetActive(false);
        }

        static BattleStructure AddStructure(GameObject root, int team, structureType type, playerType kind, wayType way, float x, float z)
        {
            // A blank part of the map (Find grows it), so its sprite, blood bar and effects grow as the code asks for them.
            GameObject go = root.transform.Find("Structure_" + (teamType)team + "_" + type + "_" + way + "_" + z).gameObject;
            go.transform.position = new Vector3(x, 0f, z);
            BattleStructure structure = go.AddComponent<BattleStructure>();
            structure.player_category = playerCategory.structure;
            structure.player_type = kind;
            structure.team_type = (teamType)team;
            structure.way_type = way;
            structure.attack_way_type = way;
            structure.structure_type = type;
            go.AddComponent<BattleAttack>().canAttack = true;
            return structure;
        }

        // A hero and a minion: the unit with its own move and attack behaviours (BattlePlayer.Start reads them) and agent.
        static void Prefab_BattleHero(GameObject prefab)
        {
            BattleHero hero = prefab.GetComponent<BattleHero>();
            StripParts(hero);
            hero.player_category = playerCategory.hero;
            hero.player_type = playerType.hero;
            prefab.AddComponent<UnityEngine.AI.NavMeshAgent>();
            StripParts(prefab.AddComponent<HeroMove>());
            StripParts(prefab.AddComponent<HeroAttack>());
            HideStatusEffects(prefab);
        }

        // The status effects a unit finds at Awake start hidden: the buffs and states show them (a shown Effect_jingya1 holds a retreat).
        static void HideStatusEffects(GameObject prefab)
        {
            foreach (string effect in new string[] { "GoodCondition", "BaronCondition", "Effect_jingya", "Effect_jingya1" })
            {
                prefab.transform.Find("sprite/" + effect).gameObject.SetActive(false);
            }
        }

        static void Prefab_BattleMinion(GameObject prefab)
        {
            BattleMinion minion = prefab.GetComponent<BattleMinion>();
            StripParts(minion);
            minion.player_category = playerCategory.minion;
            minion.player_type = playerType.soldier;
            prefab.AddComponent<UnityEngine.AI.NavMeshAgent>();
            StripParts(prefab.AddComponent<MinionMove>());
            HideStatusEffects(prefab);
            // Minions, structures and monsters attack from the start (heroes wait for startHeroToBattle).
            prefab.AddComponent<BattleAttack>().canAttack = true;
        }

        // Drops the parts grown for a script's fields of battle units and managers: the battle sets those at run time.
        static void StripParts(Component component)
        {
            for (System.Type type = component.GetType(); type != null && type.Assembly == game; type = type.BaseType)
            {
                foreach (System.Reflection.FieldInfo field in type.GetFields(InstanceFields))
                {
                    bool runtime = typeof(BattlePlayer).IsAssignableFrom(field.FieldType) || typeof(BattleMove).IsAssignableFrom(field.FieldType)
                        || typeof(BattleAttack).IsAssignableFrom(field.FieldType) || field.FieldType == typeof(BattleManage) || field.FieldType == typeof(UI_Battle) || field.FieldType == typeof(BattleData);
                    Component part = field.GetValue(component) as Component;
                    if (runtime && part != null && part.transform.IsChildOf(component.transform) && part.transform != component.transform)
                    {
                        Object.DestroyImmediate(part.gameObject);
                        field.SetValue(component, null);
                    }
                }
            }
        }
    }
}
