using System;
using System.Collections.Generic;
using System.Globalization;

namespace NightBloom.Logic;

/// <summary>
/// Server locales. The plugin is purely server-side and none of our chat goes
/// through the client's localisation, so the server language is what every
/// player reads - a French server speaks French to everyone. Config beats
/// detection because detection only has the host machine to go on.
/// </summary>
public static class Lang
{
    /// <summary>Order is the index every string table keys on - English stays
    /// first, because index 0 is the fallback for anything unknown.</summary>
    public static readonly string[] Codes = { "en", "fr", "de", "es", "pt", "it", "pl", "ru" };

    /// <summary>
    /// Null, unknown or miscased codes map to 0, so they get English.
    /// </summary>
    public static int Index(string code) => Array.IndexOf(Codes, code) is var i && i >= 0 ? i : 0;

    public static string Normalize(string input)
    {
        if (string.IsNullOrWhiteSpace(input)) return null;
        var t = input.Trim();
        if (Array.IndexOf(Codes, t.ToLowerInvariant()) >= 0) return t.ToLowerInvariant();
        if (aliases.TryGetValue(t, out var mapped)) return mapped;
        // Windows culture names and BCP-47 tags carry a region: "fr-FR", "en-GB".
        var dash = t.IndexOfAny(new[] { '-', '_' });
        // The dash > 0 test means a leading separator can't yield an empty prefix. "de_CH" gives
        // "de", and an unsupported base like "zh-CN" gives null.
        if (dash > 0 && Array.IndexOf(Codes, t[..dash].ToLowerInvariant()) >= 0) return t[..dash].ToLowerInvariant();
        return null;
    }

    /// <summary>The server's language: config when it names something we
    /// speak, otherwise the host's. Either way English catches what is left,
    /// because an unknown language must never blank a notice.</summary>
    public static string Server(string configured, CultureInfo machine = null)
    {
        var c = Normalize(configured);
        if (c != null) return c;
        var m = machine ?? CultureInfo.CurrentUICulture;
        // The two-letter name comes first, and the full culture name is only a second try. Any
        // language outside Codes ends as "en".
        return Normalize(m.TwoLetterISOLanguageName) ?? Normalize(m.Name) ?? "en";
    }

    /// <summary>Every intelligible spelling of a language, native name
    /// included, so an operator filling in config is not expected to know ISO
    /// codes.</summary>
    static readonly Dictionary<string, string> aliases = new(StringComparer.OrdinalIgnoreCase)
    {
        ["english"] = "en",    ["anglais"] = "en",   ["en-us"] = "en", ["en-gb"] = "en",
        ["french"]  = "fr",    ["français"] = "fr",  ["francais"] = "fr", ["fr-fr"] = "fr", ["fr-ca"] = "fr", ["fr-be"] = "fr",
        ["german"]  = "de",    ["deutsch"] = "de",   ["allemand"] = "de", ["de-de"] = "de", ["de-at"] = "de", ["de-ch"] = "de",
        ["spanish"] = "es",    ["español"] = "es",   ["espanol"] = "es", ["espagnol"] = "es", ["latam"] = "es", ["es-es"] = "es", ["es-mx"] = "es",
        ["portuguese"] = "pt", ["português"] = "pt", ["portugues"] = "pt", ["brazilian"] = "pt", ["pt-br"] = "pt", ["pt-pt"] = "pt", ["br"] = "pt",
        ["italian"] = "it",    ["italiano"] = "it",  ["italien"] = "it", ["it-it"] = "it",
        ["polish"]  = "pl",    ["polski"] = "pl",    ["polonais"] = "pl", ["pl-pl"] = "pl",
        ["russian"] = "ru",    ["русский"] = "ru",   ["russe"] = "ru", ["ru-ru"] = "ru",
    };

    /// <summary>Native name for the language shelf, so a player choosing theirs
    /// reads it in their own tongue rather than a label naming a language they
    /// don't speak yet.</summary>
    public static string NativeName(string code) =>
        Strings.LanguageNames[Index(code)];

    /// <summary>The supported codes, comma-separated.</summary>
    public static string List() => string.Join(", ", Codes);

    /// <summary>One string by key, falling back to English and then to the key
    /// itself - a missing translation must show something legible, not throw on
    /// a hot notification path.</summary>
    public static string T(string code, string key, params object[] args)
    {
        if (!Strings.Table.TryGetValue(key, out var row)) return key;
        var i = Index(code);
        // A row shorter than Codes, or an empty cell, falls back to the English column.
        var fmt = i < row.Length && !string.IsNullOrEmpty(row[i]) ? row[i] : row[0];
        if (args.Length == 0) return fmt;
        // Invariant formatting, so any localised number must come from Number() already formatted.
        // A template whose placeholders don't match args comes back unformatted instead of
        // throwing.
        try { return string.Format(CultureInfo.InvariantCulture, fmt, args); }
        catch (FormatException) { return fmt; }
    }

    /// <summary>
    /// A number the way the player's language writes one: a decimal comma and a
    /// non-breaking-space or period thousands separator where the language uses
    /// them, a period and comma elsewhere.
    /// </summary>
    public static string Number(string code, double value, int decimals = 0)
    {
        var n = (NumberFormatInfo)CultureInfo.InvariantCulture.NumberFormat.Clone();
        switch (code)
        {
            case "fr" or "ru" or "pl":
                n.NumberDecimalSeparator = ",";
                n.NumberGroupSeparator = "\u00A0";
                break;
            case "de" or "es" or "it" or "pt":
                n.NumberDecimalSeparator = ",";
                n.NumberGroupSeparator = ".";
                break;
        }
        // Decimals are clamped to 0..3. For 1234.5 with one decimal, "de" gives "1.234,5" and "en"
        // gives "1,234.5".
        return value.ToString("N" + Math.Clamp(decimals, 0, 3), n);
    }

    /// <summary>Seconds as whole rounded minutes, or hours and minutes, in the
    /// given language; a day or more gets its own wording.</summary>
    public static string Duration(string code, double seconds)
    {
        // NaN and negative inputs count as zero, and the Math.Max below then shows them as one
        // minute. Positive infinity passes through and falls into the day-or-more wording.
        if (double.IsNaN(seconds) || seconds < 0) seconds = 0;
        if (seconds >= 86400) return T(code, "dur_long");
        // Round before choosing the branch, so 3590 s becomes 60 minutes and takes the hours form
        // rather than showing "60" minutes.
        var r = (int)Math.Round(seconds / 60.0);
        // 3700 s rounds to r = 62, which gives 1 and "02". Minutes arrive pre-padded as a string,
        // so the template does no number formatting.
        return r < 60 ? T(code, "dur_m", Math.Max(1, r)) : T(code, "dur_hm", r / 60, (r % 60).ToString("00", CultureInfo.InvariantCulture));
    }
}
