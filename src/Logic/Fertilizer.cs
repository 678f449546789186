using System.Collections.Generic;
using System.Globalization;

namespace NightBloom.Logic;

public readonly record struct FertilizerItem(int Guid, float Power);

/// Which items can stand in for the fertilizer, and how much charge they carry.
public static class Fertilizer
{
    /// "Name:multiplier" joined by commas, name or guid on the left. Bad parts are
    /// reported back rather than swallowed, so a typo is visible.
    public static List<FertilizerItem> Parse(string raw, System.Func<string, int?> resolve, List<string>? errors = null)
    {
        var items = new List<FertilizerItem>();
        if (string.IsNullOrWhiteSpace(raw)) return items;

        foreach (var part in raw.Split(','))
        {
            var t = part.Trim();
            if (t.Length == 0) continue;

            // The last colon splits, so a name may itself contain ':'. No colon, or nothing before
            // it, is an error.
            int colon = t.LastIndexOf(':');
            if (colon <= 0) { errors?.Add(t); continue; }

            string name = t[..colon].Trim();
            string mult = t[(colon + 1)..].Trim();

            // A name that parses as an integer is used as the guid directly and never resolved.
            int? guid = int.TryParse(name, NumberStyles.Integer, CultureInfo.InvariantCulture, out int literal)
                ? literal
                : resolve(name);

            // A guid of 0 counts as unresolved. The power must be positive and finite.
            if (guid is null or 0 || !float.TryParse(mult, NumberStyles.Float, CultureInfo.InvariantCulture, out float power)
                || power <= 0 || !float.IsFinite(power))
            {
                errors?.Add(t);
                continue;
            }

            // On a repeated guid the first multiplier wins and later ones are dropped silently.
            if (!items.Exists(x => x.Guid == guid.Value))
                items.Add(new FertilizerItem(guid.Value, power));
        }
        return items;
    }

    public static double Credits(IReadOnlyList<FertilizerItem> items, System.Func<int, int> countOf)
    {
        double total = 0;
        // Negative counts are clamped to zero so they cannot cancel other items.
        foreach (var i in items) total += System.Math.Max(0, countOf(i.Guid)) * (double)i.Power;
        return total;
    }

    /// What to take so the bill is covered, lowest power first. A small
    /// shortfall still rounds up to one item; we never take a fraction.
    public static List<(int Guid, int Count)> Plan(IReadOnlyList<FertilizerItem> items, System.Func<int, int> countOf,
        double needed, out double provided)
    {
        var plan = new List<(int, int)>();
        provided = 0;
        if (needed <= 0) return plan;

        var byCheapest = new List<FertilizerItem>(items);
        byCheapest.Sort((a, b) => a.Power.CompareTo(b.Power));

        double left = needed;
        foreach (var it in byCheapest)
        {
            if (left <= 1e-6) break;
            int have = System.Math.Max(0, countOf(it.Guid));
            if (have == 0) continue;

            // The 1e-9 stops float noise rounding an exact ratio up. Example: left 5, power 2
            // gives 3 items, providing 6.
            int want = (int)System.Math.Ceiling(left / it.Power - 1e-9);
            // Stock may run out, so provided can fall short of needed as well as overshoot it.
            int take = System.Math.Min(have, System.Math.Max(1, want));
            plan.Add((it.Guid, take));
            provided += take * (double)it.Power;
            left -= take * (double)it.Power;
        }
        return plan;
    }

    /// Credits spent over one tick. Ceiling and at least one, so a slow rate
    /// never rounds to nothing.
    public static int PerTick(float intervalSeconds, float amountPerInterval, float tickSeconds = 5f)
    {
        // Floors keep zero or tiny inputs from dividing by zero. Example: 1 per 60 s over 5 s is
        // 0.083, so 1.
        double perSecond = System.Math.Max(0.01, amountPerInterval) / System.Math.Max(0.05, intervalSeconds);
        return (int)System.Math.Max(1, System.Math.Ceiling(perSecond * tickSeconds - 1e-6));
    }

    /// How long the stock lasts, in seconds, at this growth rate.
    public static double SecondsLeft(double credits, float intervalSeconds, float amountPerInterval,
        float tickSeconds = 5f)
    {
        int perTick = PerTick(intervalSeconds, amountPerInterval, tickSeconds);
        // Example: 100 credits at 1 per 5 s tick lasts 500 seconds.
        return credits / perTick * tickSeconds;
    }
}
