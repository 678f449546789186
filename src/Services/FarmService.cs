using System.Collections.Generic;
using System.Linq;
using Il2CppInterop.Runtime;
using NightBloom.Logic;
using ProjectM;
using ProjectM.CastleBuilding;
using ProjectM.Scripting;
using ProjectM.Shared;
using Stunlock.Core;
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using Unity.Transforms;

namespace NightBloom.Services;

/// <summary>
/// Castle farms: chest-linked harvest, faster growth, fertilizer credits,
/// per-castle alerts and harvest reports.
/// </summary>
internal static class FarmService
{
    public const float TickSeconds = 5f;
    private const int MaxHarvestPerTick = 40;
    private const int MaxGrowPerTick = 50;

    /// <summary>The external inventory attached to the controller chest.</summary>
    private static readonly PrefabGUID ExternalInventoryGuid = new(1183666186);

    private static EntityQuery storages;
    private static EntityQuery ready;
    private static EntityQuery growing;

    private static readonly Throttle alerts = new();
    private static readonly Dictionary<long, Farm> farms = new();
    private static readonly Dictionary<string, double> logged = new();

    /// <summary>One farm per castle: a castle's stock only feeds its own plants, and its
    /// harvest report only goes to its own members.</summary>
    internal sealed class Farm
    {
        public long Key;
        public Entity Controller;
        public Entity Team;
        public Entity Heart;
        public Entity Owner;

        /// <summary>Each alert only fires once per run out of credits / broken weapon, re-warning after a while.</summary>
        public bool Empty, Broken, Full, NoChest;

        /// <summary>Two controller chests share one castle. Work pauses until only one is left,
        /// otherwise both would harvest and both would consume fertilizer for the same plants.</summary>
        public bool Duplicate;
        public int DuplicateCount;

        public long PlantsHarvested;

        public readonly Dictionary<int, int> Items = new();
        public readonly Dictionary<int, int> SinceReport = new();
        public double NextReport;
        public int ReportMinutes;
    }

    public static void Init() => BuildQueries();

    private static double Now => UnityEngine.Time.realtimeSinceStartupAsDouble;

    /// <summary>Catch everything so a bad tick can never kill the scheduler.</summary>
    public static void TickSafe()
    {
        try { if (Settings.Enabled.Value) Tick(); }
        catch (System.Exception ex) { LogOnce("tick:" + ex.GetType().Name + ex.Message, "[NightBloom] Tick error: " + ex); }
    }

    /// <summary>The same condition recurring every few seconds must not spam the log and the chat.</summary>
    private static void LogOnce(string key, string message, bool warning = true)
    {
        // One message per key every 600 s. Tick errors key on type plus message, so different
        // errors each get logged.
        if (logged.TryGetValue(key, out var at) && Now - at < 600)
            return;
        logged[key] = Now;

        if (warning)
            Core.Log.LogWarning(message);
        else
            Core.Log.LogInfo(message);
    }

    private static void BuildQueries()
    {
        var em = Core.EntityManager;

        // IncludeDisabled also brings disabled entities into all three queries.
        var builder = new EntityQueryBuilder(Allocator.Temp)
            .AddAll(new ComponentType(Il2CppType.Of<PrefabGUID>(), ComponentType.AccessMode.ReadWrite))
            .AddAll(new ComponentType(Il2CppType.Of<Translation>(), ComponentType.AccessMode.ReadWrite))
            .AddAll(new ComponentType(Il2CppType.Of<InventoryRouteParent>(), ComponentType.AccessMode.ReadWrite))
            .AddAll(new ComponentType(Il2CppType.Of<AttachedBuffer>(), ComponentType.AccessMode.ReadWrite))
            .WithOptions(EntityQueryOptions.IncludeDisabled);
        storages = em.CreateEntityQuery(ref builder);
        builder.Dispose();

        builder = new EntityQueryBuilder(Allocator.Temp)
            .AddAll(new ComponentType(Il2CppType.Of<NetworkedSpawnChainChild>(), ComponentType.AccessMode.ReadWrite))
            .AddAll(new ComponentType(Il2CppType.Of<YieldResourcesOnDamageTaken>(), ComponentType.AccessMode.ReadWrite))
            .AddAll(new ComponentType(Il2CppType.Of<Translation>(), ComponentType.AccessMode.ReadWrite))
            .WithOptions(EntityQueryOptions.IncludeDisabled);
        ready = em.CreateEntityQuery(ref builder);
        builder.Dispose();

        builder = new EntityQueryBuilder(Allocator.Temp)
            .AddAll(new ComponentType(Il2CppType.Of<AutoChainInstanceData>(), ComponentType.AccessMode.ReadWrite))
            .AddAll(new ComponentType(Il2CppType.Of<CastleHeartConnection>(), ComponentType.AccessMode.ReadWrite))
            .AddAll(new ComponentType(Il2CppType.Of<Translation>(), ComponentType.AccessMode.ReadWrite))
            .WithOptions(EntityQueryOptions.IncludeDisabled);
        growing = em.CreateEntityQuery(ref builder);
        builder.Dispose();
    }

    private static void Tick()
    {
        // Temp arrays must not outlive this call. The finally block disposes them on every path,
        // including the early return when no fertilizer resolves.
        var all = storages.ToEntityArray(Allocator.Temp);
        var readyArr = ready.ToEntityArray(Allocator.Temp);
        var growingArr = growing.ToEntityArray(Allocator.Temp);

        try
        {
            var controllerWords = Settings.ControllerKeywords();
            var harvestWords = Settings.HarvestKeywords();
            var missing = new List<string>();
            var ferts = Settings.Fertilizers(missing);

            if (missing.Count > 0)
                LogOnce("ferts", "[NightBloom] FertilizerItems: ignored entries " + string.Join(", ", missing) + " (use Bone, GraveDust or a PrefabGUID).");

            // no fertilizer item resolved means nothing to consume or show
            if (ferts.Count == 0)
                return;

            // One pass over every storage chest instead of one over all of them per farm.
            var named = new Dictionary<long, List<Entity>>();
            for (var i = 0; i < all.Length; i++)
            {
                if (!IsNamed(all[i], controllerWords))
                    continue;

                var castle = CastleKey(all[i]);
                if (!named.TryGetValue(castle, out var list))
                    named[castle] = list = new List<Entity>();
                list.Add(all[i]);
            }

            var seen = new HashSet<long>();
            foreach (var (castle, chests) in named)
            {
                seen.Add(castle);

                var f = farms.TryGetValue(castle, out var existing)
                    ? existing
                    : farms[castle] = new Farm { Key = castle };

                // The first matching chest in query order identifies the farm. With duplicates,
                // the team, heart and owner come from that chest.
                Identify(f, chests[0]);

                // Two controller chests in one castle: pause until one is left, and say so.
                var duplicated = chests.Count > 1;
                f.DuplicateCount = chests.Count;
                // The alert is raised before the pause, so players hear why their castle stopped.
                // A later tick with one chest clears the flag through Alert.
                Alert(f, ref f.Duplicate, duplicated, "duplicate", 30 * 60.0, lang => Lang.T(lang, "info_duplicate", chests.Count));

                if (duplicated)
                {
                    LogOnce("dup:" + castle, $"[NightBloom] {chests.Count} Fertilizer chests in the same castle ({castle}): paused there until only one is left.");
                    continue;
                }

                Process(f, chests[0], all, readyArr, growingArr, harvestWords, ferts);
            }

            // No controller chest in a castle any more: stop announcing about it.
            foreach (var (castle, f) in farms)
                if (!seen.Contains(castle))
                {
                    // The Farm object is kept, so session totals survive the chest being removed.
                    // Only the alert flags and throttles are cleared, so a returning chest
                    // announces at once.
                    f.Empty = f.Broken = f.Full = f.NoChest = f.Duplicate = false;
                    alerts.ResetPrefix(castle + ":");
                }
        }
        finally
        {
            all.Dispose();
            readyArr.Dispose();
            growingArr.Dispose();
        }
    }

    private static void Identify(Farm f, Entity controller)
    {
        f.Controller = controller;
        f.Team = TeamOf(controller);
        f.Heart = HeartOf(controller);
        f.Owner = Entity.Null;

        if (f.Heart != Entity.Null && Core.EntityManager.Exists(f.Heart) && f.Heart.Has<UserOwner>())
            f.Owner = f.Heart.Read<UserOwner>().Owner.GetEntityOnServer();
    }

    private static void Process(Farm f, Entity controller, NativeArray<Entity> all, NativeArray<Entity> readyArr,
        NativeArray<Entity> growingArr, string[] harvestKw, List<FertilizerItem> ferts)
    {
        // Without the external inventory nothing happens for this castle: no alerts and no report.
        if (!TryGetExternalInventory(controller, out var inv))
            return;

        // total credits over every fertilizer
        int countOf(int guid) => ItemCount(inv, guid);
        var total = Fertilizer.Credits(ferts, countOf);

        Alert(f, ref f.Empty, total < 0.01, "empty", 2 * 3600.0, lang => Lang.T(lang, "alert_empty"));

        // An empty controller stops here, before growth, harvest and the report. The report timer
        // does not advance until fertilizer returns.
        if (total < 0.01)
            return;

        var center = controller.Read<Translation>().Value.xz;
        var weapon = BestWeapon(inv, out var tier, out var onlyBroken, out _);

        Alert(f, ref f.Broken, weapon == Entity.Null && onlyBroken, "broken", 2 * 3600.0, lang => Lang.T(lang, "alert_broken"));

        // no weapon, broken weapon: the plants still grow, only a bare hand does not harvest
        var radius = weapon != Entity.Null ? Settings.RadiusForTier(tier) : Settings.NoWeaponRadius.Value;

        // RipeChains runs before Grow so that chains already carrying ripe plants are not sped up.
        // Growth also happens without a weapon, using NoWeaponRadius.
        var grown = Grow(f, center, radius, growingArr, RipeChains(f, center, radius, readyArr));

        var harvested = 0;
        var noChest = false;
        var full = false;

        // A bare hand never harvests. NoChest is only raised when a weapon is present, no output
        // chest is linked, and something ripe is in range.
        if (weapon != Entity.Null)
        {
            var outputs = LinkedHarvestChests(controller, f.Team, all, harvestKw, Settings.ChestLinkRadius.Value);

            if (outputs.Count > 0)
                harvested = Harvest(f, center, radius, outputs, readyArr, out full);
            else
                noChest = CountReady(f, center, radius, readyArr) > 0;
        }

        Alert(f, ref f.Full, full, "full", 60 * 60.0, lang => Lang.T(lang, "alert_full"));
        Alert(f, ref f.NoChest, noChest, "nochest", 2 * 3600.0,
            lang => Lang.T(lang, "alert_no_chest", Ui.Command(Keywords(harvestKw)), Lang.Number(lang, Settings.ChestLinkRadius.Value, 0)));

        // Fertilizer is only spent on ticks where at least one plant was sped up or harvested. An
        // idle farm keeps its stock.
        if (grown > 0 || harvested > 0)
        {
            var plan = Fertilizer.Plan(ferts, countOf, Settings.CreditsPerTick(), out _);

            foreach (var (fert, amount) in plan)
                ConsumeItem(inv, new PrefabGUID(fert), amount);
        }

        // only plants actually worked cost durability, paid in one step after the harvest
        if (weapon != Entity.Null && harvested > 0)
            ConsumeDurability(weapon, harvested * Settings.DurabilityLossForTier(tier));

        Report(f);
    }

    private static void Alert(Farm f, ref bool flag, bool active, string kind, double remind, System.Func<string, string> make)
    {
        var key = f.Key + ":" + kind;

        if (!active)
        {
            flag = false;
            return;
        }

        // Announce when the castle newly goes into this state, then every `remind` seconds instead
        // of once per tick. A state change must not wait for a reminder that was already sent.
        if (!flag)
            alerts.Reset(key);
        // The flag is set before the throttle check, so a state that is still active is not
        // treated as new on the next tick.
        flag = true;

        // The throttle key is "castle:kind". This must stay in step with the "castle:" prefix that
        // Tick resets when a castle loses its controller.
        if (!alerts.Allow(key, Now, remind))
            return;

        // An alert: held back while Notifications is off, unlike the harvest report.
        var told = Notifier.ToCastle(f.Team, f.Owner, lang => Ui.Warn(make(lang)), alert: true);
        LogOnce(key, $"[NightBloom] Castle {f.Key}: {kind} (told {told} online player(s)).", false);
    }

    private static void Report(Farm f)
    {
        var minutes = Settings.HarvestReportMinutes.Value;

        if (minutes <= 0)
        {
            f.SinceReport.Clear();
            f.NextReport = 0;
            f.ReportMinutes = 0;
            return;
        }

        // Shortening the interval must not have to wait out the old, longer one first.
        if (f.ReportMinutes != minutes && f.NextReport != 0)
            f.NextReport = System.Math.Min(f.NextReport, Now + minutes * 60.0);
        // If the interval drops from 30 to 5 minutes while a report is due in 20, the report moves
        // to 5 minutes from now. Lengthening the interval does not delay a report that is already
        // scheduled.
        f.ReportMinutes = minutes;

        // NextReport 0 means nothing is scheduled. The first call only sets the timer, so the
        // first report comes one full interval later.
        if (f.NextReport == 0)
        {
            f.NextReport = Now + minutes * 60.0;
            return;
        }

        if (Now < f.NextReport)
            return;

        f.NextReport = Now + minutes * 60.0;

        // Even an empty period restarts the timer. No message is sent.
        if (f.SinceReport.Count == 0)
            return;

        // The batch is copied before clearing so the report text is built from a snapshot.
        var batch = new Dictionary<int, int>(f.SinceReport);
        f.SinceReport.Clear();

        // That castle's team only.
        Notifier.ToCastle(f.Team, f.Owner,
            lang => Ui.C(Lang.T(lang, "report", Ui.C(ItemNames.Summary(batch, lang, 4, InternalName), Ui.Green)), Ui.White),
            alert: false);
    }

    /// <summary>
    /// Brings forward the next growth stage of every growing plant of the castle within the
    /// radius, by the extra time the speed multiplier gives per tick. Set the multiplier to 1
    /// to turn this off.
    /// </summary>
    private static int Grow(Farm f, float2 center, float radius, NativeArray<Entity> arr, HashSet<long> ripe)
    {
        var multiplier = System.Math.Max(1f, Settings.GrowthSpeedMultiplier.Value);
        // A multiplier of 1 or less gives 0 s, and Grow returns 0 without touching any plant. This
        // assumes one call every TickSeconds.
        double seconds = TickSeconds * (multiplier - 1f);

        if (seconds <= 0 || f.Heart == Entity.Null)
            return 0;

        var now = Core.ServerTime;
        var changed = 0;

        // At most MaxGrowPerTick plants are changed per tick. Skipped plants do not count towards
        // that limit.
        for (var i = 0; i < arr.Length && changed < MaxGrowPerTick; i++)
        {
            var e = arr[i];

            if (e == Entity.Null || !e.Has<Translation>())
                continue;
            if (math.distance(center, e.Read<Translation>().Value.xz) > radius)
                continue;
            if (HeartOf(e) != f.Heart)
                continue; // another team or castle

            var instance = e.Read<AutoChainInstanceData>();
            if (instance.NextTransitionAttempt <= now)
                continue; // the next stage is already due

            // the chain already carries ripe plants
            if (ripe.Contains(Pack(e)))
                continue;

            // never earlier than just after now
            var shortened = System.Math.Max(now + 0.1, instance.NextTransitionAttempt - seconds);
            // This is the case where the stage is due within 0.1 s. Otherwise, with a multiplier
            // of 3 the pull-forward is 5 × 2 = 10 s, so a stage due 4 s from now moves to now +
            // 0.1.
            if (shortened >= instance.NextTransitionAttempt)
                continue;

            instance.NextTransitionAttempt = shortened;
            e.Write(instance);
            changed++;
        }

        return changed;
    }

    private static bool HarvestableHere(Farm f, Entity e, float2 center, float radius, bool trees)
    {
        if (e == Entity.Null || !Core.EntityManager.Exists(e) || !e.Has<Translation>())
            return false;

        if (math.distance(center, e.Read<Translation>().Value.xz) > radius)
            return false;

        if (!BelongsTo(f, e))
            return false;

        if (!trees && e.Has<PrefabGUID>() && KnownPrefabs.TreeObjects.Contains(e.Read<PrefabGUID>().GuidHash))
            return false;

        return true;
    }

    /// <summary>
    /// The spawn chain this plant belongs to, or <see cref="Entity.Null"/> when it has none.
    /// </summary>
    private static Entity ChainOf(Entity ripe)
    {
        if (!ripe.Has<NetworkedSpawnChainChild>())
            return Entity.Null;

        var chain = ripe.Read<NetworkedSpawnChainChild>().SpawnChain.GetEntityOnServer();
        return chain != Entity.Null && Core.EntityManager.Exists(chain) ? chain : Entity.Null;
    }

    /// <summary>
    /// Whether a plant belongs to the farm. The chain is checked first, then the plant itself:
    /// by castle heart when the farm has one, otherwise by team.
    /// </summary>
    private static bool BelongsTo(Farm f, Entity ripe)
    {
        var chain = ChainOf(ripe);
        // The chain is tested before the plant. The first candidate that carries a heart or team
        // link decides, and a plant with neither never belongs.
        var candidates = chain != Entity.Null ? new[] { chain, ripe } : new[] { ripe };

        foreach (var candidate in candidates)
        {
            // When the farm has a heart, a heart link decides even when the team would match.
            if (f.Heart != Entity.Null && candidate.Has<CastleHeartConnection>())
                return HeartOf(candidate) == f.Heart;

            if (f.Team != Entity.Null && candidate.Has<TeamReference>())
                return TeamOf(candidate) == f.Team;
        }

        return false;
    }

    /// <summary>Chains of harvestable plants that are mature right now.</summary>
    private static HashSet<long> RipeChains(Farm f, float2 center, float radius, NativeArray<Entity> arr)
    {
        var chains = new HashSet<long>();

        for (var i = 0; i < arr.Length; i++)
        {
            if (!HarvestableHere(f, arr[i], center, radius, true))
                continue;

            var chain = ChainOf(arr[i]);
            if (chain != Entity.Null)
                chains.Add(Pack(chain));
        }

        return chains;
    }

    private static int CountReady(Farm f, float2 center, float radius, NativeArray<Entity> arr)
    {
        var trees = Settings.HarvestTrees.Value;
        var count = 0;

        for (var i = 0; i < arr.Length; i++)
            if (HarvestableHere(f, arr[i], center, radius, trees))
                count++;

        return count;
    }

    private static int Harvest(Farm f, float2 center, float radius, List<Entity> outputs, NativeArray<Entity> arr, out bool full)
    {
        full = false;

        var em = Core.EntityManager;
        var sgm = Core.ServerGameManager;
        var trees = Settings.HarvestTrees.Value;
        var done = 0;

        // At most MaxHarvestPerTick plants per tick.
        foreach (var e in arr)
        {
            // At most MaxHarvestPerTick plants are destroyed per tick. Anything left over waits
            // for the next tick.
            if (done >= MaxHarvestPerTick)
                break;

            if (!HarvestableHere(f, e, center, radius, trees))
                continue;

            var yields = default(DynamicBuffer<YieldResourcesOnDamageTaken>);
            if (!em.TryGetBuffer<YieldResourcesOnDamageTaken>(e, ref yields))
                continue;

            // What each yield slot still holds, by slot index.
            var pending = new List<(int Index, PrefabGUID Item, int Amount)>();
            for (var i = 0; i < yields.Length; i++)
            {
                var y = yields[i];
                var take = y.Amount - y.AmountTaken;

                if (take > 0 && y.ItemType.GuidHash != 0)
                    pending.Add((i, y.ItemType, take));
            }

            // A plant with nothing left to give is neither destroyed nor counted against the
            // per-tick limit.
            if (pending.Count == 0)
                continue;

            var position = e.Read<Translation>().Value.xz;
            // The output chests closest to this plant fill first, so each plant can use a
            // different chest order.
            var order = outputs.OrderBy(o => math.distance(position, o.Read<Translation>().Value.xz)).ToList();

            var fitsAll = true;
            var stored = new List<(int Index, int Taken)>();

            foreach (var (index, item, amount) in pending)
            {
                // Store returns the part it could not place. For example, 7 pending with 2
                // unplaced gives `placed` 5.
                var unplaced = Store(sgm, order, item, amount);
                var placed = amount - unplaced;

                if (placed > 0)
                {
                    // Only the stored part is recorded and counted towards the totals, even when
                    // the plant stays. Its slot index lets a later tick pay out just the rest.
                    stored.Add((index, placed));
                    Add(f.Items, item.GuidHash, placed);
                    Add(f.SinceReport, item.GuidHash, placed);
                }

                // Any unplaced amount keeps the plant alive, marks the farm full and ends this
                // tick's harvest.
                if (unplaced > 0)
                    fitsAll = false;
            }

            if (fitsAll)
            {
                // Everything found room: remove the plant.
                DestroyUtility.Destroy(em, e);
                done++;
                f.PlantsHarvested++;
            }
            else
            {
                full = true;

                // The plant stays; mark what was already stored as taken so it is not paid out twice.
                var left = default(DynamicBuffer<YieldResourcesOnDamageTaken>);
                // If nothing was stored, or the plant or its buffer is gone, the buffer is left as
                // it is and the loop stops.
                if (stored.Count <= 0 || !em.Exists(e) || !em.TryGetBuffer<YieldResourcesOnDamageTaken>(e, ref left))
                    break;

                foreach (var (index, placed) in stored)
                {
                    if (index >= left.Length) continue;
                    var y = left[index];
                    // Never past the amount the plant actually carries.
                    y.AmountTaken = System.Math.Min(y.Amount, y.AmountTaken + placed);
                    left[index] = y;
                }
                break;
            }
        }

        return done;
    }

    private static void Add(Dictionary<int, int> d, int key, int amount)
    {
        d.TryGetValue(key, out var current);
        d[key] = current + amount;
    }

    /// <summary>Returns how many of <paramref name="amount"/> could not be stored.</summary>
    private static int Store(ServerGameManager sgm, List<Entity> outputs, PrefabGUID item, int amount)
    {
        var remaining = amount;

        foreach (var chest in outputs)
        {
            if (remaining <= 0)
                break;

            try
            {
                // When adding fails or throws, the remaining amount is unchanged and the next
                // chest is tried. A result of 0 means everything was placed.
                var response = sgm.TryAddInventoryItem(chest, item, remaining);
                if (response.Success)
                    remaining = math.max(0, response.RemainingAmount);
            }
            catch
            {
                // try the next linked chest
            }
        }

        return remaining;
    }

    /// <summary>
    /// The name given to the chest, or empty when it cannot be named.
    /// </summary>
    public static string ChestName(Entity chest)
    {
        if (!chest.Has<NameableInteractable>())
            return string.Empty;

        return chest.Read<NameableInteractable>().Name.ToString();
    }

    /// <summary>A chest counts when its name contains one of the keywords.</summary>
    private static bool IsNamed(Entity chest, string[] keywords)
    {
        // An empty keyword list means no chest counts.
        if (keywords.Length == 0)
            return false;

        var shown = ChestName(chest);
        if (shown.Length == 0)
            return false;

        var name = shown.ToLowerInvariant();
        // The chest name is lower-cased but the keywords are not, so only lower-case keywords can
        // match. Any substring counts, so "harvest" also matches "Harvest 2".
        foreach (var keyword in keywords)
            if (name.Contains(keyword))
                return true;

        return false;
    }

    /// <summary>The keywords, each quoted, or "?" when there are none.</summary>
    public static string Keywords(string[] keywords) => keywords.Length == 0
        ? "?"
        : string.Join(" / ", keywords.Select(k => "'" + k + "'"));

    /// <summary>
    /// Chests of the team within range of the controller whose name matches one of the keywords.
    /// </summary>
    private static List<Entity> LinkedHarvestChests(Entity controller, Entity team, NativeArray<Entity> all, string[] keywords, float range)
    {
        var linked = new List<Entity>();
        var center = controller.Read<Translation>().Value.xz;

        for (var i = 0; i < all.Length; i++)
        {
            var e = all[i];

            if (!e.Has<Translation>() || !IsNamed(e, keywords))
                continue;

            // A null team accepts chests of any team. Distance is measured from the controller in
            // the xz plane.
            if (team != Entity.Null && TeamOf(e) != team)
                continue;

            if (math.distance(center, e.Read<Translation>().Value.xz) > range)
                continue;

            linked.Add(e);
        }

        return linked;
    }

    /// <summary>
    /// The external inventory attached to the controller chest.
    /// </summary>
    private static bool TryGetExternalInventory(Entity chest, out Entity inv)
    {
        inv = Entity.Null;

        var attached = default(DynamicBuffer<AttachedBuffer>);
        if (!Core.EntityManager.TryGetBuffer<AttachedBuffer>(chest, ref attached))
            return false;

        for (var i = 0; i < attached.Length; i++)
        {
            var buf = attached[i];

            // The first attached entry with the external-inventory prefab wins.
            if (buf.PrefabGuid.GuidHash == ExternalInventoryGuid.GuidHash && buf.Entity != Entity.Null)
            {
                inv = buf.Entity;
                return true;
            }
        }

        return false;
    }

    // --- controller inventory access -------------------------------------------------------

    private static int ItemCount(Entity inv, int guid)
    {
        var buf = default(DynamicBuffer<InventoryBuffer>);
        if (!Core.EntityManager.TryGetBuffer<InventoryBuffer>(inv, ref buf))
            return 0;

        int total = 0;

        // Counts are summed over every slot of that item. A missing buffer reads as 0.
        for (var i = 0; i < buf.Length; i++)
            if (buf[i].Amount > 0 && buf[i].ItemType.GuidHash == guid)
                total += buf[i].Amount;

        return total;
    }

    private static void ConsumeItem(Entity inv, PrefabGUID item, int amount)
    {
        if (amount <= 0)
            return;

        var em = Core.EntityManager;

        var buf = default(DynamicBuffer<InventoryBuffer>);
        if (!em.TryGetBuffer<InventoryBuffer>(inv, ref buf))
            return;

        var toDestroy = new List<Entity>();
        var left = amount;

        // Slots are drained from the first one on. If the inventory holds less than the amount,
        // whatever is there is taken without error.
        for (var i = 0; i < buf.Length && left > 0; i++)
        {
            var slot = buf[i];

            if (slot.Amount <= 0 || slot.ItemType.GuidHash != item.GuidHash)
                continue;

            var take = System.Math.Min(slot.Amount, left);
            slot.Amount -= take;
            left -= take;

            if (slot.Amount <= 0)
            {
                var itemEntity = slot.ItemEntity.GetEntityOnServer();

                if (itemEntity != Entity.Null)
                    toDestroy.Add(itemEntity);

                // An emptied slot is reset to default rather than kept with an amount of 0.
                buf[i] = default;
            }
            else
            {
                buf[i] = slot;
            }
        }

        // Destroy the item entities of the emptied slots after the buffer update.
        foreach (var entity in toDestroy)
            DestroyUtility.Destroy(em, entity);
    }

    /// <summary>
    /// The best unbroken weapon in the inventory: highest tier, then most durability left.
    /// Tier comes from the known weapon list or the weapon level. Broken weapons are skipped;
    /// <paramref name="onlyBroken"/> reports whether nothing but broken weapons is slotted.
    /// </summary>
    public static Entity BestWeapon(Entity inv, out int tier, out bool onlyBroken, out Entity broken)
    {
        tier = 0;
        onlyBroken = false;
        broken = Entity.Null;

        var buf = default(DynamicBuffer<InventoryBuffer>);
        if (!Core.EntityManager.TryGetBuffer<InventoryBuffer>(inv, ref buf))
            return Entity.Null;

        var best = Entity.Null;
        var bestDurability = -1f;

        for (var i = 0; i < buf.Length; i++)
        {
            var slot = buf[i];
            if (slot.Amount <= 0)
                continue;

            var item = slot.ItemEntity.GetEntityOnServer();
            if (item == Entity.Null || !item.Has<WeaponLevelSource>())
                continue;

            var guid = item.Read<PrefabGUID>().GuidHash;
            // Weapons not in the known list get their tier from their level divided by 10, rounded
            // and clamped to 1..11. Level 84 gives 8, level 3 gives 1, and level 85 gives 8
            // because halves round to even.
            if (!KnownPrefabs.WeaponTiers.TryGetValue(guid, out var itemTier))
                itemTier = System.Math.Clamp(UnityEngine.Mathf.RoundToInt(item.Read<WeaponLevelSource>().Level / 10f), 1, 11);

            var durability = item.Has<Durability>()
                ? item.Read<Durability>().Value
                : 0f;

            // A weapon without Durability reads as 0 and counts as broken. Only the first broken
            // one is remembered.
            if (durability <= 0)
            {
                if (broken == Entity.Null)
                    broken = item;
                continue;
            }

            // Equal tier: the one with more durability left wins.
            if (itemTier > tier || (itemTier == tier && durability > bestDurability))
            {
                tier = itemTier;
                bestDurability = durability;
                best = item;
            }
        }

        // onlyBroken is true only when no usable weapon was found but at least one broken one was.
        onlyBroken = best == Entity.Null && broken != Entity.Null;
        return best;
    }

    public static (float Current, float Max) DurabilityOf(Entity weapon)
    {
        if (!weapon.Has<Durability>())
            return (0f, 0f);

        var d = weapon.Read<Durability>();
        return (d.Value, d.MaxDurability);
    }

    private static void ConsumeDurability(Entity weapon, float amount)
    {
        if (amount <= 0 || !weapon.Has<Durability>())
            return;

        // The durability cost is the number of plants harvested times the tier's loss. For
        // example, 12 plants at 0.5 each cost 6. The value bottoms out at 0, and BestWeapon then
        // treats the weapon as broken.
        var d = weapon.Read<Durability>();
        d.Value = System.Math.Max(0f, d.Value - amount);
        weapon.Write(d);
    }

    // --- references ------------------------------------------------------------------------

    /// <summary>The entity's team, or <see cref="Entity.Null"/>.</summary>
    public static Entity TeamOf(Entity e) => e.Has<TeamReference>()
        ? (Entity)e.Read<TeamReference>().Value
        : Entity.Null;

    /// <summary>
    /// The castle heart the entity is connected to, or <see cref="Entity.Null"/>.
    /// </summary>
    public static Entity HeartOf(Entity e) => e.Has<CastleHeartConnection>()
        ? e.Read<CastleHeartConnection>().CastleHeartEntity.GetEntityOnServer()
        : Entity.Null;

    /// <summary>Index and version as one key.</summary>
    private static long Pack(Entity e) => ((long)(uint)e.Index << 32) | (uint)e.Version;

    /// <summary>
    /// The castle an entity belongs to: its heart, or its team when it has no castle, or the
    /// entity itself when it carries neither (nothing else to separate it from).
    /// </summary>
    public static long CastleKey(Entity controller)
    {
        var heart = HeartOf(controller);
        // Pack puts the index in the high 32 bits and the version in the low 32. Index 5 with
        // version 2 gives 21474836482.
        if (heart != Entity.Null)
            return Pack(heart);

        var team = TeamOf(controller);
        return team != Entity.Null ? Pack(team) : Pack(controller);
    }

    /// <summary>Prefab names of items by id, read once.</summary>
    private static Dictionary<int, string> prefabNames;

    public static string InternalName(int guid)
    {
        // The cache is filled once. If the lookup fails, the empty dictionary stays and is never
        // retried, so names then come back null.
        if (prefabNames == null)
        {
            prefabNames = new();
            try
            {
                var dict = Core.Server.GetExistingSystemManaged<PrefabCollectionSystem>()?.SpawnableNameToPrefabGuidDictionary;
                if (dict != null)
                    foreach (var kv in dict)
                        if (kv.Key != null && kv.Key.StartsWith("Item_", System.StringComparison.Ordinal))
                            prefabNames[kv.Value.GuidHash] = kv.Key;
            }
            catch (System.Exception ex)
            {
                LogOnce("names", "[NightBloom] Prefab names unavailable: " + ex.Message);
            }
        }

        return prefabNames.TryGetValue(guid, out var name) ? name : null;
    }

    /// <summary>Wiring state for the in-game UI: chest, fertilizer, weapon, ripe plants.</summary>
    public static List<string> Info(Entity character, bool admin, string lang)
    {
        var lines = new List<string> { Ui.Title(Lang.T(lang, "help_header")) };

        if (!Settings.Enabled.Value)
        {
            lines.Add("  " + Ui.Warn(Lang.T(lang, "disabled")));
            return lines;
        }

        if (!character.Has<Translation>())
        {
            lines.Add("  " + Lang.T(lang, "no_position"));
            return lines;
        }

        var center = character.Read<Translation>().Value.xz;
        var team = TeamOf(character);
        var controllerWords = Settings.ControllerKeywords();
        var harvestWords = Settings.HarvestKeywords();

        var all = storages.ToEntityArray(Allocator.Temp);
        var readyArr = ready.ToEntityArray(Allocator.Temp);
        var growingArr = growing.ToEntityArray(Allocator.Temp);

        try
        {
            // the closest Fertilizer chest; admins see every castle
            var controller = Entity.Null;
            var best = float.MaxValue;

            for (var i = 0; i < all.Length; i++)
            {
                var e = all[i];

                if (!IsNamed(e, controllerWords) || !e.Has<Translation>())
                    continue;

                // Admins, and characters without a team, see the nearest controller of any castle.
                if (!admin && team != Entity.Null && TeamOf(e) != team)
                    continue;

                var d = math.distance(center, e.Read<Translation>().Value.xz);

                if (d < best)
                {
                    best = d;
                    controller = e;
                }
            }

            if (controller == Entity.Null)
            {
                lines.Add("  " + Ui.C(Lang.T(lang, "info_none", Ui.Command(Keywords(controllerWords))), Ui.White));
                lines.Add("  " + Ui.C(Lang.T(lang, "help_setup1", Ui.Command("'Fertilizer'")), Ui.Grey));
                lines.Add("  " + Ui.C(Lang.T(lang, "help_setup2", Ui.Command("'Harvest'")), Ui.Grey));
                return lines;
            }

            lines.Add("  " + Ui.C(Lang.T(lang, "info_chest", Ui.Name(ChestName(controller)), Lang.Number(lang, best, 0)), Ui.White));

            // A castle not yet processed by Tick has no Farm. The view then builds a temporary one
            // below and shows no session totals.
            farms.TryGetValue(CastleKey(controller), out var existing);

            if (existing != null && existing.Duplicate)
                lines.Add("  " + Ui.Bad(Lang.T(lang, "info_duplicate", existing.DuplicateCount)));

            // the controller's external inventory holds the fertilizer and the weapons
            if (!TryGetExternalInventory(controller, out var inv))
                return lines;

            int countOf(int guid) => ItemCount(inv, guid);

            // credits, and how long they last with the current settings
            var total = Fertilizer.Credits(Settings.Fertilizers(null), countOf);

            if (total < 0.01)
            {
                lines.Add(Ui.Line(Lang.T(lang, "lbl_fertilizer"), Ui.Bar(0, 12) + "  " + Ui.Bad(Lang.T(lang, "val_empty"))));
            }
            else
            {
                var left = Fertilizer.SecondsLeft(total, Settings.ConsumeIntervalSeconds.Value, Settings.ConsumeAmountPerInterval.Value, TickSeconds);
                // A full bar stands for 7200 s of fertilizer left.
                lines.Add(Ui.Line(Lang.T(lang, "lbl_fertilizer"), Ui.Bar(left / 7200.0, 12) + "  " + Ui.C(Lang.T(lang, "val_credits", Lang.Number(lang, total, 0), Lang.Duration(lang, left)), Ui.White)));
            }

            // weapon and the radius it gives, or why there is none
            var weapon = BestWeapon(inv, out var tier, out var onlyBroken, out var brokenWeapon);
            float radius;

            if (weapon != Entity.Null)
            {
                var (current, max) = DurabilityOf(weapon);
                // A weapon reporting a maximum of 0 shows as full.
                double ratio = max > 0 ? current / max : 1f;
                var guid = weapon.Read<PrefabGUID>().GuidHash;

                lines.Add(Ui.Line(Lang.T(lang, "lbl_weapon"), Ui.Bar(ratio, 12) + "  " + Ui.C(Lang.T(lang, "val_weapon", ItemNames.Get(guid, lang, InternalName(guid)), Lang.Number(lang, ratio * 100, 0)), Ui.White)));
                radius = Settings.RadiusForTier(tier);
            }
            else if (onlyBroken)
            {
                // onlyBroken implies a broken weapon was found, so brokenWeapon is set here.
                var guid = brokenWeapon.Read<PrefabGUID>().GuidHash;
                lines.Add(Ui.Line(Lang.T(lang, "lbl_weapon"), Ui.Bad(Lang.T(lang, "val_weapon_broken", ItemNames.Get(guid, lang, InternalName(guid))))));
                radius = Settings.NoWeaponRadius.Value;
            }
            else
            {
                lines.Add(Ui.Line(Lang.T(lang, "lbl_weapon"), Ui.Warn(Lang.T(lang, "val_weapon_none"))));
                radius = Settings.NoWeaponRadius.Value;
            }

            lines.Add(Ui.Line(Lang.T(lang, "lbl_radius"), Ui.C(Lang.Number(lang, radius, 0) + " m", Ui.White)));

            // output chests and what stands ripe around the controller
            var outputs = LinkedHarvestChests(controller, TeamOf(controller), all, harvestWords, Settings.ChestLinkRadius.Value);
            var chestPos = controller.Read<Translation>().Value.xz;

            if (outputs.Count == 0)
                lines.Add(Ui.Line(Lang.T(lang, "lbl_chests"), Ui.Warn(Lang.T(lang, "val_chests_none", Lang.Number(lang, Settings.ChestLinkRadius.Value, 0), Ui.Command(Keywords(harvestWords))))));
            else
            {
                var names = outputs
                    .OrderBy(o => math.distance(chestPos, o.Read<Translation>().Value.xz))
                    .Take(3)
                    .Select(o => Ui.Name(ChestName(o)) + Ui.C(" " + Lang.Number(lang, math.distance(chestPos, o.Read<Translation>().Value.xz), 0) + " m", Ui.Dim));
                var list = string.Join(Ui.C(", ", Ui.Dim), names);
                if (outputs.Count > 3) list += Ui.C(" " + Lang.T(lang, "report_more", outputs.Count - 3), Ui.Dim);
                lines.Add(Ui.Line(Lang.T(lang, "lbl_chests"), list));
            }

            // ripe and growing plants in range
            var farm = existing ?? new Farm { Team = TeamOf(controller), Heart = HeartOf(controller) };
            if (existing == null) Identify(farm, controller);
            var here = CountReady(farm, chestPos, radius, readyArr);
            var ripe = RipeChains(farm, chestPos, radius, readyArr);
            var grow = 0;

            for (var i = 0; i < growingArr.Length; i++)
            {
                var e = growingArr[i];

                // Growing chains count when they are in range, on the farm's heart, and carry no
                // ripe plants.
                if (e.Has<Translation>()
                    && math.distance(chestPos, e.Read<Translation>().Value.xz) <= radius
                    && HeartOf(e) == farm.Heart
                    && !ripe.Contains(Pack(e)))
                    grow++;
            }

            lines.Add(Ui.Line(Lang.T(lang, "lbl_plants"), Ui.C(Lang.T(lang, "val_plants", Ui.C(here.ToString(), Ui.Green), Ui.C(grow.ToString(), Ui.Teal)), Ui.White)));

            // growth rate now in effect
            lines.Add(Ui.Line(Lang.T(lang, "lbl_growth"), Ui.C("×" + Lang.Number(lang, System.Math.Max(1f, Settings.GrowthSpeedMultiplier.Value), 1), Ui.White)));

            if (existing != null && existing.Full)
                lines.Add("  " + Ui.Warn(Lang.T(lang, "info_full")));

            // session totals
            if (existing == null || existing.PlantsHarvested == 0)
                lines.Add(Ui.Line(Lang.T(lang, "lbl_session"), Ui.C(Lang.T(lang, "val_nothing"), Ui.Dim)));
            else
            {
                lines.Add(Ui.Line(Lang.T(lang, "lbl_session"), Ui.C(Lang.Number(lang, existing.PlantsHarvested, 0), Ui.White) + "  " + Ui.C(ItemNames.Summary(existing.Items, lang, 3, InternalName), Ui.Grey)));
            }
        }
        finally
        {
            all.Dispose();
            readyArr.Dispose();
            growingArr.Dispose();
        }

        return lines;
    }
}
