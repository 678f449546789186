using System;
using System.Linq;
using NightBloom;
using NightBloom.Example;
using Unity.Mathematics;

// The dedicated server's part, as far as the plugin sees it: a world with one small castle, the plugin
// loaded the way BepInEx loads it, then frames and typed chat from standard input:
//   wait <seconds>      lets that much game time pass, in one-second frames
//   <player>: <text>    chat typed by Ana (admin) or Bo (her clanmate)
// Run with the argument "client" to load it as the game client would.
var server = new StandInServer(args.Contains("client") ? "VRising" : "VRisingServer");
var em = server.Em;

server.Prefabs.SpawnableNameToPrefabGuidDictionary["Item_Ingredient_Plant_Moonpetal_T01"] = new(424242);

var team = server.Team();
var ana = server.Player("Ana", 76561190000000001, team, new float3(2, 0, 2), admin: true);
server.Player("Bo", 76561190000000002, team, new float3(-2, 0, 1));
var heart = server.Heart(team, ana, new float3(0, 0, -6));

var fertilizer = server.Chest("Fertilizer", team, heart, new float3(0, 0, 0), 6);
server.Give(fertilizer, 1821405450, 40);  // Bone
server.Give(fertilizer, -608131642, 20);  // Grave Dust
server.Weapon(fertilizer, -2037272000, 10, 100);  // Copper Sword: tier 3, 10 m, 10 of 100 durability
server.Chest("Harvest", team, heart, new float3(4, 0, 0), 1);
server.Chest("Harvest 2", team, heart, new float3(14, 0, 0), 2);

server.Plant(team, heart, new float3(3, 0, 3), 1, (1726420644, 4));                  // Blood Rose
server.Plant(team, heart, new float3(-3, 0, 2), 1, (1726420644, 4), (-1409142667, 6)); // Blood Rose, Plant Fibre
server.Plant(team, heart, new float3(5, 0, -4), 2, (424242, 3));                       // an item known by its name only
server.Plant(team, heart, new float3(-6, 0, -3), -49196761, (-626353315, 1));         // a castle tree: Oak Sapling
server.Plant(team, heart, new float3(25, 0, 0), 1, (1726420644, 4));                   // out of the weapon's radius
server.Chain(team, heart, new float3(2, 0, -2), 300);
server.Chain(team, heart, new float3(-4, 0, 4), 600);
server.Chain(team, heart, new float3(30, 0, 0), 300);                                  // out of range

server.Chat.Clear();
int told = 0;
void Print()
{
    foreach (var (to, text) in server.Chat.Skip(told)) Console.WriteLine($"[chat to {to}] {text}");
    told = server.Chat.Count;
}
void Frames(int seconds)
{
    for (int i = 0; i < seconds; i++)
    {
        UnityEngine.Engine.Step(1);
        Print();
    }
}

var plugin = new Plugin();
plugin.Load();
Frames(1);

string line;
while ((line = Console.ReadLine()) != null)
{
    line = line.Trim();
    int colon = line.IndexOf(':');
    if (line.Length == 0 || line.StartsWith('#')) continue;
    if (line.StartsWith("wait ") && int.TryParse(line[5..], out int seconds)) Frames(seconds);
    else if (colon > 0 && server.Knows(line[..colon].Trim())) server.Type(line[..colon].Trim(), line[(colon + 1)..].Trim());
    else Console.WriteLine("Type 'wait <seconds>' or '<player>: <text>' (players: Ana, Bo).");
    Print();
}

plugin.Unload();
