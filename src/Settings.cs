/*
 * Holds the plugin's settings as BepInEx config entries and gives the rest of the code validated,
 * parsed views of them. Init binds every entry into the config file, including eleven per-tier
 * weapon radius and durability pairs, and then fills the All and Tiers tables used by the admin
 * chat commands. Readers call the accessors (keyword lists, fertilizer list, per-tier radius and
 * durability, credits per tick), which read the live Value each time, so a change from the file or
 * from TrySet takes effect on the next call. Init must run before any accessor, since every entry
 * field stays null until it does.
 */
using System;
using System.Collections.Generic;
using BepInEx.Configuration;
using NightBloom.Logic;

namespace NightBloom;

internal static class Settings
{
    // -----------------------------------------------------------------------
    // SECTION 0 - GENERAL
    // -----------------------------------------------------------------------
    public static ConfigEntry<bool> Enabled;
    public static ConfigEntry<bool> Notifications;
    public static ConfigEntry<bool> HarvestTrees;
    public static ConfigEntry<string> Language;

    // SECTION 1 - CHESTS: names that make a chest a Fertilizer / Harvest chest
    public static ConfigEntry<string> ControllerChestKeywords;
    public static ConfigEntry<string> HarvestChestKeywords;

    // SECTION 2 - CONSUMPTION
    public static ConfigEntry<string> FertilizerItems;
    /// <summary>
    /// Declared under Consumption but bound in the "0 - General" section by Init.
    /// </summary>
    public static ConfigEntry<int>    HarvestReportMinutes;
    public static ConfigEntry<float>  ConsumeIntervalSeconds;
    public static ConfigEntry<float>  ConsumeAmountPerInterval;

    // SECTION 3 - GROWTH
    public static ConfigEntry<float> GrowthSpeedMultiplier;

    // SECTION 5 - RADIUS
    public static ConfigEntry<float> NoWeaponRadius;
    public static ConfigEntry<float> ChestLinkRadius;

    // SECTION 6 - PER-TIER WEAPON SETTINGS (base radius / durability per tier 1..11)
    private static readonly ConfigEntry<float>[] tierRadius =
        new ConfigEntry<float>[12];
    private static readonly ConfigEntry<float>[] tierDurability =
        new ConfigEntry<float>[12];

    /// <summary>
    /// Slot 0 is a placeholder so the default for tier t sits at index t.
    /// </summary>
    private static readonly float[] defaultRadius =
        { 0f, 5f, 7f, 10f, 13f, 17f, 21f, 25f, 29f, 33f, 37f, 42f };

    // -----------------------------------------------------------------------
    // Bind all entries.
    // -----------------------------------------------------------------------
    public static void Init(ConfigFile cfg)
    {
        Enabled = cfg.Bind("0 - General", "Enabled", true,
            "Master switch. false = NightBloom does nothing (no harvest, no growth, no fertilizer used).\n" +
            "In game, admins can use .nb on / .nb off.");
        Language = cfg.Bind("0 - General", "Language", "auto",
            "Language of NightBloom's chat messages.\n" +
            "auto = the language of the server machine (English if it is not one of the supported languages).\n" +
            "Supported: en, fr, de, es, pt, it, pl, ru. Each player can pick their own with .nb lang <code>.");
        Notifications = cfg.Bind("0 - General", "Notifications", true,
            "Chat alerts for castle owners who are online: Fertilizer chest empty, weapon broken, Harvest chests full,\n" +
            "no Harvest chest linked. Each player can mute them with .nb notify off.");
        HarvestReportMinutes = cfg.Bind("0 - General", "HarvestReportMinutes", 30,
            new ConfigDescription(
                "Every N minutes, online castle owners get a short summary of what their garden harvested.\n" +
                "0 = never.",
                new AcceptableValueRange<int>(0, 1440)));
        HarvestTrees = cfg.Bind("0 - General", "HarvestTrees", true,
            "true = fully grown castle trees are chopped too (wood and saplings go to the Harvest chests, the tree regrows).\n" +
            "false = only flowers and plants are harvested; decorative trees are left alone.");

        ControllerChestKeywords = cfg.Bind("1 - Chests", "ControllerChestKeywords", "fertilizer,fert",
            "Words that make a chest the Fertilizer chest (not case-sensitive, separated by commas).\n" +
            "Rename a chest so its name contains one of them, e.g. 'Fertilizer'. Put a weapon and Bone or Grave Dust in it.\n" +
            "One Fertilizer chest per castle.");
        HarvestChestKeywords = cfg.Bind("1 - Chests", "HarvestChestKeywords", "harvest",
            "Words that make a chest a Harvest chest (not case-sensitive, separated by commas), e.g. 'Harvest'.\n" +
            "Ripe plants are stored there, nearest chest first. You can have as many as you like.");

        ConsumeIntervalSeconds = cfg.Bind("2 - Consumption", "ConsumeIntervalSeconds", 1.0f,
            "With ConsumeAmountPerInterval: how fast fertilizer credits are used while the garden is working.\n" +
            "1.0 s + 1 credit = 1 credit per second (default). 5.0 s + 1 = 1 credit every 5 s (cheap). 1.0 s + 5 = 5 per second.\n" +
            "Credits are only used on ticks where at least one plant grows faster or is harvested.");
        ConsumeAmountPerInterval = cfg.Bind("2 - Consumption", "ConsumeAmountPerInterval", 1f,
            "Credits used per interval (see ConsumeIntervalSeconds). Default values: Bone = 1 credit, Grave Dust = 2 credits.");

        GrowthSpeedMultiplier = cfg.Bind("3 - Growth", "GrowthSpeedMultiplier", 2.0f,
            "How many times faster castle plants grow while the Fertilizer chest has fertilizer.\n" +
            "1.0 = normal speed, 2.0 = twice as fast (default), 5.0 = five times.");

        FertilizerItems = cfg.Bind("4 - Fertilizers", "FertilizerItems", "Bone:1.0,GraveDust:2.0",
            "Items accepted as fertilizer, as 'Item:Credits' pairs separated by commas. The cheapest items are used first.\n" +
            "Names: Bone, GraveDust. Any other item: use its PrefabGUID number, e.g. Bone:1.0,GraveDust:2.0,1234567890:3.0");

        NoWeaponRadius = cfg.Bind("5 - Radius", "NoWeaponRadius", 5f,
            "Radius in meters when there is no weapon in the Fertilizer chest: plants grow faster there, but nothing is harvested.");
        ChestLinkRadius = cfg.Bind("5 - Radius", "ChestLinkRadius", 45f,
            "Harvest chests must be within this distance (meters) of the Fertilizer chest.");

        // SECTION 6 - per-tier weapon settings
        for (int t = 1; t <= 11; t++)
        {
            // The key is built from the tier name with its spaces removed, so a tier 8 name of
            // "Dark Silver" gives keys "Tier08_DarkSilver_Radius" and
            // "Tier08_DarkSilver_DurabilityLoss".
            string human = KnownPrefabs.TierNames[t];
            string slug  = $"Tier{t:D2}_{human.Replace(" ", "")}";
            // Only tier 1's description carries the full tier list, so it appears once in the file
            // rather than eleven times.
            string tierNote = t == 1 ?
                "\nThe best weapon in the Fertilizer chest sets the harvest radius. Tiers: 01 Bone, 02 Reinforced Bone, 03 Copper,\n" +
                "04 Merciless Copper, 05 Iron, 06 Merciless Iron, 07 Rare Ancestral, 08 Dark Silver, 09 Sanguine, 10 Epic Ancestral, 11 Shadow Matter." : "";
            tierRadius[t]     = cfg.Bind("6 - Per-Tier Weapon Settings", slug + "_Radius",
                defaultRadius[t],
                $"[Tier {t:D2} - {human}] Harvest radius in meters.{tierNote}");
            tierDurability[t] = cfg.Bind("6 - Per-Tier Weapon Settings", slug + "_DurabilityLoss",
                2f,
                $"[Tier {t:D2} - {human}] Durability the weapon loses per plant harvested.");
        }

        // -------------------------------------------------------------------
        // Settings table (admin .nb settings / .nb set)
        // -------------------------------------------------------------------
        All.Clear();
        All.Add(new Entry("Enabled",       "s_Enabled",       Enabled));
        All.Add(new Entry("Language",      "s_Language",      Language));
        All.Add(new Entry("Notifications", "s_Notifications", Notifications));
        // The chat bounds 0..1440 match the AcceptableValueRange given at bind time, so TrySet
        // refuses what BepInEx would refuse.
        All.Add(new Entry("HarvestReport", "s_HarvestReport", HarvestReportMinutes, 0, 1440));
        All.Add(new Entry("HarvestTrees",  "s_HarvestTrees",  HarvestTrees));
        All.Add(new Entry("FertilizerChest", "s_FertilizerChest", ControllerChestKeywords));
        All.Add(new Entry("HarvestChest",    "s_HarvestChest",    HarvestChestKeywords));
        // The lower bound keeps the interval positive, so a chat change cannot set it to zero.
        All.Add(new Entry("ConsumeInterval", "s_ConsumeInterval", ConsumeIntervalSeconds, 0.05, 3600));
        All.Add(new Entry("ConsumeAmount",   "s_ConsumeAmount",   ConsumeAmountPerInterval, 0.01, 10000));
        // A minimum of 1 means the chat command cannot set a multiplier that slows growth; the
        // config file itself has no such bound.
        All.Add(new Entry("GrowthSpeed",     "s_GrowthSpeed",     GrowthSpeedMultiplier, 1, 100));
        All.Add(new Entry("Fertilizers",     "s_Fertilizers",     FertilizerItems));
        All.Add(new Entry("NoWeaponRadius",  "s_NoWeaponRadius",  NoWeaponRadius, 0, 200));
        All.Add(new Entry("LinkRadius",      "s_LinkRadius",      ChestLinkRadius, 1, 300));

        Tiers.Clear();
        for (int t = 1; t <= 11; t++)
        {
            // Tier rows have an empty label key, unlike the rows in All.
            Tiers.Add(new Entry($"T{t:D2}Radius",     "", tierRadius[t],     0, 200));
            Tiers.Add(new Entry($"T{t:D2}Durability", "", tierDurability[t], 0, 10000));
        }
    }

    // -----------------------------------------------------------------------
    // Small settings table: .nb settings / .nb set
    // -----------------------------------------------------------------------
    public sealed record Entry(string Name, string LabelKey, ConfigEntryBase Config,
                               double Min = double.MinValue, double Max = double.MaxValue);

    public static readonly List<Entry> All = new();
    public static readonly List<Entry> Tiers = new();

    public static string[] ControllerKeywords() => Keywords(ControllerChestKeywords.Value);
    public static string[] HarvestKeywords() => Keywords(HarvestChestKeywords.Value);

    /// <summary>
    /// Splits on commas, trims, lowercases with invariant rules and drops empty or repeated parts
    /// while keeping first-seen order, so " Fert, fert ,,Harvest" gives ["fert", "harvest"]; null
    /// or blank text gives an empty array.
    /// </summary>
    public static string[] Keywords(string raw)
    {
        if (string.IsNullOrWhiteSpace(raw)) return Array.Empty<string>();
        var list = new List<string>();
        foreach (var part in raw.Split(','))
        {
            string p = part.Trim().ToLowerInvariant();
            if (p.Length > 0 && !list.Contains(p)) list.Add(p);
        }
        return list.ToArray();
    }

    /// Parsed fertilizer list: items that resolve to a PrefabGUID + credits.
    public static List<FertilizerItem> Fertilizers(List<string> errors = null)
        => Fertilizer.Parse(FertilizerItems.Value, KnownPrefabs.Resolve, errors);

    /// <summary>
    /// A tier outside 1..11 falls back to NoWeaponRadius; a negative configured radius is clamped
    /// to 0, while NoWeaponRadius is returned unclamped.
    /// </summary>
    public static float RadiusForTier(int tier)
        => tier is >= 1 and <= 11 ? Math.Max(0f, tierRadius[tier].Value) : NoWeaponRadius.Value;

    /// <summary>
    /// An out-of-range tier uses 2, the same value as the bound default; negative configured losses
    /// are clamped to 0.
    /// </summary>
    public static float DurabilityLossForTier(int tier)
        => tier is >= 1 and <= 11 ? Math.Max(0f, tierDurability[tier].Value) : 2f;

    /// <summary>
    /// The result depends on the farm tick length as well as the two consumption settings.
    /// </summary>
    public static int CreditsPerTick()
        => Fertilizer.PerTick(ConsumeIntervalSeconds.Value, ConsumeAmountPerInterval.Value, Services.FarmService.TickSeconds);

    // ---- values on screen and from chat -------------------------------------
    public static Entry Find(string name)
    {
        // All is searched before Tiers and the first match wins; a name matches either the short
        // table name or the config key, case-insensitively, so "HarvestReport" and
        // "harvestreportminutes" find the same entry.
        foreach (var e in All)
            if (e.Name.Equals(name, StringComparison.OrdinalIgnoreCase)
                || e.Config.Definition.Key.Equals(name, StringComparison.OrdinalIgnoreCase))
                return e;
        foreach (var e in Tiers)
            if (e.Name.Equals(name, StringComparison.OrdinalIgnoreCase)
                || e.Config.Definition.Key.Equals(name, StringComparison.OrdinalIgnoreCase))
                return e;
        return null;
    }

    /// <summary>
    /// Floats with no fractional part show no decimals and others show two, so 45 shows as 45 and
    /// 2.5 with two decimals; a null value shows as empty text.
    /// </summary>
    public static string Show(Entry e, string lang) => e.Config.BoxedValue switch
    {
        bool b   => Lang.T(lang, b ? "yes" : "no"),
        float f  => Lang.Number(lang, f, f % 1 == 0 ? 0 : 2),
        int i    => Lang.Number(lang, i, 0),
        var v    => v?.ToString() ?? ""
    };

    /// Parse and validate a value for this entry.
    /// valid false = keep the old value; `before` is the value before the change, `error` is shown to the admin.
    public static bool TrySet(Entry e, string raw, out string before, out string error)
    {
        // Captured before any parsing, so the caller gets the old value even when the input is
        // rejected.
        before = e.Config.BoxedValue?.ToString() ?? "";
        error = "";
        raw = (raw ?? "").Trim();
        object parsed;

        var t = e.Config.SettingType;

        if (t == typeof(bool))
        {
            switch (raw.ToLowerInvariant())
            {
                // Yes and no words from several languages are accepted, compared after
                // lowercasing; anything else is refused with the hint "on / off".
                case "true" or "on" or "ja" or "si" or "sí" or "да" or "yes" or "oui" or "sim" or "tak" or "1":
                    parsed = true; break;
                case "nein" or "no" or "off" or "non" or "não" or "nao" or "nie" or "нет" or "false" or "0":
                    parsed = false; break;
                default:
                    error = "on / off"; return false;
            }
        }
        else if (t == typeof(float) || t == typeof(int))
        {
            // Commas become dots before an invariant parse, so "1,5" reads as 1.5, but "1,000"
            // becomes "1.000" and reads as 1. NaN and infinity are refused even though they parse.
            if (!double.TryParse(raw.Replace(',', '.'), System.Globalization.NumberStyles.Float,
                    System.Globalization.CultureInfo.InvariantCulture, out double d) || double.IsNaN(d) || double.IsInfinity(d))
            { error = "number"; return false; }
            // The range is checked before rounding, so for an int entry with max 1440, 1440.4 is
            // refused.
            if (d < e.Min || d > e.Max)
            { error = e.Min.ToString(System.Globalization.CultureInfo.InvariantCulture) + " - " +
                      e.Max.ToString(System.Globalization.CultureInfo.InvariantCulture); return false; }
            // Math.Round rounds halves to the even neighbour by default, so 30.5 stored in an int
            // entry becomes 30.
            parsed = t == typeof(int) ? (object)(int)Math.Round(d) : (float)d;
        }
        else
        {
            // string setting
            if (raw.Length == 0) { error = "text"; return false; }
            // Language accepts "auto" in any case or any code Lang.Normalize recognises.
            if (ReferenceEquals(e.Config, Language) && !raw.Equals("auto", StringComparison.OrdinalIgnoreCase)
                && Lang.Normalize(raw) == null)
            { error = "auto, " + Lang.List(); return false; }
            // A keyword list must leave at least one usable word after Keywords cleans it, so ",
            // ," is refused.
            if ((ReferenceEquals(e.Config, ControllerChestKeywords) || ReferenceEquals(e.Config, HarvestChestKeywords))
                && Keywords(raw).Length == 0)
            { error = "word,word"; return false; }
            if (ReferenceEquals(e.Config, FertilizerItems))
            {
                var errs = new List<string>();
                // Refused if no item parses or if any part reports an error, so one bad pair
                // rejects the whole list; the errors are joined into the hint.
                if (Fertilizer.Parse(raw, KnownPrefabs.Resolve, errs).Count == 0 || errs.Count > 0)
                { error = "Bone:1.0,GraveDust:2.0" + (errs.Count > 0 ? " ≠ " + string.Join(" ", errs) : ""); return false; }
            }
            // A recognised language code is stored in its normalised form; otherwise, which here
            // can only be "auto", the text is kept as typed.
            parsed = ReferenceEquals(e.Config, Language) ? (Lang.Normalize(raw) ?? raw) : raw;
        }

        // Reached only after every check has passed, so a rejected input never touches the stored
        // value.
        e.Config.BoxedValue = parsed;
        return true;
    }
}
