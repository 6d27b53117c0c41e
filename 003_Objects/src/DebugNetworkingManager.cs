/*
 * Evaluates a filter string against a copy of the current room's custom properties, optionally
 * overriding the room type, and returns false outside a room. Evaluate splits on AND, then each
 * part on OR, only at parenthesis depth zero. Every AND part must hold, and within a part any one
 * OR option is enough. Condition sends a parenthesized option back to Evaluate. Otherwise it
 * compares one key with a literal, numerically when both sides parse as numbers and ordinally when
 * they don't.
 */
using System;
using System.Collections;
using System.Linq;
using Photon.Pun;
using UnityEngine;

/// <summary>
/// Checks a lobby SQL filter against the room the player is in (its custom properties), to see
/// why a search finds it or not: "key op value" conditions (=, &lt;&gt;, &gt;=, &lt;=, &gt;, &lt;) joined
/// by AND, with OR inside parentheses.
/// </summary>
public static class DebugNetworkingManager
{
    public static bool SqlSearchCurrentRoom(string filter, byte roomType = 255)
    {
        if (!PhotonNetwork.InRoom) return false;
        // A copy, so the override below never changes the real room properties.
        Hashtable properties = new Hashtable(PhotonNetwork.CurrentRoom.CustomProperties.ToDictionary(entry => entry.Key, entry => entry.Value));
        // 255 keeps the room's own value; any other is stored as an int.
        if (roomType != 255) properties[RoomProperties.RoomType] = (int)roomType;
        return Evaluate(filter, properties);
    }

    private static bool Evaluate(string expression, Hashtable properties)
    {
        expression = expression.Trim();
        if (expression.StartsWith("(") && expression.EndsWith(")")) expression = expression.Substring(1, expression.Length - 2);
        foreach (string part in SplitOutsideParentheses(expression, " AND "))
            if (!SplitOutsideParentheses(part, " OR ").Any(option => Condition(option.Trim(), properties))) return false;
        return true;
    }

    private static bool Condition(string condition, Hashtable properties)
    {
        if (condition.StartsWith("(")) return Evaluate(condition, properties);
        // Two-character operators are tried first, so in "lvl>=3" >= wins over = and >.
        foreach (string op in new[] { "<>", ">=", "<=", "=", ">", "<" })
        {
            int at = condition.IndexOf(op, StringComparison.Ordinal);
            if (at < 0) continue;
            // Quotes around the literal are trimmed: name = 'abc' compares against abc.
            string key = condition.Substring(0, at).Trim(), expected = condition.Substring(at + op.Length).Trim().Trim('\'');
            // A missing or null key reads as "0", so "score = 0" holds in a room without score.
            string actual = properties.ContainsKey(key) && properties[key] != null ? Convert.ToString(properties[key]) : "0";
            // "10" against "9" compares as numbers, 10 > 9, though ordinally "10" would sort
            // first.
            int compared = double.TryParse(actual, out double a) && double.TryParse(expected, out double e) ? a.CompareTo(e) : string.CompareOrdinal(actual, expected);
            return op switch { "<>" => compared != 0, ">=" => compared >= 0, "<=" => compared <= 0, "=" => compared == 0, ">" => compared > 0, _ => compared < 0 };
        }
        // An option with no operator is false.
        return false;
    }

    private static string[] SplitOutsideParentheses(string text, string separator)
    {
        var parts = new System.Collections.Generic.List<string>();
        int depth = 0, start = 0;
        for (int i = 0; i < text.Length; i++)
        {
            if (text[i] == '(') depth++;
            else if (text[i] == ')') depth--;
            else if (depth == 0 && string.CompareOrdinal(text, i, separator, 0, separator.Length) == 0)
            {
                parts.Add(text.Substring(start, i - start));
                start = i + separator.Length;
                // Set one before the next piece, since the loop's i++ steps onto it.
                i = start - 1;
            }
        }
        // The tail is always added, so text with no separator yields one element.
        parts.Add(text.Substring(start));
        return parts.ToArray();
    }
}
