/*
 * Tests the settings layer against the shared server config. Find resolves a name, and TrySet
 * parses raw chat text and range-checks it before storing, returning a short expected-format error
 * on failure. Show formats the stored value in the reader's language. In every tested case a
 * rejected value leaves the old one in place.
 */
using Xunit;

namespace NightBloom.Tests;

[Collection("server")]
public class SettingsTests
{
    public SettingsTests(ServerFixture fixture) => fixture.Reset();

    /// <summary>
    /// Keeps only success and the error text; the previous value that TrySet also reports is
    /// discarded.
    /// </summary>
    static (bool Ok, string Error) Set(string name, string raw)
    {
        bool ok = Settings.TrySet(Settings.Find(name), raw, out _, out var error);
        return (ok, error);
    }

    [Fact]
    public void OnOffTakesTheWordsOfEveryLanguage()
    {
        // On/off words from several languages are accepted in any case. An unknown word fails with
        // "on / off" and changes nothing.
        Assert.True(Set("Notifications", "nein").Ok);
        Assert.False(Settings.Notifications.Value);
        Assert.True(Set("Notifications", "Oui").Ok);
        Assert.True(Settings.Notifications.Value);
        Assert.True(Set("Notifications", "нет").Ok);
        Assert.False(Settings.Notifications.Value);
        Assert.Equal((false, "on / off"), Set("Notifications", "maybe"));
        Assert.False(Settings.Notifications.Value);
    }

    [Fact]
    public void NumbersAreCheckedAgainstTheirRangeThenStored()
    {
        // A comma decimal is accepted. 0 is outside 1–100 and NaN is not a number, so both leave
        // 2.5 in place. The minutes setting rejects 1440.4 as out of range but stores 2.5 as 2.
        Assert.True(Set("GrowthSpeed", "2,5").Ok);
        Assert.Equal(2.5f, Settings.GrowthSpeedMultiplier.Value);
        Assert.Equal((false, "1 - 100"), Set("GrowthSpeed", "0"));
        Assert.Equal((false, "number"), Set("GrowthSpeed", "NaN"));
        Assert.Equal(2.5f, Settings.GrowthSpeedMultiplier.Value);

        Assert.Equal((false, "0 - 1440"), Set("HarvestReport", "1440.4"));
        Assert.True(Set("HarvestReport", "2.5").Ok);
        Assert.Equal(2, Settings.HarvestReportMinutes.Value);
    }

    [Fact]
    public void TextSettingsCheckLanguageChestWordsAndFertilizers()
    {
        var (before, error) = ("", "");
        // "Français" is stored as "fr", and the earlier value "auto" comes back in before. "AUTO"
        // is kept as typed.
        Assert.True(Settings.TrySet(Settings.Find("Language"), "Français", out before, out error));
        Assert.Equal(("auto", "fr"), (before, Settings.Language.Value));
        Assert.True(Set("Language", "AUTO").Ok);
        Assert.Equal("AUTO", Settings.Language.Value);
        Assert.Equal((false, "auto, en, fr, de, es, pt, it, pl, ru"), Set("Language", "klingon"));

        // A keyword list needs at least one non-blank word and is read back trimmed and lowercase.
        // Fertilizer text must parse fully: one unresolvable part rejects the whole value, and the
        // error names that part.
        Assert.Equal((false, "word,word"), Set("HarvestChest", " , "));
        Assert.True(Set("HarvestChest", "Crop, Harvest").Ok);
        Assert.Equal(new[] { "crop", "harvest" }, Settings.HarvestKeywords());

        Assert.Equal((false, "Bone:1.0,GraveDust:2.0 ≠ Nope:2"), Set("Fertilizers", "Bone:1,Nope:2"));
        Assert.Equal((false, "text"), Set("Fertilizers", " "));
        Assert.True(Set("Fertilizers", "GraveDust:3").Ok);
        Assert.Single(Settings.Fertilizers());
    }

    [Fact]
    public void FindTakesShortNamesAndConfigKeys()
    {
        // Lookup ignores case and accepts either the short name or the config key.
        Assert.Same(Settings.Find("GrowthSpeed"), Settings.Find("growthspeedmultiplier"));
        Assert.Equal("GrowthSpeed", Settings.Find("GROWTHSPEED").Name);
        Assert.Same(Settings.Find("T03Radius"), Settings.Find("Tier03_Copper_Radius"));
        Assert.Equal(10f, Settings.Find("t03radius").Config.BoxedValue);
        Assert.Null(Settings.Find("Nope"));
    }

    [Fact]
    public void ShowWritesValuesInTheReadersLanguage()
    {
        // Values are shown in the reader's language: on/off as words, and 2 as "2" but 2.5 in
        // German as "2,50".
        Assert.Equal("oui", Settings.Show(Settings.Find("Enabled"), "fr"));
        Assert.Equal("2", Settings.Show(Settings.Find("GrowthSpeed"), "de"));
        Set("GrowthSpeed", "2.5");
        Assert.Equal("2,50", Settings.Show(Settings.Find("GrowthSpeed"), "de"));
        Assert.Equal("30", Settings.Show(Settings.Find("HarvestReport"), "en"));
        Assert.Equal("fertilizer,fert", Settings.Show(Settings.Find("FertilizerChest"), "en"));
    }
}
