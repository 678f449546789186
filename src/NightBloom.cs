/*
 * Shared server-side plumbing for the mod. Core finds the ECS world named Server, and Runner, a
 * Unity behaviour, calls Core.Pulse every frame. Until setup succeeds, Pulse retries it about once
 * a second; setup initializes Notifier and FarmService and sets Ready, and after that Pulse calls
 * FarmService.TickSafe at its tick interval. ECSExtensions read and write entity components
 * through Core.EntityManager by copying raw struct bytes, so they need a live Server world.
 * KnownPrefabs turns names or numeric strings into prefab GUIDs, and Players keeps each player's
 * language and alert choices in a JSON file under the BepInEx config folder.
 */
using System;

namespace NightBloom;

static class Core
{
	/// <summary>
	/// Cached world. It is set either by the Server getter on first use or by TryInitialize once
	/// setup succeeds.
	/// </summary>
	static Unity.Entities.World server;

	/// <summary>
	/// Becomes true only after every setup step has finished without throwing; Pulse uses it to
	/// switch from retrying setup to ticking the farm.
	/// </summary>
	public static bool Ready { get; private set; }

	public static Unity.Entities.World Server
	{
		get
		{
			// Looked up on first access and then cached. While no world named Server exists, each
			// access scans again and throws, so EntityManager and the ECS extensions fail on a
			// client or before the world is created.
			if (server == null)
			{
				server = GetWorld("Server");
				if (server == null) throw new InvalidOperationException("No Server world: NightBloom runs on a dedicated server.");
			}
			return server;
		}
	}

	public static Unity.Entities.EntityManager EntityManager => Server.EntityManager;
	/// <summary>
	/// Assigned only in TryInitialize, so ServerGameManager and ServerTime throw a
	/// NullReferenceException until then.
	/// </summary>
	public static ProjectM.Scripting.ServerScriptMapper ServerScriptMapper { get; private set; }
	public static ProjectM.Scripting.ServerGameManager ServerGameManager => ServerScriptMapper.GetServerGameManager();
	public static double ServerTime => ServerGameManager.ServerTime;

	public static BepInEx.Logging.ManualLogSource Log => Plugin.Logger;

	/// <summary>
	/// Real seconds since startup: nextTry gates setup attempts and nextTick gates farm ticks.
	/// tries counts only attempts that threw.
	/// </summary>
	static double nextTry;
	static double nextTick;
	static int tries;

	// Called every frame by the behaviour, on the unity update thread.
	public static void Pulse()
	{
		double now = UnityEngine.Time.realtimeSinceStartupAsDouble;
		if (!Ready)
		{
			// Before Ready there is at most one attempt per second: an attempt at 3.4 s sets
			// nextTry to 4.4 s, and the frames in between return here.
			if (now < nextTry) return;
			nextTry = now + 1;
			TryInitialize();
			return;
		}
		// The next tick is scheduled from the current time before the tick runs. A tick that
		// throws therefore still waits a full interval instead of retrying every frame, and a late
		// frame shifts later ticks rather than bunching them. With TickSeconds 5 and a tick at
		// 10.02 s, the next one runs on the first frame at or after 15.02 s.
		if (now < nextTick) return;
		nextTick = now + NightBloom.Services.FarmService.TickSeconds;
		NightBloom.Services.FarmService.TickSafe();
	}

	static void TryInitialize()
	{
		try
		{
			Unity.Entities.World world = GetWorld("Server");
			// A missing world or mapper returns quietly and is not counted; only exceptions
			// advance tries.
			if (world == null || !world.IsCreated) return;
			ProjectM.Scripting.ServerScriptMapper mapper = world.GetExistingSystemManaged<ProjectM.Scripting.ServerScriptMapper>();
			if (mapper == null) return;
			mapper.GetServerGameManager(); // throws if the server script layer is not up yet
			// Core state is stored before the service Init calls, and Ready is set last. If either
			// Init throws, Ready stays false and the whole sequence runs again on the attempt a
			// second later.
			server = world;
			ServerScriptMapper = mapper;
			NightBloom.Services.Notifier.Init();
			NightBloom.Services.FarmService.Init();
			Ready = true;
			Log.LogInfo("[NightBloom] Ready: the castle gardens are checked every 5 s.");
		}
		catch (Exception e)
		{
			// Only every 60th failure is logged, which at one attempt per second is about one line
			// a minute while the server starts.
			if (++tries % 60 == 0) Log.LogInfo("[NightBloom] Waiting for the server world (" + e.GetType().Name + ").");
		}
	}

	static Unity.Entities.World GetWorld(string name)
	{
		// Returns the first world whose name matches exactly, using case-sensitive equality, and
		// null when none does.
		var worlds = Unity.Entities.World.s_AllWorlds.GetEnumerator();
		while (worlds.MoveNext())
		{
			Unity.Entities.World world = worlds.Current;
			if (world != null && world.Name == name) return world;
		}
		return null;
	}
}

public sealed class Runner : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Il2CppInterop uses this IntPtr constructor to build the managed wrapper around the native
	/// object.
	/// </summary>
	public Runner(IntPtr pointer) : base(pointer) { }

	public void Update()
	{
		// Exceptions are logged and swallowed, so one failing frame does not stop later frames
		// from pulsing.
		try { Core.Pulse(); }
		catch (Exception e) { Core.Log.LogError("[NightBloom] " + e); }
	}
}

static class ECSExtensions
{
	/// <summary>
	/// The ComponentType built from T's IL2CPP type supplies the type index. The component is
	/// copied out through a read-only raw pointer, so the returned struct is a separate value that
	/// reaches the entity only through Write.
	/// </summary>
	public static unsafe T Read<T>(this Unity.Entities.Entity entity) where T : struct
	{
		var cType = new Unity.Entities.ComponentType(Il2CppInterop.Runtime.Il2CppType.Of<T>());
		nint native = new IntPtr(Core.EntityManager.GetComponentDataRawRO(entity, cType.TypeIndex));
		return System.Runtime.InteropServices.Marshal.PtrToStructure<T>(native);
	}

	/// <summary>
	/// This writes the struct's bytes back as the entity's component, the reverse of Read.
	/// </summary>
	public static unsafe void Write<T>(this Unity.Entities.Entity entity, T componentData) where T : struct
	{
		var cType = new Unity.Entities.ComponentType(Il2CppInterop.Runtime.Il2CppType.Of<T>());
		// The bytes are pinned with fixed so the pointer stays valid during SetComponentDataRaw.
		// Their length comes from Marshal.SizeOf, so the struct's marshalled layout has to match
		// the native component.
		byte[] bytes = StructureToByteArray(componentData);
		fixed (byte* data = bytes)
			Core.EntityManager.SetComponentDataRaw(entity, cType.TypeIndex, data, bytes.Length);
	}

	/// <summary>
	/// Unlike Read and Write, T carries no struct constraint; only whether the entity has the
	/// component type made from T is checked.
	/// </summary>
	public static bool Has<T>(this Unity.Entities.Entity entity)
	{
		var cType = new Unity.Entities.ComponentType(Il2CppInterop.Runtime.Il2CppType.Of<T>());
		return Core.EntityManager.HasComponent(entity, cType);
	}

	/// <summary>
	/// Passes false as the read-only flag, so the returned buffer can be changed in place and the
	/// changes land on the entity.
	/// </summary>
	public static Unity.Entities.DynamicBuffer<T> ReadBuffer<T>(this Unity.Entities.Entity entity) where T : struct
		=> Core.Server.EntityManager.GetBuffer<T>(entity, false);

	/// <summary>
	/// Marshals through a temporary unmanaged block: the struct is written there, copied into a
	/// managed array of the same size, and the block is then freed.
	/// </summary>
	static byte[] StructureToByteArray<T>(T structure) where T : struct
	{
		int size = System.Runtime.InteropServices.Marshal.SizeOf(structure);
		var buffer = new byte[size];
		nint ptr = System.Runtime.InteropServices.Marshal.AllocHGlobal(size);
		System.Runtime.InteropServices.Marshal.StructureToPtr(structure, ptr, true);
		System.Runtime.InteropServices.Marshal.Copy(ptr, buffer, 0, size);
		System.Runtime.InteropServices.Marshal.FreeHGlobal(ptr);
		return buffer;
	}
}

// Prefab GUIDs by name, tree objects and weapon tiers.
static class KnownPrefabs
{
	/// A numeric GUID as is, else the GUID of a known name; null if neither.
	public static int? Resolve(string nameOrGuid)
	{
		// Null or blank input gives null. Other input is trimmed, so " 42 " resolves to 42.
		if (string.IsNullOrWhiteSpace(nameOrGuid)) return null;
		string key = nameOrGuid.Trim();
		// Numbers are tried before names, and negative values parse too. The name lookup ignores
		// case, so "swordiron" finds the SwordIron entry.
		if (int.TryParse(key, out int guid)) return guid;
		if (All.TryGetValue(key, out int known)) return known;
		return null;
	}

	public static readonly System.Collections.Generic.HashSet<int> TreeObjects = new()
	{
		-49196761, -2048839296, -1189929932, -537615653,
		777325901, -1197770551, -908905881, -2064995974, -100970234,
		-273980168, 293442903, -1096794541, -1855913431, -944801740,
		175502857, 641771841, 1344678052, -1212033469, 371879967,
		2024430086, 1038718515, 890004579, 777625593, 1381537328, 482932713,
		-102069738,
	};

	/// <summary>
	/// The comparer makes every name lookup case-insensitive. Indexer initializers overwrite on a
	/// repeated key, so the last entry for a name wins.
	/// </summary>
	public static readonly System.Collections.Generic.Dictionary<string, int> All = new(StringComparer.OrdinalIgnoreCase)
	{
		// Bone weapons
		["Bone"] = 1821405450,
		["GraveDust"] = -608131642,
		["SwordBone"] = -2085919458,
		["AxeBone"] = -1958888844,
		["MaceBone"] = 1588258447,
		["SpearBone"] = 2038011836,
		["ReaperBone"] = -152327780,
		["SlashersBone"] = -588909332,

		// Reinforced Bone weapons
		["SwordReinforcedBone"] = -796306296,
		["AxeReinforcedBone"] = -1391446205,
		["MaceReinforcedBone"] = -1998017941,
		["SpearReinforcedBone"] = 1244180446,
		["ReaperReinforcedBone"] = 1402953369,
		["SlashersReinforcedBone"] = 926722036,

		// Copper weapons
		["SwordCopper"] = -2037272000,
		["AxeCopper"] = 518802008,
		["MaceCopper"] = -331345186,
		["SpearCopper"] = 1370755976,
		["ReaperCopper"] = 1522792650,
		["SlashersCopper"] = 1499160417,

		// Merciless Copper weapons
		["SwordMercilessCopper"] = -1219959051,
		["AxeMercilessCopper"] = -491969324,
		["MaceMercilessCopper"] = 343324920,
		["SpearMercilessCopper"] = 790210443,
		["ReaperMercilessCopper"] = 1048518929,
		["SlashersMercilessCopper"] = -1042299347,

		// Iron weapons
		["SwordIron"] = -903587404,
		["AxeIron"] = -1579575933,
		["MaceIron"] = -1714012261,
		["SpearIron"] = 1853029976,
		["ReaperIron"] = -2081286944,
		["SlashersIron"] = -314614708,
		["GreatSwordIron"] = -768054337,
		["TwinBladesIron"] = -1122389049,
		["ClawsIron"] = -1333849822,
		["WhipIron"] = -847062445,

		// Merciless Iron weapons
		["SwordMercilessIron"] = -435501075,
		["AxeMercilessIron"] = 198951695,
		["MaceMercilessIron"] = -276593802,
		["SpearMercilessIron"] = 1065194820,
		["ReaperMercilessIron"] = 1778128946,
		["SlashersMercilessIron"] = 866934844,
		["GreatSwordMercilessIron"] = 82781195,
		["TwinBladesMercilessIron"] = -1651990235,
		["ClawsMercilessIron"] = 1748886117,
		["WhipMercilessIron"] = 1393113320,

		// Rare Ancestral weapons
		["SwordRareAncestral"] = 1637216050,
		["AxeRareAncestral"] = 1259464735,
		["MaceRareAncestral"] = 1177597629,
		["SpearRareAncestral"] = 2001389164,
		["ReaperRareAncestral"] = -922125625,
		["SlashersRareAncestral"] = 1930526079,
		["GreatSwordRareAncestral"] = 869276797,
		["TwinBladesRareAncestral"] = -1634108038,
		["ClawsRareAncestral"] = -2060572315,
		["WhipRareAncestral"] = 1705984031,

		// Dark Silver weapons
		["SwordDarkSilver"] = -1455388114,
		["AxeDarkSilver"] = -1130238142,
		["MaceDarkSilver"] = -184713893,
		["SpearDarkSilver"] = -352704566,
		["ReaperDarkSilver"] = 6711686,
		["SlashersDarkSilver"] = 633666898,
		["GreatSwordDarkSilver"] = 674704033,
		["TwinBladesDarkSilver"] = -1595292245,
		["ClawsDarkSilver"] = -1470260175,
		["WhipDarkSilver"] = -960205578,

		// Sanguine weapons
		["SwordSanguine"] = -774462329,
		["AxeSanguine"] = -2044057823,
		["MaceSanguine"] = -126076280,
		["SpearSanguine"] = -850142339,
		["ReaperSanguine"] = -2053917766,
		["SlashersSanguine"] = 1322545846,
		["GreatSwordSanguine"] = 147836723,
		["TwinBladesSanguine"] = -297349982,
		["ClawsSanguine"] = -1777908217,
		["WhipSanguine"] = -655095317,

		// Epic Ancestral weapons
		["SwordEpicAncestral"] = 195858450,
		["AxeEpicAncestral"] = -102830349,
		["MaceEpicAncestral"] = 1994084762,
		["SpearEpicAncestral"] = -1931117134,
		["ReaperEpicAncestral"] = -105026635,
		["SlashersEpicAncestral"] = 821410795,
		["GreatSwordEpicAncestral"] = -1173681254,
		["TwinBladesEpicAncestral"] = 152014105,
		["ClawsEpicAncestral"] = -27238530,
		["WhipEpicAncestral"] = 429323760,
		// Shadow Matter weapons
		["SwordShadowMatter"] = -1215982687,
		["AxeShadowMatter"] = 2100090213,
		["MaceShadowMatter"] = 160471982,
		["SpearShadowMatter"] = 1307774440,
		["ReaperShadowMatter"] = -465491217,
		["SlashersShadowMatter"] = 506082542,
		["GreatSwordShadowMatter"] = 1322254792,
		["TwinBladesShadowMatter"] = -699863795,
		["WhipShadowMatter"] = 567413754,
	};

	// Weapon prefab GUID -> tier (index into TierNames).
	public static readonly System.Collections.Generic.Dictionary<int, int> WeaponTiers = new()
	{
		[-2085919458]=1, [-1958888844]=1, [1588258447]=1, [2038011836]=1, [-152327780]=1, [-588909332]=1,
		[-796306296]=2, [-1391446205]=2, [-1998017941]=2, [1244180446]=2, [1402953369]=2, [926722036]=2,
		[-2037272000]=3, [518802008]=3, [-331345186]=3, [1370755976]=3, [1522792650]=3, [1499160417]=3,
		[-1219959051]=4, [-491969324]=4, [343324920]=4, [790210443]=4, [1048518929]=4, [-1042299347]=4,
		[-903587404]=5, [-1579575933]=5, [-1714012261]=5, [1853029976]=5, [-2081286944]=5, [-314614708]=5,
		[-768054337]=5, [-1122389049]=5, [-1333849822]=5, [-847062445]=5,
		[-435501075]=6, [198951695]=6, [-276593802]=6, [1065194820]=6, [1778128946]=6, [1887724512]=6,
		[866934844]=6, [82781195]=6, [-1651990235]=6, [1748886117]=6, [1393113320]=6,
		[1637216050]=7, [1259464735]=7, [1177597629]=7, [2001389164]=7, [-922125625]=7, [1930526079]=7,
		[869276797]=7, [-1634108038]=7, [-2060572315]=7, [1705984031]=7,
		[-1455388114]=8, [-1130238142]=8, [-184713893]=8, [-352704566]=8, [6711686]=8, [633666898]=8,
		[674704033]=8, [-1595292245]=8, [-1470260175]=8, [-960205578]=8,
		[-774462329]=9, [-2044057823]=9, [-126076280]=9, [-850142339]=9, [-2053917766]=9, [1322545846]=9,
		[147836723]=9, [-297349982]=9, [-1777908217]=9, [-655095317]=9,
		[195858450]=10, [-102830349]=10, [1994084762]=10, [-1931117134]=10, [-105026635]=10, [821410795]=10,
		[-1173681254]=10, [152014105]=10, [-27238530]=10, [429323760]=10, [2106567892]=10, [1239564213]=10,
		[675187526]=10, [-1674680373]=10, [-859437190]=10, [-2068145306]=10, [1570363331]=10, [820408138]=10,
		[601169005]=10, [-996999913]=10, [-671246832]=10,
		[-1215982687]=11, [2100090213]=11, [160471982]=11, [1307774440]=11, [-465491217]=11, [506082542]=11,
		[1322254792]=11, [-699863795]=11, [567413754]=11,
	};

	/// Name of a weapon's tier (empty for tier 0).
	public static readonly string[] TierNames = { "", "Bone", "Reinforced Bone", "Copper", "Merciless Copper", "Iron", "Merciless Iron", "Rare Ancestral", "Dark Silver", "Sanguine", "Epic Ancestral", "Shadow Matter" };
}

static class Players
{
	/// <summary>
	/// Lang stays null until the player picks a language, which means the server default applies.
	/// Alerts defaults to true, including for JSON entries that omit it.
	/// </summary>
	sealed class Pref
	{
		public string Lang { get; set; }
		public bool Alerts { get; set; } = true;
	}

	/// <summary>
	/// Keyed by the player's ulong id. Only players who changed a setting get an entry.
	/// </summary>
	static System.Collections.Generic.Dictionary<ulong, Pref> prefs = new();

	static string FilePath => System.IO.Path.Combine(BepInEx.Paths.ConfigPath, "NightBloom", "players.json");

	public static void Load()
	{
		try
		{
			if (!System.IO.File.Exists(FilePath)) return;
			// Ids are stored as string keys. Entries whose key is not a ulong or whose value is
			// null are dropped, and a read or parse failure keeps the current in-memory choices.
			var raw = System.Text.Json.JsonSerializer.Deserialize<System.Collections.Generic.Dictionary<string, Pref>>(System.IO.File.ReadAllText(FilePath));
			if (raw == null) return;
			prefs = new();
			foreach (var (key, pref) in raw)
				if (ulong.TryParse(key, out ulong id) && pref != null) prefs[id] = pref;
		}
		catch (System.Exception e)
		{
			Core.Log.LogWarning("[NightBloom] players.json unreadable, player choices reset: " + e.Message);
		}
	}

	static void Save()
	{
		try
		{
			System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(FilePath));
			var raw = new System.Collections.Generic.Dictionary<string, Pref>();
			foreach (var (id, pref) in prefs) raw[id.ToString()] = pref;
			// The JSON is written to a .tmp file first and then copied over, so a failed
			// serialization or write leaves the previous players.json intact.
			string tmp = FilePath + ".tmp";
			System.IO.File.WriteAllText(tmp, System.Text.Json.JsonSerializer.Serialize(raw, new System.Text.Json.JsonSerializerOptions { WriteIndented = true }));
			System.IO.File.Copy(tmp, FilePath, true);
			System.IO.File.Delete(tmp);
		}
		catch (System.Exception e)
		{
			Core.Log.LogWarning("[NightBloom] players.json not saved: " + e.Message);
		}
	}

	/// <summary>
	/// An unknown id gets a fresh Pref that is not stored, so reads never add entries.
	/// </summary>
	static Pref Get(ulong id) => prefs.TryGetValue(id, out var p) ? p : new Pref();

	/// Server default language.
	public static string ServerLanguage() => Logic.Lang.Server(Settings.Language.Value);

	/// Messages shown to that player: their own choice, else the server default.
	public static string LanguageOf(ulong id) => Logic.Lang.Normalize(Get(id).Lang) ?? ServerLanguage();
	/// <summary>
	/// True only when Normalize gives a non-null code for the stored value.
	/// </summary>
	public static bool HasOwnLanguage(ulong id) => Logic.Lang.Normalize(Get(id).Lang) != null;
	public static void SetLanguage(ulong id, string code)
	{
		// Creates and stores an entry on the first change. The code is kept exactly as given, and
		// every call rewrites the whole file.
		if (!prefs.TryGetValue(id, out var p)) p = prefs[id] = new Pref();
		p.Lang = code;
		Save();
	}

	/// Wants the private alerts.
	public static bool AlertsOf(ulong id) => Get(id).Alerts;
	public static void SetAlerts(ulong id, bool on)
	{
		// Uses the same create-on-first-change path as SetLanguage, so turning alerts off and back
		// on still leaves an entry.
		if (!prefs.TryGetValue(id, out var p)) p = prefs[id] = new Pref();
		p.Alerts = on;
		Save();
	}
}
