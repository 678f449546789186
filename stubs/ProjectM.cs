// Stand-in for the V Rising dedicated server (Stunlock.Core and ProjectM): prefab ids, the components
// and buffers that the plugin reads and writes, the server's systems, inventories, chat and entity
// removal. The game server itself is not rebuilt: the host (example/, tests/) builds its world, and
// ServerChatUtils.Delivered hands it every chat line the server sends.
using System;
using System.Collections.Generic;
using Unity.Collections;
using Unity.Entities;

namespace Stunlock.Core
{
    public struct PrefabGUID
    {
        public int GuidHash;

        public PrefabGUID(int guidHash) => GuidHash = guidHash;
    }
}

namespace ProjectM.Network
{
    /// <summary>An entity reference as the network carries it.</summary>
    public struct NetworkedEntity
    {
        private Entity entity;

        public NetworkedEntity(Entity entity) => this.entity = entity;

        public Entity GetEntityOnServer() => entity;
    }

    public struct User
    {
        public bool IsConnected;
        public NetworkedEntity LocalCharacter;
        public ulong PlatformId;
    }
}

namespace ProjectM.CastleBuilding
{
    public struct CastleHeartConnection
    {
        public ProjectM.Network.NetworkedEntity CastleHeartEntity;
    }
}

namespace ProjectM.Shared
{
    /// <summary>Buffer: what a ripe plant gives when it is harvested.</summary>
    public struct YieldResourcesOnDamageTaken
    {
        public Stunlock.Core.PrefabGUID ItemType;
        public int Amount;
        public int AmountTaken;
    }
}

namespace ProjectM.Scripting
{
    using Stunlock.Core;

    public sealed class ServerScriptMapper : ComponentSystemBase
    {
        public ServerGameManager GetServerGameManager() => new(World.EntityManager);
    }

    public struct AddItemResponse
    {
        public bool Success;
        public int RemainingAmount;
    }

    public struct ServerGameManager
    {
        /// <summary>How many of one item a slot holds.</summary>
        public const int StackSize = 100;

        private readonly EntityManager em;

        internal ServerGameManager(EntityManager em) => this.em = em;

        public double ServerTime => UnityEngine.Time.realtimeSinceStartupAsDouble;

        /// <summary>
        /// Puts the items into the inventory of the chest (its own, or the first attached one): stacks
        /// of that item first, then empty slots. RemainingAmount is what found no room.
        /// </summary>
        public AddItemResponse TryAddInventoryItem(Entity chest, PrefabGUID item, int amount)
        {
            var slots = default(DynamicBuffer<InventoryBuffer>);
            if (!InventoryOf(chest, ref slots))
                return new AddItemResponse { Success = false, RemainingAmount = amount };

            int left = amount;
            foreach (bool empty in new[] { false, true })
                for (int i = 0; i < slots.Length && left > 0; i++)
                {
                    var slot = slots[i];
                    bool free = slot.Amount <= 0;
                    if (free != empty || (!free && slot.ItemType.GuidHash != item.GuidHash) || slot.Amount >= StackSize)
                        continue;
                    int put = Math.Min(left, StackSize - Math.Max(0, slot.Amount));
                    slots[i] = new InventoryBuffer { ItemType = item, Amount = Math.Max(0, slot.Amount) + put };
                    left -= put;
                }
            return new AddItemResponse { Success = true, RemainingAmount = left };
        }

        private bool InventoryOf(Entity chest, ref DynamicBuffer<InventoryBuffer> slots)
        {
            if (em.TryGetBuffer(chest, ref slots)) return true;
            var attached = default(DynamicBuffer<AttachedBuffer>);
            if (!em.TryGetBuffer(chest, ref attached)) return false;
            for (int i = 0; i < attached.Length; i++)
                if (em.TryGetBuffer(attached[i].Entity, ref slots)) return true;
            return false;
        }
    }
}

namespace ProjectM
{
    using ProjectM.Network;
    using Stunlock.Core;

    public struct TeamReference
    {
        public Entity Value;
    }

    public struct UserOwner
    {
        public NetworkedEntity Owner;
    }

    public struct NameableInteractable
    {
        public FixedString64Bytes Name;
    }

    /// <summary>Tag of storage chests.</summary>
    public struct InventoryRouteParent { }

    /// <summary>Buffer: entities attached to this one, such as a chest's external inventory.</summary>
    public struct AttachedBuffer
    {
        public Entity Entity;
        public PrefabGUID PrefabGuid;
    }

    /// <summary>Buffer: the slots of an inventory.</summary>
    public struct InventoryBuffer
    {
        public PrefabGUID ItemType;
        public int Amount;
        public NetworkedEntity ItemEntity;
    }

    public struct NetworkedSpawnChainChild
    {
        public NetworkedEntity SpawnChain;
    }

    /// <summary>A plant's growth chain: when its next stage is due, in server time.</summary>
    public struct AutoChainInstanceData
    {
        public double NextTransitionAttempt;
    }

    public struct WeaponLevelSource
    {
        public float Level;
    }

    public struct Durability
    {
        public float Value;
        public float MaxDurability;
    }

    public sealed class PrefabCollectionSystem : ComponentSystemBase
    {
        public readonly Dictionary<string, PrefabGUID> SpawnableNameToPrefabGuidDictionary = new();
    }

    public static class ServerChatUtils
    {
        /// <summary>Every system message the server sends, with the user it reaches.</summary>
        public static event Action<User, string> Delivered;

        public static void SendSystemMessageToClient(EntityManager em, User user, ref FixedString512Bytes message)
            => Delivered?.Invoke(user, message.ToString());
    }

    public static class DestroyUtility
    {
        public static void Destroy(EntityManager em, Entity entity) => em.DestroyEntity(entity);
    }
}
