using System;
using System.Collections.Generic;
using System.Text;

namespace NightBloom.Logic;

/// <summary>
/// Bits and pieces to build the server chat messages: colors, the size limit
/// of V Rising, ASCII-only bar shapes and a few small helpers.
/// </summary>
public static class Ui
{
    // ---------------------------------------------------------------- colours

    public const string Violet = "#c9a2ff";
    /// <summary>
    /// These are hex RGB values, used as the colour argument of C.
    /// </summary>
    public const string Teal = "#72e3c8";
    public const string Green = "#93e08a";
    public const string Orange = "#ffb862";
    public const string Red = "#ff7272";
    public const string Grey = "#a9b0c0";
    public const string Dim = "#5f6577";
    public const string White = "#f3efe6";
    public const string Gold = "#ffd479";
    public const string Blue = "#8fc4ff";

    /// <summary>Largest size of one chat message, in UTF-8 bytes.</summary>
    public const int MaxBytes = 500;

    /// <summary>
    /// The text is put inside the colour tag as it is. A '&lt;' in it is therefore read as the
    /// start of a tag by Fit.
    /// </summary>
    public static string C(string text, string color) => $"<color={color}>{text}</color>";

    public static string B(string text) => $"<b>{text}</b>";

    /// <summary>The bold violet "NightBloom" tag followed by a subtitle.</summary>
    public static string Title(string subtitle)
    {
        // The result is a bold violet "NightBloom", a dimmed "  ·  " separator, then the subtitle
        // in white.
        return C(B("NightBloom"), Violet) + C("  ·  ", Dim) + C(subtitle, White);
    }

    public static string Line(string label, string value)
    {
        // The label gets a colon and is drawn in grey after a two-space indent. The value is not
        // coloured here, so callers colour it themselves, for example with Ok, Warn or Bad.
        return "  " + C(label + ":", Grey) + " " + value;
    }

    public static string Command(string text) => C(text, Teal);

    /// <summary>
    /// The name is wrapped in single quotes and drawn in gold, for chest names and similar values
    /// the player has to type.
    /// </summary>
    public static string Name(string text) => C("'" + text + "'", Gold);

    // -------------------------------------------------------------- gauges

    /// <summary>A small ASCII gauge from 0.0 to 1.0, drawn with "|" only:
    /// the filled part in a status colour, the rest dimmed.</summary>
    public static string Bar(double fraction, int width = 12)
    {
        // Comparisons with NaN are always false, and Math.Clamp passes NaN through. Without this
        // line a NaN fraction would reach the rounding and the colour choice, so it is drawn as an
        // empty red gauge instead.
        if (double.IsNaN(fraction)) fraction = 0;
        fraction = Math.Clamp(fraction, 0.0, 1.0);
        // Math.Round rounds halves to even. With the default width of 12: 0.5 fills 6, 0.125 (1.5)
        // fills 2, and 0.375 (4.5) fills 4.
        int filled = (int)Math.Round(fraction * width);
        // For example, 0.03 × 12 = 0.36 rounds to 0, so one bar is forced on. Because of this,
        // width must be at least 1, or the dimmed count below goes negative and new string throws.
        if (fraction > 0 && filled == 0) filled = 1; // "a little" is not "empty"
        // The colour follows the fraction, not the number of filled bars: below 0.10 is red, below
        // 0.30 is orange, and the rest is green.
        string color = fraction < 0.10 ? Red : fraction < 0.30 ? Orange : Green;
        // Filled and dimmed bars always add up to width, so gauges of the same width line up.
        return C(new string('|', filled), color) + C(new string('|', width - filled), Dim);
    }

    // ------------------------------------------------------------ statuses

    public static string Ok(string text) => C(text, Green);

    public static string Warn(string text) => C(text, Orange);

    public static string Bad(string text) => C(text, Red);

    // --------------------------------------------------------- packing

    /// <summary>UTF-8 size in bytes of a message, which is what the limit counts.</summary>
    public static int Bytes(string s) => Encoding.UTF8.GetByteCount(s);

    /// <summary>
    /// Splits a line that would not fit the 500 byte limit into several lines,
    /// repeating the colours that were open so every part keeps its look.
    /// </summary>
    public static IEnumerable<string> Fit(string line, int maxBytes = MaxBytes)
    {
        // A line that already fits is returned unchanged, with no tag tracking.
        if (Bytes(line) <= maxBytes)
        {
            yield return line;
            yield break;
        }

        var open = new List<string>();
        var piece = new StringBuilder();
        // Only 436 of the 500 bytes go to text. The other 64 leave room for the closing tags added
        // after each part: "</color>" is 8 bytes and "</b>" is 4. Cyrillic and accented letters
        // also take 2 bytes each in UTF-8.
        int budget = maxBytes - 64; // margin for the closing tags and a long accent

        int i = 0;
        while (i < line.Length)
        {
            int end = i + 1;
            // A tag runs from '<' to the next '>', and it is kept as one token so a split never
            // falls inside a tag. A '<' with no later '>' is treated as a plain character.
            if (line[i] == '<')
            {
                int close = line.IndexOf('>', i);
                if (close > i) end = close + 1;
            }
            string token = line.Substring(i, end - i);

            // A part is cut before the token that would push it past the budget, never in the
            // middle of a token. A single token larger than the budget still goes into an empty
            // part on its own. The "piece.Length > 0" test stops an empty part from being sent.
            if (Bytes(piece.ToString()) + Bytes(token) > budget && piece.Length > 0)
            {
                // Open tags are closed at the end of this part and reopened, in their first order,
                // at the start of the next one. Each part is then well formed and keeps the
                // colours and bold that were active.
                yield return piece + Closing(open);
                piece.Clear();
                foreach (var tag in open) piece.Append(tag);
            }

            piece.Append(token);
            // A closing tag removes the latest open tag with the same name. A closing tag with no
            // match leaves the list unchanged.
            if (token.StartsWith("</", StringComparison.Ordinal))
            {
                string name = token.Substring(2).TrimEnd('>');
                int opened = open.FindLastIndex(t => TagName(t) == name);
                if (opened >= 0) open.RemoveAt(opened);
            }
            else if (token.Length > 2 && token[0] == '<' && token[^1] == '>')
            {
                open.Add(token);
            }

            i = end;
        }

        if (piece.Length > 0) yield return piece + Closing(open);
    }

    private static string TagName(string openTag)
    {
        // This strips the angle brackets and any attribute. For example, "<color=#72e3c8>" gives
        // "color" and "<b>" gives "b".
        string inner = openTag.Substring(1, openTag.Length - 2);
        int cut = inner.IndexOfAny(new[] { '=', ' ' });
        return cut < 0 ? inner : inner.Substring(0, cut);
    }

    private static string Closing(List<string> open)
    {
        var sb = new StringBuilder();
        // Tags are closed in reverse order so the nesting stays valid. For example, [<color=…>,
        // <b>] gives "</b></color>".
        for (int i = open.Count - 1; i >= 0; i--) sb.Append("</").Append(TagName(open[i])).Append('>');
        return sb.ToString();
    }
}
