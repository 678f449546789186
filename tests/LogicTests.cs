/*
 * Unit tests for the logic layer, run without a server. They cover fertilizer parsing, planning
 * and credit maths, language lookup and formatting, chat markup helpers, item naming and the
 * per-key throttle. Each test calls static helpers with literal inputs, so the expected strings
 * and numbers double as worked examples of each rule.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using NightBloom.Logic;
using Xunit;

namespace NightBloom.Tests;

public class FertilizerTests
{
    /// <summary>
    /// The ids the resolver returns for the names Bone and GraveDust, as the parse test shows; they
    /// are reused below as stock keys.
    /// </summary>
    const int Bone = 1821405450, GraveDust = -608131642;

    static int? Resolve(string name) => KnownPrefabs.Resolve(name);

    [Fact]
    public void ParseReportsBadPartsAndKeepsTheFirstOfARepeat()
    {
        var errors = new List<string>();
        // Parts are split on commas and trimmed. ":2" has no name, "nocolon" has no value,
        // "Unknown:1" fails the resolver, "77:0" has a zero amount and "78:NaN" has no number, so
        // each is reported as written. The second Bone is dropped without an error, and "123"
        // passes as a raw id with a fractional amount.
        var items = Fertilizer.Parse("Bone:1, :2, nocolon, Unknown:1, Bone:3, 77:0, 78:NaN, GraveDust:2, 123:1.5", Resolve, errors);

        Assert.Equal(new[] { new FertilizerItem(Bone, 1), new FertilizerItem(GraveDust, 2), new FertilizerItem(123, 1.5f) }, items);
        Assert.Equal(new[] { ":2", "nocolon", "Unknown:1", "77:0", "78:NaN" }, errors);
    }

    [Fact]
    public void PlanTakesTheCheapestFirstAndOnlyWholeItems()
    {
        var items = new[] { new FertilizerItem(GraveDust, 2), new FertilizerItem(Bone, 1) };
        var stock = new Dictionary<int, int> { [Bone] = 3, [GraveDust] = 10 };

        // The cheaper Bone (1 credit) goes first: 3 items give 3 credits and leave 2, which one
        // Grave Dust (2 credits) covers, so provided is 5.
        var plan = Fertilizer.Plan(items, g => stock[g], 5, out double provided);
        Assert.Equal(new[] { (Bone, 3), (GraveDust, 1) }, plan);
        Assert.Equal(5, provided);

        stock[Bone] = 0;
        // With no Bone left, a need of 1 still costs a whole Grave Dust, so provided overshoots to
        // 2.
        Assert.Equal(new[] { (GraveDust, 1) }, Fertilizer.Plan(items, g => stock[g], 1, out provided));
        Assert.Equal(2, provided);
        Assert.Empty(Fertilizer.Plan(items, g => stock[g], 0, out _));
    }

    [Fact]
    public void CreditsPerTickRoundUpAndNeverReachZero()
    {
        // Cases traced: (1, 1, 5) gives 5, (1, 5, 5) gives 25, (60, 1, 5) rounds up to 1 instead
        // of 0, and all-zero input still yields 1.
        Assert.Equal(5, Fertilizer.PerTick(1, 1, 5));
        Assert.Equal(25, Fertilizer.PerTick(1, 5, 5));
        Assert.Equal(1, Fertilizer.PerTick(60, 1, 5));
        Assert.Equal(1, Fertilizer.PerTick(0, 0, 5));
        Assert.Equal(100, Fertilizer.SecondsLeft(100, 1, 1, 5));
        // A negative count cannot cancel another item's credits.
        Assert.Equal(6, Fertilizer.Credits(new[] { new FertilizerItem(Bone, 1), new FertilizerItem(GraveDust, 2) }, g => g == Bone ? -5 : 3));
    }
}

public class LangTests
{
    [Fact]
    public void NormalizeKnowsCodesNamesAndRegions()
    {
        // Input is trimmed and matched without regard to case, against both codes and native
        // names. A region after "-" or "_" is dropped. An unsupported language, a leading
        // separator or blank input gives null.
        Assert.Equal("fr", Lang.Normalize(" FR "));
        Assert.Equal("de", Lang.Normalize("Deutsch"));
        Assert.Equal("pt", Lang.Normalize("pt-BR"));
        Assert.Equal("de", Lang.Normalize("de_CH"));
        Assert.Equal("ru", Lang.Normalize("русский"));
        Assert.Null(Lang.Normalize("zh-CN"));
        Assert.Null(Lang.Normalize("-fr"));
        Assert.Null(Lang.Normalize(" "));
    }

    [Fact]
    public void ServerLanguageIsTheSettingElseTheMachineElseEnglish()
    {
        // An explicit setting wins over the machine culture. "auto" takes the culture's language
        // when it is supported, and English otherwise.
        Assert.Equal("de", Lang.Server("de", new CultureInfo("fr-FR")));
        Assert.Equal("fr", Lang.Server("auto", new CultureInfo("fr-CA")));
        Assert.Equal("en", Lang.Server("auto", new CultureInfo("ja-JP")));
    }

    [Fact]
    public void MissingTextsFallBackToEnglishThenToTheKey()
    {
        // An unknown language reads the English table, and an unknown key comes back as the key
        // itself.
        Assert.Equal("NightBloom is turned off on this server.", Lang.T("xx", "disabled"));
        Assert.Equal("NightBloom est désactivé sur ce serveur.", Lang.T("fr", "disabled"));
        Assert.Equal("no_such_key", Lang.T("fr", "no_such_key"));
        // Too few arguments: the template comes back as it is instead of throwing.
        Assert.Equal("Invalid value {0} for {1} ({2}).", Lang.T("en", "set_invalid", "x"));
        Assert.Equal("Сундуков Fertilizer в этом замке: 2. Оставь один, здесь NightBloom на паузе.", Lang.T("ru", "info_duplicate", 2));
    }

    [Fact]
    public void NumbersAndDurationsFollowTheLanguage()
    {
        // Separators follow the language; French groups digits with a no-break space. Asking for 9
        // decimals still yields 3.
        Assert.Equal("1,234.5", Lang.Number("en", 1234.5, 1));
        Assert.Equal("1.234,5", Lang.Number("de", 1234.5, 1));
        Assert.Equal("1\u00A0234,5", Lang.Number("fr", 1234.5, 1));
        Assert.Equal("1.235", Lang.Number("en", 1.23456, 9));

        // Durations round up to whole minutes, with at least one minute even for NaN. 3590 s
        // becomes 60 min and shows as "1 h 00 min", while 3700 s (61.7 min) shows as "1 h 02 min".
        // A full day switches to a phrase.
        Assert.Equal("1 min", Lang.Duration("en", 20));
        Assert.Equal("1 min", Lang.Duration("en", double.NaN));
        Assert.Equal("1 h 00 min", Lang.Duration("en", 3590));
        Assert.Equal("1 h 02 min", Lang.Duration("en", 3700));
        Assert.Equal("1 godz. 02 min", Lang.Duration("pl", 3700));
        Assert.Equal("more than a day", Lang.Duration("en", 86400));
    }
}

public class UiTests
{
    /// <summary>
    /// Strips every angle-bracket tag, so only the visible text is compared.
    /// </summary>
    static string Text(string s) => Regex.Replace(s, "<[^>]+>", "");

    [Fact]
    public void FitSplitsPastTheLimitClosingAndReopeningTags()
    {
        Assert.Equal(new[] { "short" }, Ui.Fit("short", 500));

        string words = string.Join(" ", Enumerable.Range(0, 150).Select(i => "ж" + i));
        string line = Ui.C("Start " + Ui.B(words), Ui.Teal) + " end";
        var parts = Ui.Fit(line, 500).ToList();

        Assert.True(parts.Count > 1);
        // Every part fits the byte limit and the visible text survives the split unchanged. Each
        // part but the last closes the open tags, and each part after the first reopens them in
        // the same order.
        Assert.All(parts, p => Assert.True(Ui.Bytes(p) <= 500));
        Assert.Equal(Text(line), string.Concat(parts.Select(Text)));
        Assert.All(parts.SkipLast(1), p => Assert.EndsWith("</b></color>", p));
        Assert.All(parts.Skip(1), p => Assert.StartsWith("<color=#72e3c8><b>", p));
    }

    [Fact]
    public void BarFillsByFractionAndColoursByLevel()
    {
        // The bar has 12 segments: 0.5 fills 6 green, 0.03 still shows 1 red and 0.25 gives 3
        // orange. NaN fills nothing and 2 is clamped to all 12; the rest is drawn dim.
        Assert.Equal(Ui.C("||||||", Ui.Green) + Ui.C("||||||", Ui.Dim), Ui.Bar(0.5));
        Assert.Equal(Ui.C("|", Ui.Red) + Ui.C("|||||||||||", Ui.Dim), Ui.Bar(0.03));
        Assert.Equal(Ui.C("|||", Ui.Orange) + Ui.C("|||||||||", Ui.Dim), Ui.Bar(0.25));
        Assert.Equal(Ui.C("", Ui.Red) + Ui.C("||||||||||||", Ui.Dim), Ui.Bar(double.NaN));
        Assert.Equal(Ui.C("||||||||||||", Ui.Green) + Ui.C("", Ui.Dim), Ui.Bar(2));
    }
}

public class ItemNamesTests
{
    [Fact]
    public void NamesAreOfficialThenReadableThenTheGuid()
    {
        // Lookup order: the official name in the requested language, then the English name for an
        // unknown language, then a readable prefab name for an unknown id, and finally "#" plus
        // the id.
        Assert.Equal("Rose sanguine", ItemNames.Get(1726420644, "fr"));
        Assert.Equal("Blood Rose", ItemNames.Get(1726420644, "xx", "Item_Whatever"));
        Assert.Equal("Blood Rose", ItemNames.Get(5, "en", "Item_Ingredient_Plant_BloodRose_T02"));
        Assert.Equal("#-5", ItemNames.Get(-5, "en"));

        // The "Item_<category>_" prefix and the tier suffix are dropped. Underscores become single
        // spaces, and a capital that follows a digit starts a new word, while a run like
        // "ABCSword" stays whole.
        Assert.Equal("ABCSword Copper2 Mace", ItemNames.Readable("Item_Weapon_ABCSword__Copper2Mace_T1a"));
        Assert.Equal("Item_Weapon", ItemNames.Readable("Item_Weapon"));
    }

    [Fact]
    public void SummaryRanksCountsAndNamesTheRest()
    {
        // Item 8 has a zero count and never appears. Items are ranked by count, and the tie at 5
        // puts id 7 first. A limit of 2 turns the rest into "+1 more"; the callback names id 7
        // "Seven".
        var counts = new Dictionary<int, int> { [1726420644] = 5, [-1409142667] = 9, [7] = 5, [8] = 0 };

        Assert.Equal("Plant Fibre ×9, #7 ×5, +1 more", ItemNames.Summary(counts, "en", 2));
        Assert.Equal("Fibra de planta ×9, Seven ×5, Rosa de sangre ×5", ItemNames.Summary(counts, "es", 3, g => g == 7 ? "Item_Seven" : null));
    }
}

public class ThrottleTests
{
    [Fact]
    public void AllowsOncePerIntervalAndResets()
    {
        // Each key keeps its last allowed time. A call at 5 is refused, another key is
        // independent, and 10 passes because exactly one interval has gone by.
        var t = new Throttle();
        Assert.True(t.Allow("c:a", 0, 10));
        Assert.False(t.Allow("c:a", 5, 10));
        Assert.True(t.Allow("d:a", 5, 10));
        Assert.True(t.Allow("c:a", 10, 10));
        // A refused call does not move the window.
        Assert.False(t.Allow("c:a", 15, 10));
        Assert.True(t.Allow("c:a", 20, 10));

        // ResetPrefix clears both "c:" keys, so each passes at 21 even though c:b was allowed at
        // 20. "d:a" was last allowed at 5, so it stays blocked at 6 until Reset clears it.
        t.Allow("c:b", 20, 10);
        t.ResetPrefix("c:");
        Assert.True(t.Allow("c:a", 21, 10));
        Assert.True(t.Allow("c:b", 21, 10));
        Assert.False(t.Allow("d:a", 6, 10));

        t.Reset("d:a");
        Assert.True(t.Allow("d:a", 6, 10));
    }
}
