using System;
using System.Collections.Generic;
using System.Linq;
using ProjectM;
using ProjectM.CastleBuilding;
using ProjectM.Network;
using ProjectM.Scripting;
using ProjectM.Shared;
using Stunlock.Core;
using Unity.Entities;
using Unity.Mathematics;
using Unity.Transforms;
using VampireCommandFramework;

namespace NightBloom.Example;

/// <summary>
/// The dedicated server's part around the plugin, on the stand-ins of stubs/: the "Server" world with
/// its systems, players, castles, chests and plants built with the ECS's own calls, and typed chat.
/// The example and the tests build their worlds with it.
/// </summary>
public sealed class StandInServer
{
    public const int ExternalInventory = 1183666186;

    private readonly Dictionary<string, (Entity User, bool Admin)> players = new(StringComparer.OrdinalIgnoreCase);
    private readonly Dictionary<ulong, string> names = new();

    public StandInServer(string productName = "VRisingServer")
    {
        UnityEngine.Application.productName = productName;
        World = World.s_AllWorlds.FirstOrDefault(w => w.Name == "Server") ?? new World("Server");
        World.GetOrCreateSystemManaged<ServerScriptMapper>();
        Prefabs = World.GetOrCreateSystemManaged<PrefabCollectionSystem>();
        ServerChatUtils.Delivered += (user, text) => Chat.Add((names.GetValueOrDefault(user.PlatformId, "?"), text));
    }

    public World World { get; }
    public EntityManager Em => World.EntityManager;
    public PrefabCollectionSystem Prefabs { get; }

    /// <summary>Every chat line the server sent, with the name of the player it reached.</summary>
    public List<(string To, string Text)> Chat { get; } = new();

    public Entity Team() => Em.CreateEntity();

    /// <summary>A player's user entity, and a character of that team at the position.</summary>
    public Entity Player(string name, ulong platformId, Entity team, float3 at, bool admin = false, bool connected = true)
    {
        var character = Em.CreateEntity();
        Em.AddComponentData(character, new Translation { Value = at });
        Em.AddComponentData(character, new TeamReference { Value = team });
        var user = Em.CreateEntity();
        Em.AddComponentData(user, new User { IsConnected = connected, LocalCharacter = new NetworkedEntity(character), PlatformId = platformId });
        players[name] = (user, admin);
        names[platformId] = name;
        return user;
    }

    public User UserOf(string name) => Em.GetComponentData<User>(players[name].User);

    public void SetConnected(string name, bool connected)
    {
        var user = UserOf(name);
        user.IsConnected = connected;
        Em.AddComponentData(players[name].User, user);
    }

    public Entity Heart(Entity team, Entity ownerUser, float3 at)
    {
        var heart = Em.CreateEntity();
        Em.AddComponentData(heart, new UserOwner { Owner = new NetworkedEntity(ownerUser) });
        Em.AddComponentData(heart, new TeamReference { Value = team });
        Em.AddComponentData(heart, new Translation { Value = at });
        return heart;
    }

    /// <summary>A named storage chest of the castle, with an external inventory of empty slots.</summary>
    public Entity Chest(string name, Entity team, Entity heart, float3 at, int slots)
    {
        var chest = Em.CreateEntity();
        Em.AddComponentData(chest, new PrefabGUID(0));
        Em.AddComponentData(chest, new Translation { Value = at });
        Em.AddComponentData(chest, new InventoryRouteParent());
        Em.AddComponentData(chest, new NameableInteractable { Name = name });
        Em.AddComponentData(chest, new TeamReference { Value = team });
        Em.AddComponentData(chest, new CastleHeartConnection { CastleHeartEntity = new NetworkedEntity(heart) });
        var inventory = Em.CreateEntity();
        var items = Em.AddBuffer<InventoryBuffer>(inventory);
        for (int i = 0; i < slots; i++) items.Add(default);
        Em.AddBuffer<AttachedBuffer>(chest).Add(new AttachedBuffer { Entity = inventory, PrefabGuid = new PrefabGUID(ExternalInventory) });
        return chest;
    }

    public DynamicBuffer<InventoryBuffer> Slots(Entity chest)
        => Em.GetBuffer<InventoryBuffer>(Em.GetBuffer<AttachedBuffer>(chest)[0].Entity);

    /// <summary>Puts items into the chest as the game does; returns what found no room.</summary>
    public int Give(Entity chest, int item, int amount)
        => World.GetExistingSystemManaged<ServerScriptMapper>().GetServerGameManager().TryAddInventoryItem(chest, new PrefabGUID(item), amount).RemainingAmount;

    /// <summary>A weapon item in the chest's first empty slot.</summary>
    public Entity Weapon(Entity chest, int prefab, float durability, float maxDurability, float level = 0)
    {
        var weapon = Em.CreateEntity();
        Em.AddComponentData(weapon, new PrefabGUID(prefab));
        Em.AddComponentData(weapon, new WeaponLevelSource { Level = level });
        Em.AddComponentData(weapon, new Durability { Value = durability, MaxDurability = maxDurability });
        var slots = Slots(chest);
        for (int i = 0; i < slots.Length; i++)
            if (slots[i].Amount <= 0)
            {
                slots[i] = new InventoryBuffer { ItemType = new PrefabGUID(prefab), Amount = 1, ItemEntity = new NetworkedEntity(weapon) };
                return weapon;
            }
        throw new InvalidOperationException("No empty slot for the weapon.");
    }

    /// <summary>A plant's growth chain in the castle, its next stage due at that server time.</summary>
    public Entity Chain(Entity team, Entity heart, float3 at, double due)
    {
        var chain = Em.CreateEntity();
        Em.AddComponentData(chain, new AutoChainInstanceData { NextTransitionAttempt = due });
        Em.AddComponentData(chain, new CastleHeartConnection { CastleHeartEntity = new NetworkedEntity(heart) });
        Em.AddComponentData(chain, new TeamReference { Value = team });
        Em.AddComponentData(chain, new Translation { Value = at });
        return chain;
    }

    /// <summary>A ripe plant of the castle, spawned by its own chain, with what it yields.</summary>
    public Entity Plant(Entity team, Entity heart, float3 at, int prefab, params (int Item, int Amount)[] yields)
    {
        var chain = Chain(team, heart, at, double.MaxValue);
        var plant = Em.CreateEntity();
        Em.AddComponentData(plant, new PrefabGUID(prefab));
        Em.AddComponentData(plant, new Translation { Value = at });
        Em.AddComponentData(plant, new NetworkedSpawnChainChild { SpawnChain = new NetworkedEntity(chain) });
        var buffer = Em.AddBuffer<YieldResourcesOnDamageTaken>(plant);
        foreach (var (item, amount) in yields)
            buffer.Add(new YieldResourcesOnDamageTaken { ItemType = new PrefabGUID(item), Amount = amount });
        return plant;
    }

    /// <summary>A chat line typed by that player, handed to the command framework as the server does.</summary>
    public bool Type(string name, string text)
    {
        var (user, admin) = players[name];
        var typed = Em.GetComponentData<User>(user);
        var ctx = new ChatCommandContext(Em, new VChatEvent(typed, typed.LocalCharacter.GetEntityOnServer()), admin);
        return CommandRegistry.Handle(ctx, text);
    }

    public bool Knows(string name) => players.ContainsKey(name);
}
