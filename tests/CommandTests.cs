/*
 * Tests the nb commands end to end: fixture.Type sends a chat line as a given player and returns
 * the text of the replies. Every test shares the "server" collection fixture, whose Reset runs in
 * the constructor, so changes such as alerts off or GrowthSpeed 3 don't carry into the next test.
 * Admin types as the castle owner, who is treated as an admin, while the member is not. Expected
 * texts are built with the same Lang.T and Ui helpers the commands use, so the colour markup must
 * match exactly. ConfigFile reads the saved file to check that changes persist.
 */
using System.IO;
using System.Linq;
using NightBloom.Logic;
using Xunit;

namespace NightBloom.Tests;

/// <summary>The .nb commands, typed in chat and handed to the command framework as the server does.</summary>
[Collection("server")]
public class CommandTests
{
    private readonly ServerFixture fixture;
    private readonly Castle castle;

    public CommandTests(ServerFixture fixture)
    {
        this.fixture = fixture;
        // Each test relies on the defaults Reset restores, such as GrowthSpeedMultiplier 2, server
        // notifications on and no language of the owner's own.
        fixture.Reset();
        castle = fixture.Castle();
    }

    string Admin(string line) => fixture.Type(castle.Owner, line);

    /// <summary>
    /// The file is read again on each access, so it shows what the last Save wrote.
    /// </summary>
    string ConfigFile => File.ReadAllText(fixture.Plugin.Config.ConfigFilePath);

    [Fact]
    public void HelpListsEveryCommand()
    {
        // Help is open to a non-admin member, and it must name every command key in English, the
        // default language.
        var reply = fixture.Type(castle.Member, ".nb help");

        Assert.Contains("Automatic castle garden", reply);
        foreach (var key in new[] { "help_info", "help_lang", "help_notify", "help_settings", "help_set", "help_reload", "help_onoff" })
            Assert.Contains(Lang.T("en", key), reply);
    }

    [Fact]
    public void InfoShowsTheNearestFertilizerChestInTheSendersLanguage()
    {
        // The language is set for the member, who has OwnerId + 1 as id here, so the whole info
        // reply must come out in German.
        Players.SetLanguage(castle.OwnerId + 1, "de");
        var reply = fixture.Type(castle.Member, ".nb info");

        // These expect the German header, a nearest fertilizer chest holding 0, 100 credits with
        // their German duration, and no weapon.
        Assert.Contains(Lang.T("de", "help_header"), reply);
        Assert.Contains(Lang.T("de", "info_chest", Ui.Name("Fertilizer"), "0"), reply);
        Assert.Contains(Lang.T("de", "val_credits", "100", Lang.Duration("de", 100)), reply);
        Assert.Contains(Lang.T("de", "val_weapon_none"), reply);
    }

    [Fact]
    public void LangShowsSetsAndGoesBackToAuto()
    {
        Assert.Contains(Lang.T("en", "lang_current", Ui.Name("English"), Ui.Command(".nb lang <code> / auto")), Admin(".nb lang"));

        // The native name is accepted as a code. The choice is saved to players.json under the
        // config folder as "fr".
        Assert.Contains(Lang.T("fr", "lang_set", "Français"), Admin(".nb lang Français"));
        Assert.Equal("fr", Players.LanguageOf(castle.OwnerId));
        Assert.Contains("\"fr\"", File.ReadAllText(Path.Combine(BepInEx.Paths.ConfigPath, "NightBloom", "players.json")));
        // The French lang_current text proves that later replies switch language.
        Assert.Contains("Ta langue NightBloom", Admin(".nb lang"));

        // After auto the owner has no language of their own, so the reply returns to English.
        Assert.Contains(Lang.T("en", "lang_auto", "English"), Admin(".nb lang auto"));
        Assert.False(Players.HasOwnLanguage(castle.OwnerId));
    }

    [Fact]
    public void LangRefusesAnUnknownLanguage()
    {
        Assert.Contains(Lang.T("en", "lang_unknown", Ui.Name("klingon"), Lang.List()), Admin(".nb lang klingon"));
        Assert.False(Players.HasOwnLanguage(castle.OwnerId));
    }

    [Fact]
    public void NotifyTurnsThePlayersAlertsOnAndOff()
    {
        // Off is confirmed with the player's state as a red "no", and a bare notify afterwards
        // only reports that state without changing it.
        Assert.Contains(Lang.T("en", "notify_state", Ui.Bad("no")), Admin(".nb notify off"));
        Assert.False(Players.AlertsOf(castle.OwnerId));
        Assert.Contains(Lang.T("en", "notify_state", Ui.Bad("no")), Admin(".nb notify"));
        Assert.Contains(Lang.T("en", "notify_state", Ui.Ok("yes")), Admin(".nb notify on"));
        Assert.True(Players.AlertsOf(castle.OwnerId));
        // With server notifications on by default, no note about the server is added.
        Assert.DoesNotContain(Lang.T("en", "notify_server_off"), Admin(".nb notify"));

        // Turning the server switch off adds the note even though the owner's own alerts are on.
        Settings.Notifications.Value = false;
        Assert.Contains(Lang.T("en", "notify_server_off"), Admin(".nb notify"));
    }

    [Fact]
    public void SettingsListsEveryEntryWithItsNameAndValue()
    {
        var reply = Admin(".nb settings");

        Assert.Contains(Lang.T("en", "settings_header"), reply);
        foreach (var e in Settings.All)
        {
            // The value is checked without the dimmed name, and the name is checked apart: it
            // stands before the closing tag that starts with "<".
            Assert.Contains(Ui.Line(Lang.T("en", e.LabelKey), Ui.C(Settings.Show(e, "en"), Ui.White)), reply);
            Assert.Contains(" " + e.Name + "<", reply);
        }
        Assert.Contains(".nb set <name> <value>", reply);
        Assert.Contains(".nb settings tiers", reply);
    }

    [Fact]
    public void SettingsTiersListsRadiusAndDurabilityLossPerTier()
    {
        // This writes through the config entry directly, so Show must format the new loss 7.5 as
        // "-7.50".
        Settings.Find("T11Durability").Config.BoxedValue = 7.5f;
        var reply = Admin(".nb settings tiers");

        Assert.Contains(Lang.T("en", "tiers_header"), reply);
        Assert.Contains("11 Shadow Matter:", reply);
        Assert.Contains("42 m", reply);
        Assert.Contains("-7.50", reply);
        Assert.Contains("T01Radius", reply);
        Assert.Contains("T11Durability", reply);
    }

    [Fact]
    public void SetChangesTheSettingAndTheConfigFile()
    {
        // The short name GrowthSpeed finds the entry saved under the key GrowthSpeedMultiplier, so
        // the file must show "= 3".
        var reply = Admin(".nb set GrowthSpeed 3");

        Assert.Equal(3f, Settings.GrowthSpeedMultiplier.Value);
        Assert.Contains("Growth speed (×)", reply);
        Assert.Contains(Ui.C("2", Ui.Dim) + " → " + Ui.Ok("3"), reply);
        Assert.Contains("GrowthSpeedMultiplier = 3", ConfigFile);
    }

    [Fact]
    public void SetRefusesAValueOutOfRange()
    {
        // 0 lies below the range 1 to 100, so TrySet refuses it and the value stays at its default
        // of 2.
        Assert.Contains(Lang.T("en", "set_invalid", Ui.Name("0"), "GrowthSpeed", "1 - 100"), Admin(".nb set GrowthSpeed 0"));
        Assert.Equal(2f, Settings.GrowthSpeedMultiplier.Value);
    }

    [Fact]
    public void SetNamesTheSettingsWhenOneIsUnknown()
    {
        var reply = Admin(".nb set Speed 3");

        Assert.Contains(Lang.T("en", "set_unknown", Ui.Name("Speed"), string.Join(", ", Settings.All.Select(e => e.Name))), reply);
    }

    [Fact]
    public void SetIsRefusedToAPlayerWhoIsNotAnAdmin()
    {
        // A member is refused by the framework before Set runs, so no arrow appears and the value
        // stays at 2.
        var reply = fixture.Type(castle.Member, ".nb set GrowthSpeed 3");

        Assert.DoesNotContain("→", reply);
        Assert.Equal(2f, Settings.GrowthSpeedMultiplier.Value);
    }

    [Fact]
    public void ReloadReadsTheConfigFileAgain()
    {
        // The saved line is changed in the file on disk, so only the reload can bring the value 4
        // into Settings.
        File.WriteAllText(fixture.Plugin.Config.ConfigFilePath, ConfigFile.Replace("GrowthSpeedMultiplier = 2", "GrowthSpeedMultiplier = 4"));

        Assert.Contains(Lang.T("en", "reload_done"), Admin(".nb reload"));
        Assert.Equal(4f, Settings.GrowthSpeedMultiplier.Value);
    }

    [Fact]
    public void OffAndOnSwitchTheModForEveryone()
    {
        Assert.Contains(Lang.T("en", "mod_off"), Admin(".nb off"));
        Assert.False(Settings.Enabled.Value);
        Assert.Contains("Enabled = false", ConfigFile);
        // While the mod is off, info to any player gives only the disabled text.
        Assert.Contains(Lang.T("en", "disabled"), fixture.Type(castle.Member, ".nb info"));

        Assert.Contains(Lang.T("en", "mod_on"), Admin(".nb on"));
        Assert.True(Settings.Enabled.Value);
    }
}
