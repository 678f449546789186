/*
 * Remembers per key when an action was last allowed, and resets forget keys so the next call
 * passes.
 */
using System.Collections.Generic;

namespace NightBloom.Logic;

/// At most one action per key per interval. Repeats are dropped, not
/// queued.
public sealed class Throttle
{
    private readonly Dictionary<string, double> last = new();

    public bool Allow(string key, double now, double interval)
    {
        // Blocked calls leave the stored time alone, so the window counts from the last allowed
        // call.
        if (last.TryGetValue(key, out double t) && now - t < interval) return false;

        last[key] = now;
        return true;
    }

    public void Reset(string key)
    {
        last.Remove(key);
    }

    public void ResetPrefix(string prefix)
    {
        var drop = new List<string>();
        foreach (var key in last.Keys)
            if (key.StartsWith(prefix, System.StringComparison.Ordinal)) drop.Add(key);

        foreach (var key in drop) last.Remove(key);
    }
}
