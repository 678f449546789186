/*
 * Handles the chat commands of the nb group. Each handler looks up the sender's language through
 * LangOf and builds its text from Lang.T keys, wrapped in Ui colour and layout helpers. The result
 * goes to Say, which packs lines into replies that fit the chat limit. Player commands (help,
 * info, lang, notify) touch only that player's stored preferences through Players. The admin-only
 * commands read or change the shared Settings and the config file, and the framework refuses them
 * to other players before the handler runs.
 */
using System.Collections.Generic;
using System.Linq;
using NightBloom.Logic;
using NightBloom.Services;
using VampireCommandFramework;

namespace NightBloom;

/// <summary>
/// The .nb chat commands. Every reply is in the sender's language.
/// </summary>
[CommandGroup("nb")]
internal static class Commands
{
    [Command("help")]
    public static void Help(ChatCommandContext ctx)
    {
        var lang = LangOf(ctx);
        var lines = new List<string> { Ui.Title(Lang.T(lang, "help_header")) };
        // Each pair is the syntax to show and the Lang key of its description, and each pair
        // becomes one indented line. A new command needs a pair here and a matching key in every
        // language, and the help test checks for exactly these seven keys.
        foreach (var (command, key) in new[]
        {
            (".nb info", "help_info"), (".nb lang <code>", "help_lang"), (".nb notify on|off", "help_notify"),
            (".nb settings", "help_settings"), (".nb set <name> <value>", "help_set"), (".nb reload", "help_reload"),
            (".nb on|off", "help_onoff"),
        })
            lines.Add("  " + Ui.Command(command) + " " + Ui.C(Lang.T(lang, key), Ui.Grey));
        Say(ctx, lines);
    }

    [Command("info")]
    public static void Info(ChatCommandContext ctx)
        => Say(ctx, FarmService.Info(ctx.Event.SenderCharacterEntity, ctx.IsAdmin, LangOf(ctx)));

    [Command("lang")]
    public static void Language(ChatCommandContext ctx, string code = "")
    {
        // The platform id is the key under which Players stores this player's language and alert
        // choice.
        var id = ctx.Event.User.PlatformId;
        var lang = LangOf(ctx);
        // With no word typed, code keeps its empty default, and the command only reports the
        // current language.
        if (code.Length == 0)
        {
            Say(ctx, Lang.T(lang, "lang_current", Ui.Name(Lang.NativeName(lang)), Ui.Command(".nb lang <code> / auto")));
            return;
        }
        if (code.Equals("auto", System.StringComparison.OrdinalIgnoreCase))
        {
            // Passing null clears the player's own choice. The language is then read again, so the
            // confirmation is already in the language now in effect, for example English in the
            // tests.
            Players.SetLanguage(id, null);
            lang = Players.LanguageOf(id);
            Say(ctx, Ui.Ok(Lang.T(lang, "lang_auto", Lang.NativeName(lang))));
            return;
        }
        // Normalize gives null for a code it can't match. In the tests it accepts the native name
        // "Français" and refuses "klingon".
        var chosen = Lang.Normalize(code);
        if (chosen == null)
        {
            Say(ctx, Ui.Warn(Lang.T(lang, "lang_unknown", Ui.Name(code), Lang.List())));
            return;
        }
        Players.SetLanguage(id, chosen);
        // The reply uses chosen rather than the old language, so the player reads the confirmation
        // in the new language.
        Say(ctx, Ui.Ok(Lang.T(chosen, "lang_set", Lang.NativeName(chosen))));
    }

    [Command("notify")]
    public static void Notify(ChatCommandContext ctx, string state = "")
    {
        var id = ctx.Event.User.PlatformId;
        var lang = LangOf(ctx);
        // Matching ignores case. Any other word, or none, leaves the preference unchanged, and the
        // same lines then just report it.
        if (state.Equals("on", System.StringComparison.OrdinalIgnoreCase)) Players.SetAlerts(id, true);
        else if (state.Equals("off", System.StringComparison.OrdinalIgnoreCase)) Players.SetAlerts(id, false);
        var on = Players.AlertsOf(id);
        var text = Lang.T(lang, "notify_state", on ? Ui.Ok(Lang.T(lang, "yes")) : Ui.Bad(Lang.T(lang, "no")));
        // The server-wide switch overrides the player's choice, so a player who has alerts on is
        // told that they are off for the whole server.
        if (!Settings.Notifications.Value) text += " " + Ui.C(Lang.T(lang, "notify_server_off"), Ui.Dim);
        Say(ctx, text);
    }

    [Command("settings", adminOnly: true)]
    public static void ShowSettings(ChatCommandContext ctx, string what = "")
    {
        var lang = LangOf(ctx);
        var lines = new List<string>();
        // Only "tiers", in any case, shows the tier table. An empty or any other word gives the
        // general list.
        if (what.Equals("tiers", System.StringComparison.OrdinalIgnoreCase))
        {
            lines.Add(Ui.Title(Lang.T(lang, "tiers_header")));
            // Settings.Tiers holds the radius then the durability loss of each tier, from tier 1 on.
            for (int t = 1; t <= 11; t++)
            {
                var radius = Settings.Tiers[2 * (t - 1)];
                var loss = Settings.Tiers[2 * (t - 1) + 1];
                // D2 pads the tier number to two digits, so tiers show as 01 to 11.
                lines.Add(Ui.Line($"{t:D2} {KnownPrefabs.TierNames[t]}",
                    Ui.C(Settings.Show(radius, lang) + " m", Ui.White) + Ui.C(" " + radius.Name, Ui.Dim) + "  "
                    + Ui.C("-" + Settings.Show(loss, lang), Ui.White) + Ui.C(" " + loss.Name, Ui.Dim)));
            }
        }
        else
        {
            lines.Add(Ui.Title(Lang.T(lang, "settings_header")));
            foreach (var e in Settings.All)
                lines.Add(Ui.Line(Lang.T(lang, e.LabelKey), Ui.C(Settings.Show(e, lang), Ui.White) + Ui.C(" " + e.Name, Ui.Dim)));
            lines.Add("  " + Ui.C(Lang.T(lang, "settings_footer", Ui.Command(".nb set <name> <value>"), Ui.Command(".nb settings tiers")), Ui.Grey));
        }
        Say(ctx, lines);
    }

    [Command("set", adminOnly: true)]
    public static void Set(ChatCommandContext ctx, string name, string value)
    {
        var lang = LangOf(ctx);
        // An unknown name gets a warning that lists the Name of every entry in Settings.All, so
        // the admin sees what can be typed.
        var entry = Settings.Find(name);
        if (entry == null)
        {
            Say(ctx, Ui.Warn(Lang.T(lang, "set_unknown", Ui.Name(name), string.Join(", ", Settings.All.Select(e => e.Name)))));
            return;
        }
        // On failure the value stays as it was. The tests show GrowthSpeed 0 refused with the
        // range "1 - 100" as error, and the setting still at 2. On success, before holds the old
        // value already formatted for display.
        if (!Settings.TrySet(entry, value, out var before, out var error))
        {
            Say(ctx, Ui.Bad(Lang.T(lang, "set_invalid", Ui.Name(value), entry.Name, error)));
            return;
        }
        // An entry without a label key is shown by its Name instead.
        var label = entry.LabelKey.Length > 0 ? Lang.T(lang, entry.LabelKey) : entry.Name;
        // The old value is shown dimmed before the arrow and the new one is read back through
        // Show. For example, GrowthSpeed 3 from the default gives "2 → 3".
        Say(ctx, Ui.Line(label, Ui.C(before, Ui.Dim) + " → " + Ui.Ok(Settings.Show(entry, lang))));
    }

    [Command("reload", adminOnly: true)]
    public static void Reload(ChatCommandContext ctx)
    {
        // This re-reads the config file into every bound entry, so edits made to the file by hand
        // take effect without a restart.
        Plugin.Cfg.Reload();
        Say(ctx, Ui.Ok(Lang.T(LangOf(ctx), "reload_done")));
    }

    [Command("on", adminOnly: true)]
    public static void On(ChatCommandContext ctx)
    {
        // The switch is server-wide, not per player. The tests show it saved into the config file
        // and info then answering "disabled" to every player.
        Settings.Enabled.Value = true;
        Say(ctx, Ui.Ok(Lang.T(LangOf(ctx), "mod_on")));
    }

    [Command("off", adminOnly: true)]
    public static void Off(ChatCommandContext ctx)
    {
        Settings.Enabled.Value = false;
        Say(ctx, Ui.Warn(Lang.T(LangOf(ctx), "mod_off")));
    }

    /// <summary>
    /// The language is looked up on every call, so a change made with .nb lang applies to the very
    /// next reply.
    /// </summary>
    private static string LangOf(ChatCommandContext ctx) => Players.LanguageOf(ctx.Event.User.PlatformId);

    /// <summary>
    /// Whole lines are packed into as few replies as the chat limit allows; only a line longer than
    /// the limit is split by Ui.Fit.
    /// </summary>
    private static void Say(ChatCommandContext ctx, IEnumerable<string> lines)
    {
        var message = new List<string>();
        foreach (var line in lines)
        {
            // Enumerable.Append makes a new sequence and leaves message unchanged. A flush happens
            // only when message already holds something, so a single line over the limit is sent
            // alone and split by Fit. For example, if "a\nb" exceeds MaxBytes, "a" is sent and "b"
            // starts the next reply.
            if (message.Count > 0 && Ui.Bytes(string.Join("\n", message.Append(line))) > Ui.MaxBytes)
            {
                Say(ctx, string.Join("\n", message));
                message.Clear();
            }
            message.Add(line);
        }
        // The last group of lines is always sent after the loop.
        Say(ctx, string.Join("\n", message));
    }

    private static void Say(ChatCommandContext ctx, string text)
    {
        // Each piece from Fit becomes its own chat reply, in order.
        foreach (var piece in Ui.Fit(text))
            ctx.Reply(piece);
    }
}
