using System;
using System.IO;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

// Base and economy: rooms and house, the peripheral shop, the warehouse, aims, achievements, the pre-order reward.
public class BaseTests
{
    const string Menu = "click Canvas/UI_Menu/UI_Menu(Clone)/";
    const string Base = "Canvas/UI_BaseConstruction/UI_BaseConstruction(Clone)/";
    const string Shop = "Canvas/UI_ShopEquipment/UI_ShopEquipment(Clone)/";
    const string Warehouse = "Canvas/UI_Warehouse/UI_Warehouse(Clone)/";
    const string Money = "show Canvas/UI_Top/UI_Top(Clone)/MoneyLable";

    // Day 1 in the club of a new game, the coach hired.
    static HostSession Club()
    {
        HostSession game = new HostSession();
        game.NewGame("Falcons");
        game.HireCoach();
        return PastTheTalks(game);
    }

    // The first guide's dialogue and the players' cards clicked through, so that the clock runs.
    static HostSession PastTheTalks(HostSession game)
    {
        game.Do("wait 10");
        for (int i = 0; i < 30; i++)
        {
            string screen = game.Do("show Canvas");
            if (screen.Contains("UI_GuideDialogue(Clone)"))
            {
                game.Do("click Canvas/UI_GuideDialogue/UI_GuideDialogue(Clone)");
            }
            else if (screen.Contains("UI_RoleCard(Clone)"))
            {
                game.Do("click Canvas/UI_RoleCard/UI_RoleCard(Clone)/clickNext()");
            }
            else
            {
                break;
            }
            game.Do("wait 1");
        }
        return game;
    }

    // A club saved on day 1 (a new game), its save changed as given, loaded from the archive list.
    static HostSession SavedClub(Action<JsonNode> change)
    {
        return PastTheTalks(HostSession.LoadEdited(change));
    }

    static void BuyFirstPeripheral(HostSession game)
    {
        game.Do(Menu + "clickExpressDelivery()");
        game.Do("wait 1");
        game.Do("click " + Shop + "scrollView/equipment_sell_prefab(Clone)/onClick()");
        game.Do("wait 1");
        game.Do("click Canvas/UI_Tip1(Clone)/Image_submit");
        game.Do("wait 1");
    }

    static void UpgradeTrainingRoom(HostSession game)
    {
        game.Do(Menu + "clickBase()");
        game.Do("click " + Base + "clickSelectRoom(1)");
        game.Do("click " + Base + "clickRoomUp()");
        game.Do("click " + Base + "closeButton");
        game.Do("wait 1");
    }

    [Fact]
    public void ARoomIsUpgradedWithMoneyOverTime()
    {
        using (HostSession game = Club())
        {
            UpgradeTrainingRoom(game);
            Assert.Contains("\"8500K\"", game.Do(Money));
            game.Do("wait 30");
            Assert.Contains("Training Room has been upgraded.", game.Do("show Canvas/UI_Event"));
            game.Do("click Canvas/UI_Event/UI_Event(Clone)");
            game.Do("wait 1");
            game.Do(Menu + "clickBase()");
            Assert.Contains("Text_level \"Lv.2\"", game.Do("show " + Base + "UI_BaseConstruction1/Level_1/RoomList/1-room"));
        }
    }

    [Fact]
    public void TheHouseUpgradeStaysRefusedInTheTrial()
    {
        using (HostSession game = Club())
        {
            game.Do(Menu + "clickBase()");
            game.Do("click " + Base + "onClickUpHouseLevel()");
            game.Do("wait 1");
            Assert.Contains("UI_Tip1(Clone)", game.Do("show Canvas"));
            Assert.DoesNotContain("detailUpHouseRoot", game.Do("show " + Base + "UI_BaseConstruction2"));
            Assert.Contains("\"10000K\"", game.Do(Money));
        }
    }

    // Behind the trial's refusal (the code after it): the new house's guide tells its two lines once, then closes.
    [Fact]
    public void TheUpgradedHousesGuideTellsItsLinesOnce()
    {
        using (HostSession game = Club())
        {
            const string Guide = "Canvas/UI_Event/UI_Event(Clone)/EventDialogueGuide(Clone)";
            game.Do("click Controller/upHouseLevel()");
            game.Do("wait 7");
            Assert.Contains("\"Welcome, manager. This is your new club.\"", game.Do("show " + Guide));
            game.Do("click " + Guide);
            game.Do("wait 1");
            Assert.Contains("\"Players train at their desks during the day.\"", game.Do("show " + Guide));
            game.Do("click " + Guide);
            game.Do("wait 1");
            Assert.Contains("not found", game.Do("show Canvas/UI_Event"));
        }
    }

    [Fact]
    public void APeripheralIsBoughtAndKeptInTheWarehouse()
    {
        using (HostSession game = Club())
        {
            BuyFirstPeripheral(game);
            Assert.Contains("\"9500K\"", game.Do(Money));
            game.Do(Menu + "clickWarehouse()");
            game.Do("click " + Warehouse + "clickMenu(1)");
            Assert.Contains("equipment_name \"Office Mouse\"", game.Do("show " + Warehouse + "scrollViewContent"));
        }
    }

    [Fact]
    public void TooLittleMoneyRefusesThePeripheralAndTheRoom()
    {
        using (HostSession game = SavedClub(save => save["itemList"][0]["count"] = 100))
        {
            Assert.Contains("\"100K\"", game.Do(Money));
            BuyFirstPeripheral(game);
            Assert.Contains("Not enough funds.", game.Do("show Canvas"));
            UpgradeTrainingRoom(game);
            Assert.Contains("Not enough funds.", game.Do("show Canvas"));
            Assert.Contains("\"100K\"", game.Do(Money));
            game.Do(Menu + "clickWarehouse()");
            game.Do("click " + Warehouse + "clickMenu(1)");
            Assert.DoesNotContain("Office Mouse", game.Do("show " + Warehouse + "scrollViewContent"));
        }
    }

    // The pre-order reward, shown as if the DLC were owned (the stand-in says it isn't): drinks and cards for the warehouse.
    static void PreOrderReward(HostSession game)
    {
        game.Do("click Controller/showNode(UI_YuShou)");
        game.Do("wait 1");
        game.Do("click Canvas/UI_YuShou/UI_YuShou(Clone)/submitButton");
        game.Do("wait 1");
    }

    [Fact]
    public void ItemsAreSoldAndUsedFromTheWarehouse()
    {
        using (HostSession game = Club())
        {
            PreOrderReward(game);
            game.Do(Menu + "clickWarehouse()");
            game.Do("click " + Warehouse + "scrollViewContent/widgetItem(Clone)/onClickSell()");
            game.Do("wait 1");
            game.Do("click Canvas/UI_Sell/UI_Sell(Clone)/onClickSell(1)");
            game.Do("wait 1");
            Assert.Contains("\"11100K\"", game.Do(Money));
            game.Do("click " + Warehouse + "closeButton");
            game.Do(Menu + "clickRoleManage()");
            game.Do("click Canvas/UI_TeamInformation/UI_TeamInformation(Clone)/showMyPlayerList()");
            game.Do("click Canvas/UI_Role/UI_Role(Clone)/clickUseItem()");
            game.Do("click Canvas/UI_UseItem/UI_UseItem(Clone)/scrollViewContent/widgetItem(Clone)/onClickUse()");
            game.Do("click Canvas/UI_UseItemCount/UI_UseItemCount(Clone)/onClickUse()");
            game.Do("wait 2");
            game.Do(Menu + "clickWarehouse()");
            string items = game.Do("show " + Warehouse + "scrollViewContent");
            Assert.Contains("item_name \"Energy Drink\"\n    item_count \"X8\"", items);
        }
    }

    [Fact]
    public void AnAimIsDonePaysItsRewardAndIsReplaced()
    {
        string aims = "[{\"id\":151,\"rewardType\":1,\"rewardId\":3,\"rewardCount\":3000,\"doneCount\":0},"
            + "{\"id\":101,\"rewardType\":1,\"rewardId\":3,\"rewardCount\":1000,\"doneCount\":0},"
            + "{\"id\":102,\"rewardType\":1,\"rewardId\":3,\"rewardCount\":1000,\"doneCount\":0}]";
        using (HostSession game = SavedClub(save => save["aimsList"] = JsonNode.Parse(aims)))
        {
            UpgradeTrainingRoom(game);
            game.Do(Menu + "clickAims()");
            string first = game.Do("show Canvas/UI_AIMS/UI_AIMS(Clone)/Image/list_aims1(Clone)");
            Assert.Contains("nameText \"Builder\"", first);
            Assert.DoesNotContain("percentText \"", first);
            game.Do("click Canvas/UI_AIMS/UI_AIMS(Clone)/Image/list_aims1(Clone)/onClick()");
            game.Do("wait 2");
            Assert.Contains("\"11500K\"", game.Do(Money));
            Assert.DoesNotContain("Builder", game.Do("show Canvas/UI_AIMS/UI_AIMS(Clone)/Image/list_aims1(Clone)"));
        }
    }

    [Fact]
    public void AnAimIsRefreshedOnlyOnceADay()
    {
        using (HostSession game = Club())
        {
            game.Do(Menu + "clickAims()");
            Assert.Contains("closeImage", game.Do("show Canvas/UI_AIMS/UI_AIMS(Clone)/Image"));
            game.Do("click Canvas/UI_AIMS/UI_AIMS(Clone)/Image/list_aims1(Clone)/changeAims(true)");
            game.Do("wait 1");
            Assert.DoesNotContain("closeImage", game.Do("show Canvas/UI_AIMS/UI_AIMS(Clone)/Image"));
        }
    }

    [Fact]
    public void AnAchievementReachedInPlayIsKeptInGlobalDataAndListedOnTheTitle()
    {
        string dataDir;
        using (HostSession game = Club())
        {
            dataDir = game.DataDir;
            BuyFirstPeripheral(game);
        }
        Assert.Contains("{\"id\":10,\"finishCount\":1,\"count\":1,\"isFinished\":true}", File.ReadAllText(Path.Combine(dataDir, "globalData.json")));
        using (HostSession game = new HostSession(dataDir))
        {
            game.Do("wait 13");
            game.Do("click Canvas/UI_PC_Start/Steam1/3");
            Assert.Contains("Gear Up", game.Do("show Canvas/UI_PC_Start/UI_StartPC"));
        }
    }

    [Fact]
    public void ThePreOrderRewardIsOnlyGivenBehindTheDlcCheck()
    {
        using (HostSession game = Club())
        {
            Assert.DoesNotContain("UI_YuShou(Clone)", game.Do("show Canvas"));
            PreOrderReward(game);
            Assert.Contains("\"11000K\"", game.Do(Money));
        }
    }

    // A club on day 7, its tutorial done, whose league match of day 6 was won 15 kills to 5 and 15000 to 5000 in money;
    // the morning's weekly expenses are closed and the match result clicked through.
    static HostSession DayAfterAWonMatch()
    {
        HostSession game = SavedClub(save =>
        {
            save["Day"] = 7;
            JsonArray guides = new JsonArray();
            for (int id = 1; id <= 60; id++)
            {
                guides.Add(id);
            }
            save["doneGuideList"] = guides;
            JsonArray me = new JsonArray();
            JsonArray them = new JsonArray();
            foreach (JsonNode player in save["playerList"].AsArray())
            {
                me.Add(new JsonObject { ["roleid"] = (int)player["roleid"], ["money"] = 3000, ["killCount"] = 3, ["dieCount"] = 1 });
                them.Add(new JsonObject { ["roleid"] = 1, ["money"] = 1000, ["killCount"] = 1, ["dieCount"] = 3 });
            }
            save["matchList"] = new JsonArray(new JsonObject { ["signupId"] = 1, ["day"] = 6, ["id"] = 1, ["teamList"] = "0_1",
                ["type"] = 1, ["result"] = "0_1-0", ["step"] = 1, ["kdaList0"] = me, ["kdaList1"] = them });
        });
        game.Do("click Canvas/UI_Expenditure/UI_Expenditure(Clone)/onClose()");
        game.Do("wait 3");
        for (int i = 0; i < 5 && game.Do("show Canvas").Contains("UI_Event(Clone)"); i++)
        {
            game.Do("click Canvas/UI_Event/UI_Event(Clone)");
            game.Do("wait 1");
        }
        return game;
    }

    [Fact]
    public void FansGiveAGiftForEachFeatOfTheWonMatch()
    {
        using (HostSession game = DayAfterAWonMatch())
        {
            Assert.Contains("giftReasonText \"First result of the event!\"", game.Do("show Canvas/UI_FansGift"));
            game.Do("wait 60");
            string gifts = game.Do("show Canvas/UI_FansGift");
            Assert.Contains("giftReasonText \"Won the match!\"", gifts);
            Assert.Equal(4, Regex.Matches(gifts, "newGiftRootPrefab\\(Clone\\)").Count);
        }
    }

    [Fact]
    public void TheTravellingShopComesAfterAMatchAndSellsEachItemOnce()
    {
        using (HostSession game = DayAfterAWonMatch())
        {
            game.Do("wait 60");
            game.Do("click Canvas/UI_FansGift/UI_FansGift(Clone)/DestroyUI()");
            game.Do("wait 3");
            game.Do(Menu + "iconRandomShop/click()");
            game.Do("wait 2");
            game.Do("click Canvas/UI_Event/UI_Event(Clone)");
            game.Do("wait 1");
            game.Do(Menu + "iconRandomShop/click()");
            game.Do("wait 2");
            int before = int.Parse(Regex.Match(game.Do(Money), "\"(\\d+)K\"").Groups[1].Value);
            game.Do("click Canvas/UI_ShopRandom/UI_ShopRandom(Clone)/contentRoot/0");
            int price = int.Parse(Regex.Match(game.Do("show Canvas/UI_Tip1(Clone)/Text"), "(\\d+)K").Groups[1].Value);
            game.Do("click Canvas/UI_Tip1(Clone)/Image_submit");
            Assert.Contains("\"" + (before - price) + "K\"", game.Do(Money));
            game.Do("click Canvas/UI_ShopRandom/UI_ShopRandom(Clone)/contentRoot/0");
            Assert.DoesNotContain("UI_Tip1(Clone)", game.Do("show Canvas"));
        }
    }
}
