/*
 * Integration tests that load the plugin on a shared test server and drive it by stepping frames
 * with Tick. Each test builds castles, chests, weapons, plants and chains through the fixture,
 * ticks, and then reads components, chest contents and each player's chat. Settings, player
 * choices, the logger and global paths are static and shared across tests, so any test that
 * unloads the plugin or swaps globals puts them back in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NightBloom.Logic;
using ProjectM;
using ProjectM.Shared;
using Unity.Entities;
using Xunit;
using static NightBloom.Tests.ServerFixture;

namespace NightBloom.Tests;

/// <summary>What the plugin does on a running server: Plugin.Load, then frames stepped on the world.</summary>
[Collection("server")]
public class ServerJobTests
{
    /// <summary>
    /// Shared by every test in the "server" collection. xUnit builds a new instance for each test,
    /// so the constructor's Reset runs before every test method.
    /// </summary>
    private readonly ServerFixture fixture;

    public ServerJobTests(ServerFixture fixture)
    {
        this.fixture = fixture;
        fixture.Reset();
    }

    static double Now => UnityEngine.Time.realtimeSinceStartupAsDouble;

    /// <summary>
    /// Sums every slot holding the item, so a stack spread over several slots is counted in total.
    /// </summary>
    int Count(Entity chest, int item)
    {
        var slots = fixture.Server.Slots(chest);
        return Enumerable.Range(0, slots.Length).Select(i => slots[i]).Where(s => s.ItemType.GuidHash == item).Sum(s => s.Amount);
    }

    T Read<T>(Entity e) where T : struct => fixture.Server.Em.GetComponentData<T>(e);

    [Fact]
    public void LoadOnTheServerWritesEveryKeyAndAnswers()
    {
        // The written config must have all seven section headers, every general and per-tier key,
        // and the master switch description; the help command must answer with the English header.
        var file = File.ReadAllText(fixture.Plugin.Config.ConfigFilePath);

        foreach (var section in new[] { "0 - General", "1 - Chests", "2 - Consumption", "3 - Growth", "4 - Fertilizers", "5 - Radius", "6 - Per-Tier Weapon Settings" })
            Assert.Contains("[" + section + "]", file);
        foreach (var e in Settings.All.Concat(Settings.Tiers))
            Assert.Contains("\n" + e.Config.Definition.Key + " = ", file);
        Assert.Contains("## Master switch.", file);

        Assert.Contains(Lang.T("en", "help_header"), fixture.Type(fixture.Castle().Owner, ".nb help"));
    }

    [Fact]
    public void LoadOnAGameClientOnlyWarns()
    {
        var configPath = BepInEx.Paths.ConfigPath;
        var logs = new List<string>();
        try
        {
            // A separate config path plus the client product name make Load act as it would on a
            // game client. It logs exactly one warning, writes no file, and leaves the static
            // config bound to the server plugin's file.
            BepInEx.Paths.ConfigPath = Path.Combine(configPath, "client");
            UnityEngine.Application.productName = "VRising";
            var client = new Plugin();
            client.Log.LogEvent += (level, text) => logs.Add(level);
            client.Load();

            Assert.Equal(new[] { "Warning" }, logs);
            Assert.False(File.Exists(client.Config.ConfigFilePath));
            Assert.Same(fixture.Plugin.Config, Plugin.Cfg);
            Assert.Same(fixture.Plugin.Config, Settings.Enabled.ConfigFile);
        }
        finally
        {
            // Restores the path, the product name and the static logger, so later tests still run
            // as they would on the server.
            BepInEx.Paths.ConfigPath = configPath;
            UnityEngine.Application.productName = "VRisingServer";
            Plugin.Logger = fixture.Plugin.Log;
        }
    }

    [Fact]
    public void FertilizerSpeedsUpTheCastlesChainsInRangeOnTicksThatGrow()
    {
        Settings.GrowthSpeedMultiplier.Value = 3;
        var castle = fixture.Castle(bone: 3);
        fixture.Server.Give(castle.Fertilizer, GraveDust, 10);
        var other = fixture.Castle();
        var idle = fixture.Castle();
        // Every chain is due far ahead except the idle castle's, which is already overdue. mine is
        // at Near(3), inside the 5 m radius; far is at Near(8), outside it; theirs is close by but
        // belongs to another team.
        double due = Now + 1000;
        var mine = fixture.Server.Chain(castle.Team, castle.Heart, castle.Near(3), due);
        var far = fixture.Server.Chain(castle.Team, castle.Heart, castle.Near(8), due);
        var theirs = fixture.Server.Chain(other.Team, other.Heart, castle.Near(2), due);
        var overdue = fixture.Server.Chain(idle.Team, idle.Heart, idle.Near(2), Now - 1);

        Tick();

        // No weapon: NoWeaponRadius (5 m). Growth x3 brings a stage (3 - 1) x 5 s forward per tick.
        Assert.Equal(due - 10, Read<AutoChainInstanceData>(mine).NextTransitionAttempt);
        Assert.Equal(due, Read<AutoChainInstanceData>(far).NextTransitionAttempt);
        Assert.Equal(due, Read<AutoChainInstanceData>(theirs).NextTransitionAttempt);
        // 5 credits a tick: the 3 Bone (1 each) first, then one Grave Dust (2).
        Assert.Equal((0, 9), (Count(castle.Fertilizer, Bone), Count(castle.Fertilizer, GraveDust)));
        Assert.Equal(100, Count(idle.Fertilizer, Bone));
        Assert.Equal(100, Count(other.Fertilizer, Bone));

        // On the second tick 5 credits are needed again. With the Bone gone, only whole Grave Dust
        // at 2 credits each is left, so 3 items are taken (6 credits) and 9 becomes 6.
        Tick();
        Assert.Equal(due - 20, Read<AutoChainInstanceData>(mine).NextTransitionAttempt);
        Assert.Equal(6, Count(castle.Fertilizer, GraveDust));
    }

    [Fact]
    public void RipePlantsGoToTheNearestHarvestChestAndWearTheWeapon()
    {
        Settings.HarvestTrees.Value = false;
        var castle = fixture.Castle();
        var weapon = fixture.Server.Weapon(castle.Fertilizer, SwordCopper, 50, 100);
        // The plant at Near(5) is 1 m from near and 13 m from far. The tree stays because
        // HarvestTrees is off.
        var near = fixture.Server.Chest("Harvest", castle.Team, castle.Heart, castle.Near(4), 4);
        var far = fixture.Server.Chest("Harvest 2", castle.Team, castle.Heart, castle.Near(-8), 4);
        var plant = fixture.Server.Plant(castle.Team, castle.Heart, castle.Near(5), 1, (BloodRose, 4), (PlantFibre, 2));
        var tree = fixture.Server.Plant(castle.Team, castle.Heart, castle.Near(-7), -49196761, (PlantFibre, 5));

        Tick();

        // The plant is removed once its whole yield is stored in the nearest chest.
        Assert.False(fixture.Server.Em.Exists(plant));
        Assert.Equal((4, 2), (Count(near, BloodRose), Count(near, PlantFibre)));
        Assert.Equal(0, Count(far, PlantFibre));
        Assert.True(fixture.Server.Em.Exists(tree));
        // Copper is tier 3: 2 durability a plant.
        Assert.Equal(48, Read<Durability>(weapon).Value);
    }

    [Fact]
    public void AFullHarvestChestKeepsThePlantAndMarksWhatWasStored()
    {
        var castle = fixture.Castle();
        var weapon = fixture.Server.Weapon(castle.Fertilizer, SwordCopper, 50, 100);
        // This chest takes the 3 roses but has no room for the fibre. The plant stays, its yield
        // buffer records what was taken, no durability is used, and the owner is alerted.
        var chest = fixture.Server.Chest("Harvest", castle.Team, castle.Heart, castle.Near(3), 1);
        var plant = fixture.Server.Plant(castle.Team, castle.Heart, castle.Near(4), 1, (BloodRose, 3), (PlantFibre, 2));

        Tick();

        Assert.True(fixture.Server.Em.Exists(plant));
        var yields = fixture.Server.Em.GetBuffer<YieldResourcesOnDamageTaken>(plant);
        Assert.Equal((3, 0), (yields[0].AmountTaken, yields[1].AmountTaken));
        Assert.Equal(3, Count(chest, BloodRose));
        Assert.Equal(50, Read<Durability>(weapon).Value);
        Assert.Contains(fixture.ChatOf(castle.Owner), m => m.Contains(Lang.T("en", "alert_full")));

        // The next tick does not store the roses a second time, since they are already marked as
        // taken.
        Tick();
        Assert.Equal(3, Count(chest, BloodRose));
    }

    public static TheoryData<string> Alerts => new() { "empty", "broken", "nochest", "duplicate" };

    /// <summary>
    /// Builds a castle in the given alert state and adds two team members who must not be told: one
    /// online with alerts off, one disconnected. "empty" has no Bone, "broken" has a weapon at 0
    /// durability, "nochest" has a weapon and a plant but no harvest chest, and "duplicate" adds a
    /// second fertilizer chest.
    /// </summary>
    Castle AlertingCastle(string kind)
    {
        var castle = fixture.Castle(bone: kind == "empty" ? 0 : 100);
        if (kind == "broken") fixture.Server.Weapon(castle.Fertilizer, SwordCopper, 0, 100);
        if (kind == "nochest")
        {
            fixture.Server.Weapon(castle.Fertilizer, SwordCopper, 50, 100);
            fixture.Server.Plant(castle.Team, castle.Heart, castle.Near(3), 1, (BloodRose, 1));
        }
        if (kind == "duplicate") fixture.Server.Chest("Fertilizer 2", castle.Team, castle.Heart, castle.Near(2), 4);
        fixture.Server.Player("Muted" + castle.N, castle.OwnerId + 2, castle.Team, castle.At);
        Players.SetAlerts(castle.OwnerId + 2, false);
        fixture.Server.Player("Away" + castle.N, castle.OwnerId + 3, castle.Team, castle.At, connected: false);
        return castle;
    }

    [Theory]
    [MemberData(nameof(Alerts))]
    public void AlertsReachOnlineMembersWhoWantThemOnce(string kind)
    {
        string text = kind switch
        {
            "empty" => Lang.T("en", "alert_empty"),
            "broken" => Lang.T("en", "alert_broken"),
            "nochest" => Lang.T("en", "alert_no_chest", Ui.Command("'harvest'"), "45"),
            _ => Lang.T("en", "info_duplicate", 2),
        };
        var castle = AlertingCastle(kind);

        // There are two ticks, yet each online member who wants alerts gets the text only once.
        Tick();
        Tick();

        Assert.Single(fixture.ChatOf(castle.Owner), m => m.Contains(text));
        Assert.Single(fixture.ChatOf(castle.Member), m => m.Contains(text));
        Assert.Empty(fixture.ChatOf("Muted" + castle.N));
        Assert.Empty(fixture.ChatOf("Away" + castle.N));

        // With Notifications off, a fresh castle in the same state sends nothing.
        Settings.Notifications.Value = false;
        var quiet = AlertingCastle(kind);
        Tick();
        Assert.Empty(fixture.ChatOf(quiet.Owner));
    }

    [Fact]
    public void TheHarvestReportComesAfterItsMinutes()
    {
        // Notifications off keeps alerts out of chat, but the report is still sent. Twelve ticks
        // pass in silence, and the thirteenth delivers it once to the owner and once to the
        // member.
        Settings.HarvestReportMinutes.Value = 1;
        Settings.Notifications.Value = false;
        var castle = fixture.Castle();
        fixture.Server.Weapon(castle.Fertilizer, SwordCopper, 50, 100);
        fixture.Server.Chest("Harvest", castle.Team, castle.Heart, castle.Near(3), 4);
        fixture.Server.Plant(castle.Team, castle.Heart, castle.Near(4), 1, (BloodRose, 4));

        for (int i = 0; i < 12; i++) Tick();
        Assert.Empty(fixture.ChatOf(castle.Owner));

        Tick();
        var report = Lang.T("en", "report", Ui.C("Blood Rose ×4", Ui.Green));
        Assert.Single(fixture.ChatOf(castle.Owner), m => m.Contains(report));
        Assert.Single(fixture.ChatOf(castle.Member), m => m.Contains(report));
    }

    [Fact]
    public void PlayersChoicesSurviveANewLoad()
    {
        var castle = fixture.Castle();
        // Choices the member (OwnerId + 1) types must survive Unload followed by a fresh Load, and
        // later replies use the stored language.
        fixture.Type(castle.Member, ".nb lang de");
        fixture.Type(castle.Member, ".nb notify off");

        fixture.Plugin.Unload();
        fixture.Load();

        Assert.Equal("de", Players.LanguageOf(castle.OwnerId + 1));
        Assert.False(Players.AlertsOf(castle.OwnerId + 1));
        Assert.Contains(Lang.T("de", "notify_state", Ui.Bad("nein")), fixture.Type(castle.Member, ".nb notify"));
    }

    [Fact]
    public void AfterUnloadTheCommandsStopAnswering()
    {
        var castle = fixture.Castle();
        try
        {
            // The finally block reloads so the shared fixture stays usable even when the assertion
            // fails.
            fixture.Plugin.Unload();
            Assert.DoesNotContain(Lang.T("en", "help_header"), fixture.Type(castle.Owner, ".nb help"));
        }
        finally
        {
            fixture.Load();
        }
        Assert.Contains(Lang.T("en", "help_header"), fixture.Type(castle.Owner, ".nb help"));
    }
}
