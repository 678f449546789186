/*
 * BepInEx entry point for the mod. On the dedicated server it loads settings and saved player
 * choices, registers this assembly's chat commands, and attaches the Runner behaviour whose
 * per-frame Update drives setup and farm ticks. Unload unregisters the commands and destroys that
 * behaviour.
 */
using BepInEx;
using BepInEx.Configuration;
using BepInEx.Unity.IL2CPP;
using VampireCommandFramework;

namespace NightBloom;

[BepInPlugin(Guid, Name, Version)]
[BepInDependency("gg.deca.VampireCommandFramework")]
public class Plugin : BasePlugin
{
	public const string Guid = "teldevo.NightBloom";
	public const string Name = "NightBloom";
	public const string Version = "1.1.0"; // plugin version

	internal static BepInEx.Logging.ManualLogSource Logger;
	internal static ConfigFile Cfg;

	Runner runner;

	public override void Load()
	{
		Logger = Log;
		// On any other product, Load returns before configuring anything or adding the runner.
		// Unload still unregisters the commands and finds runner null.
		if (UnityEngine.Application.productName != "VRisingServer")
		{
			Log.LogWarning("NightBloom is a SERVER mod: install it on the dedicated server. Nothing to do in the game client.");
			return;
		}
		Cfg = Config;
		Settings.Init(Config);
		Players.Load();
		CommandRegistry.RegisterAll(System.Reflection.Assembly.GetExecutingAssembly());
		runner = AddComponent<Runner>();
		Log.LogInfo($"NightBloom {Version} loaded: messages in '{Players.ServerLanguage()}', growth x{Settings.GrowthSpeedMultiplier.Value}, {Settings.Fertilizers().Count} fertilizer item(s), " +
			$"chests '{string.Join("/", Settings.ControllerKeywords())}' + " + $"'{string.Join("/", Settings.HarvestKeywords())}'. Starting as soon as the server world is ready.");
	}

	public override bool Unload()
	{
		CommandRegistry.UnregisterAssembly(System.Reflection.Assembly.GetExecutingAssembly());
		if (runner != null) UnityEngine.Object.Destroy(runner);
		return true;
	}
}
