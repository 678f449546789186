// Stand-in for UnityEngine as the dedicated server runs it: the product name, the engine clock, the
// behaviours that get Update once a frame, and rounding. The engine itself is not rebuilt: Engine.Step
// is the host's frame loop (example/, tests/), and the clock moves only when it is called.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public static class Application
{
    /// <summary>"VRisingServer" on the dedicated server; the host sets it.</summary>
    public static string productName { get; set; } = "";
}

public static class Time
{
    public static double realtimeSinceStartupAsDouble { get; internal set; }
}

public class Object
{
    public static void Destroy(Object obj) => Engine.Live.Remove(obj as MonoBehaviour);
}

public class MonoBehaviour : Object
{
    public MonoBehaviour(IntPtr pointer) => Engine.Live.Add(this);
}

public static class Mathf
{
    public static int RoundToInt(float f) => (int)Math.Round(f);
}

/// <summary>The host's frame loop: each step moves the clock, then calls Update on every live behaviour.</summary>
public static class Engine
{
    internal static readonly List<MonoBehaviour> Live = new();

    public static void Step(double seconds)
    {
        Time.realtimeSinceStartupAsDouble += seconds;
        foreach (var behaviour in Live.ToArray())
            if (Live.Contains(behaviour))
                behaviour.GetType().GetMethod("Update")?.Invoke(behaviour, null);
    }
}
