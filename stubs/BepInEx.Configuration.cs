// Stand-in for BepInEx.Configuration: a .cfg file of sections and "Key = value" lines, each entry
// written with its description. A value already in the file is taken when its entry is bound, a value
// set from code is saved, a ranged value is kept in range, and Reload reads the file back.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace BepInEx.Configuration;

public sealed class ConfigFile
{
    private readonly List<ConfigEntryBase> entries = new();
    private Dictionary<(string Section, string Key), string> inFile = new();
    private bool loading;

    public ConfigFile(string configPath, bool saveOnInit)
    {
        ConfigFilePath = configPath;
        if (File.Exists(configPath)) inFile = Parse(File.ReadAllLines(configPath));
        if (saveOnInit) Save();
    }

    public string ConfigFilePath { get; }

    public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description)
        => Bind(section, key, defaultValue, new ConfigDescription(description));

    public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, ConfigDescription description)
    {
        // Binding the same section and key twice adds a second entry here, while BepInEx returns
        // the entry already bound for that definition.
        var entry = new ConfigEntry<T>(this, new ConfigDefinition(section, key), defaultValue, description);
        entries.Add(entry);
        loading = true;
        if (inFile.TryGetValue((section, key), out var text)) entry.SetSerializedValue(text);
        loading = false;
        Save();
        return entry;
    }

    /// <summary>Reads the file again into every bound entry.</summary>
    public void Reload()
    {
        inFile = File.Exists(ConfigFilePath) ? Parse(File.ReadAllLines(ConfigFilePath)) : new();
        loading = true;
        foreach (var entry in entries)
            if (inFile.TryGetValue((entry.Definition.Section, entry.Definition.Key), out var text))
                entry.SetSerializedValue(text);
        // Unlike BepInEx, this Reload raises no ConfigReloaded event afterwards.
        loading = false;
    }

    public void Save()
    {
        if (loading) return;
        var sb = new StringBuilder();
        foreach (var section in entries.GroupBy(e => e.Definition.Section).OrderBy(g => g.Key, StringComparer.Ordinal))
        {
            sb.Append('[').Append(section.Key).Append("]\n");
            foreach (var e in section)
            {
                sb.Append('\n');
                foreach (var line in (e.Description.Description ?? "").Split('\n'))
                    sb.Append("## ").Append(line).Append('\n');
                sb.Append("# Setting type: ").Append(e.SettingType.Name).Append('\n');
                sb.Append("# Default value: ").Append(ConfigEntryBase.Serialize(e.DefaultValue)).Append('\n');
                if (e.Description.AcceptableValues != null)
                    sb.Append("# ").Append(e.Description.AcceptableValues.ToDescriptionString()).Append('\n');
                sb.Append(e.Definition.Key).Append(" = ").Append(ConfigEntryBase.Serialize(e.BoxedValue)).Append('\n');
            }
            sb.Append('\n');
        }
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(ConfigFilePath)));
        File.WriteAllText(ConfigFilePath, sb.ToString());
    }

    private static Dictionary<(string, string), string> Parse(string[] lines)
    {
        var values = new Dictionary<(string, string), string>();
        string section = "";
        foreach (var raw in lines)
        {
            var line = raw.Trim();
            if (line.Length == 0 || line.StartsWith('#')) continue;
            if (line.StartsWith('[') && line.EndsWith(']')) { section = line[1..^1].Trim(); continue; }
            int eq = line.IndexOf('=');
            if (eq > 0) values[(section, line[..eq].Trim())] = line[(eq + 1)..].Trim();
        }
        return values;
    }
}

public sealed class ConfigDefinition
{
    public ConfigDefinition(string section, string key)
    {
        Section = section;
        Key = key;
    }

    public string Section { get; }
    public string Key { get; }
}

public sealed class ConfigDescription
{
    public ConfigDescription(string description, AcceptableValueBase acceptableValues = null)
    {
        Description = description;
        AcceptableValues = acceptableValues;
    }

    public string Description { get; }
    public AcceptableValueBase AcceptableValues { get; }
}

public abstract class AcceptableValueBase
{
    public abstract object Clamp(object value);

    public abstract string ToDescriptionString();
}

public sealed class AcceptableValueRange<T> : AcceptableValueBase where T : IComparable
{
    /// <summary>
    /// BepInEx's AcceptableValueRange throws when the minimum is not below the maximum. This stub
    /// accepts any pair.
    /// </summary>
    public AcceptableValueRange(T minValue, T maxValue)
    {
        MinValue = minValue;
        MaxValue = maxValue;
    }

    public T MinValue { get; }
    public T MaxValue { get; }

    public override object Clamp(object value)
    {
        if (MinValue.CompareTo(value) > 0) return MinValue;
        if (MaxValue.CompareTo(value) < 0) return MaxValue;
        return value;
    }

    public override string ToDescriptionString() => $"Acceptable value range: From {MinValue} to {MaxValue}";
}

public abstract class ConfigEntryBase
{
    protected ConfigEntryBase(ConfigFile file, ConfigDefinition definition, Type settingType, object defaultValue, ConfigDescription description)
    {
        ConfigFile = file;
        Definition = definition;
        SettingType = settingType;
        DefaultValue = defaultValue;
        Description = description;
    }

    public ConfigFile ConfigFile { get; }
    public ConfigDefinition Definition { get; }
    public Type SettingType { get; }
    public object DefaultValue { get; }
    public ConfigDescription Description { get; }

    public abstract object BoxedValue { get; set; }

    internal void SetSerializedValue(string text)
    {
        try
        {
            BoxedValue = SettingType == typeof(string) ? text
                : SettingType == typeof(bool) ? bool.Parse(text)
                : Convert.ChangeType(text, SettingType, CultureInfo.InvariantCulture);
        }
        catch (FormatException)
        {
            // An unreadable value in the file leaves the entry as it is.
        }
    }

    internal static string Serialize(object value) => value switch
    {
        bool b => b ? "true" : "false",
        IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
        _ => value?.ToString() ?? ""
    };
}

public sealed class ConfigEntry<T> : ConfigEntryBase
{
    private T current;

    internal ConfigEntry(ConfigFile file, ConfigDefinition definition, T defaultValue, ConfigDescription description)
        : base(file, definition, typeof(T), defaultValue, description)
    {
        current = defaultValue;
    }

    public T Value
    {
        get => current;
        set
        {
            current = Description.AcceptableValues != null ? (T)Description.AcceptableValues.Clamp(value) : value;
            // This stub saves on every set and raises no event. In BepInEx the setter ignores a
            // value equal to the current one and raises SettingChanged, and it saves only when the
            // file's SaveOnConfigSet is on.
            ConfigFile.Save();
        }
    }

    public override object BoxedValue
    {
        get => Value;
        set => Value = (T)value;
    }
}
