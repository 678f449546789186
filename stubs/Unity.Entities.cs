// Stand-in for Unity's ECS (Unity.Entities) and Il2CppInterop's type handle: worlds, their systems, and
// an EntityManager that keeps entities, their components as raw bytes and their buffers. Queries give
// every live entity holding all the asked types. The host (example/, tests/) builds entities with
// CreateEntity, AddComponentData and AddBuffer, as on the server.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Unity.Collections;

namespace Il2CppInterop.Runtime
{
    public static class Il2CppType
    {
        public static Type Of<T>() => typeof(T);
    }
}

namespace Unity.Entities
{
    public struct Entity : IEquatable<Entity>
    {
        public int Index;
        public int Version;

        public static Entity Null => default;

        public static bool operator ==(Entity a, Entity b) => a.Index == b.Index && a.Version == b.Version;
        public static bool operator !=(Entity a, Entity b) => !(a == b);
        public bool Equals(Entity other) => this == other;
        public override bool Equals(object obj) => obj is Entity e && this == e;
        public override int GetHashCode() => HashCode.Combine(Index, Version);
        public override string ToString() => $"Entity({Index}:{Version})";
    }

    public struct ComponentType
    {
        public enum AccessMode { ReadWrite, ReadOnly }

        /// <summary>
        /// The access mode is ignored here, while Unity's ComponentType keeps it, so read-only and
        /// read-write requests act alike.
        /// </summary>
        public ComponentType(Type type, AccessMode accessModeType = AccessMode.ReadWrite) => TypeIndex = TypeManager.IndexOf(type);

        public int TypeIndex;
    }

    internal static class TypeManager
    {
        private static readonly Dictionary<Type, int> indexes = new();

        public static int IndexOf(Type type)
        {
            lock (indexes)
            {
                if (!indexes.TryGetValue(type, out int index)) indexes[type] = index = indexes.Count + 1;
                return index;
            }
        }
    }

    /// <summary>The stand-in has no disabled entities, so IncludeDisabled changes nothing.</summary>
    public enum EntityQueryOptions { IncludeDisabled = 2 }

    public struct EntityQueryBuilder : IDisposable
    {
        internal List<int> All;

        public EntityQueryBuilder(Allocator allocator) => All = new List<int>();

        public EntityQueryBuilder AddAll(ComponentType type)
        {
            All.Add(type.TypeIndex);
            return this;
        }

        public EntityQueryBuilder WithOptions(EntityQueryOptions options) => this;

        public void Dispose() { }
    }

    public sealed class EntityQuery
    {
        private readonly EntityManager manager;
        private readonly int[] all;

        internal EntityQuery(EntityManager manager, int[] all)
        {
            this.manager = manager;
            this.all = all;
        }

        public NativeArray<Entity> ToEntityArray(Allocator allocator)
            => new(manager.Alive().Where(e => all.All(t => manager.Holds(e, t))).ToArray());
    }

    public struct DynamicBuffer<T> where T : struct
    {
        private readonly List<T> items;

        internal DynamicBuffer(List<T> items) => this.items = items;

        public int Length => items.Count;

        public T this[int index]
        {
            get => items[index];
            set => items[index] = value;
        }

        public void Add(T item) => items.Add(item);
    }

    public abstract class ComponentSystemBase
    {
        public World World { get; internal set; }
    }

    public sealed class World
    {
        public static readonly List<World> s_AllWorlds = new();

        private readonly Dictionary<Type, ComponentSystemBase> systems = new();

        public World(string name)
        {
            Name = name;
            EntityManager = new EntityManager();
            s_AllWorlds.Add(this);
        }

        public string Name { get; }
        /// <summary>
        /// IsCreated is always true here, while in Unity it turns false once the world is disposed.
        /// </summary>
        public bool IsCreated => true;
        public EntityManager EntityManager { get; }

        public T GetExistingSystemManaged<T>() where T : ComponentSystemBase
            => systems.TryGetValue(typeof(T), out var system) ? (T)system : null;

        public T GetOrCreateSystemManaged<T>() where T : ComponentSystemBase, new()
        {
            if (GetExistingSystemManaged<T>() is T existing) return existing;
            var system = new T { World = this };
            systems[typeof(T)] = system;
            return system;
        }
    }

    public sealed unsafe class EntityManager
    {
        private sealed class Record
        {
            public int Version;
            public readonly Dictionary<int, IntPtr> Data = new();
            public readonly Dictionary<int, object> Buffers = new();
        }

        // Slot 0 stays empty, so no live entity equals Entity.Null.
        private readonly List<Record> records = new() { null };

        public Entity CreateEntity()
        {
            records.Add(new Record { Version = 1 });
            return new Entity { Index = records.Count - 1, Version = 1 };
        }

        public bool Exists(Entity e) => Find(e) != null;

        public bool HasComponent(Entity e, ComponentType type) => Holds(e, type.TypeIndex);

        public void AddComponentData<T>(Entity e, T data) where T : struct
        {
            var record = Get(e);
            int index = TypeManager.IndexOf(typeof(T));
            if (!record.Data.TryGetValue(index, out var memory))
                record.Data[index] = memory = Marshal.AllocHGlobal(Marshal.SizeOf<T>());
            Marshal.StructureToPtr(data, memory, false);
        }

        public T GetComponentData<T>(Entity e) where T : struct
            => Marshal.PtrToStructure<T>(Component(e, TypeManager.IndexOf(typeof(T))));

        public void* GetComponentDataRawRO(Entity e, int typeIndex) => (void*)Component(e, typeIndex);

        public void SetComponentDataRaw(Entity e, int typeIndex, void* data, int size)
            => Buffer.MemoryCopy(data, (void*)Component(e, typeIndex), size, size);

        public DynamicBuffer<T> AddBuffer<T>(Entity e) where T : struct
        {
            var items = new List<T>();
            Get(e).Buffers[TypeManager.IndexOf(typeof(T))] = items;
            return new DynamicBuffer<T>(items);
        }

        /// <summary>
        /// isReadOnly is ignored here, while Unity uses it to request read-only access to the
        /// buffer.
        /// </summary>
        public DynamicBuffer<T> GetBuffer<T>(Entity e, bool isReadOnly = false) where T : struct
        {
            var buffer = default(DynamicBuffer<T>);
            if (!TryGetBuffer(e, ref buffer)) throw new ArgumentException($"{e} has no buffer of {typeof(T).Name}.");
            return buffer;
        }

        public bool TryGetBuffer<T>(Entity e, ref DynamicBuffer<T> buffer) where T : struct
        {
            if (Find(e) is not Record record || !record.Buffers.TryGetValue(TypeManager.IndexOf(typeof(T)), out var items))
                return false;
            buffer = new DynamicBuffer<T>((List<T>)items);
            return true;
        }

        public EntityQuery CreateEntityQuery(ref EntityQueryBuilder builder) => new(this, builder.All.ToArray());

        public void DestroyEntity(Entity e)
        {
            var record = Get(e);
            foreach (var memory in record.Data.Values) Marshal.FreeHGlobal(memory);
            // The slot is emptied for good and never reused, and versions stay at 1. Unity reuses
            // a destroyed entity's index under a higher version.
            records[e.Index] = null;
        }

        internal IEnumerable<Entity> Alive()
        {
            for (int i = 1; i < records.Count; i++)
                if (records[i] != null) yield return new Entity { Index = i, Version = records[i].Version };
        }

        internal bool Holds(Entity e, int typeIndex)
            => Find(e) is Record record && (record.Data.ContainsKey(typeIndex) || record.Buffers.ContainsKey(typeIndex));

        private Record Find(Entity e)
            => e.Index > 0 && e.Index < records.Count && records[e.Index] is Record r && r.Version == e.Version ? r : null;

        private Record Get(Entity e) => Find(e) ?? throw new ArgumentException($"{e} does not exist.");

        private IntPtr Component(Entity e, int typeIndex)
            => Get(e).Data.TryGetValue(typeIndex, out var memory) ? memory : throw new ArgumentException($"{e} lacks component type {typeIndex}.");
    }
}
