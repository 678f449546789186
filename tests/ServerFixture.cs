using System;
using System.IO;
using System.Linq;
using NightBloom.Example;
using NightBloom.Services;
using Unity.Entities;
using Unity.Mathematics;
using Xunit;

namespace NightBloom.Tests;

/// <summary>
/// Core keeps the first server world for the life of the process, so every test that needs the plugin
/// shares one world and one loaded plugin, one test at a time.
/// </summary>
[CollectionDefinition("server", DisableParallelization = true)]
public sealed class ServerCollection : ICollectionFixture<ServerFixture> { }

public sealed class ServerFixture
{
    public const int Bone = 1821405450, GraveDust = -608131642, BloodRose = 1726420644, PlantFibre = -1409142667;
    public const int SwordCopper = -2037272000; // tier 3

    private int castles;

    public ServerFixture()
    {
        BepInEx.Paths.ConfigPath = Path.Combine(Path.GetTempPath(), "nightbloom-tests-" + Guid.NewGuid().ToString("N"));
        Server = new StandInServer();
        Load();
        UnityEngine.Engine.Step(1);
        Assert.True(Core.Ready);
    }

    public StandInServer Server { get; }
    public Plugin Plugin { get; private set; }

    public void Load()
    {
        Plugin = new Plugin();
        Plugin.Load();
    }

    /// <summary>Before each test: settings back to their defaults, chat emptied.</summary>
    public void Reset()
    {
        foreach (var e in Settings.All.Concat(Settings.Tiers)) e.Config.BoxedValue = e.Config.DefaultValue;
        Server.Chat.Clear();
    }

    /// <summary>One farm check (they run every 5 s).</summary>
    public static void Tick() => UnityEngine.Engine.Step(FarmService.TickSeconds);

    /// <summary>What that player read in chat since the last Reset, one line a message.</summary>
    public string[] ChatOf(string player) => Server.Chat.Where(c => c.To == player).Select(c => c.Text).ToArray();

    /// <summary>Types the line as that player and returns the replies.</summary>
    public string Type(string player, string line)
    {
        Server.Chat.Clear();
        Server.Type(player, line);
        return string.Join("\n", ChatOf(player));
    }

    /// <summary>
    /// A castle of its own, far from the others: an online owner (admin) and member, a heart and a
    /// Fertilizer chest with 100 Bone.
    /// </summary>
    public Castle Castle(int bone = 100)
    {
        int n = ++castles;
        var at = new float3(1000 * n, 0, 0);
        var team = Server.Team();
        var owner = Server.Player("Owner" + n, (ulong)(1000 * n + 1), team, at, admin: true);
        Server.Player("Member" + n, (ulong)(1000 * n + 2), team, at);
        var heart = Server.Heart(team, owner, at);
        var chest = Server.Chest("Fertilizer", team, heart, at, 8);
        if (bone > 0) Server.Give(chest, Bone, bone);
        return new Castle(n, team, heart, chest, at);
    }
}

public sealed record Castle(int N, Entity Team, Entity Heart, Entity Fertilizer, float3 At)
{
    public string Owner => "Owner" + N;
    public string Member => "Member" + N;
    public ulong OwnerId => (ulong)(1000 * N + 1);
    public float3 Near(float dx, float dz = 0) => new(At.x + dx, 0, At.z + dz);
}
