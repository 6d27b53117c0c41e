using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The app's log: errors, and rows for the analytics sheets (kept here, one list per sheet).
/// </summary>
public static class AppLogger
{
    /// <summary>
    /// The analytics sheets.
    /// </summary>
    public enum SheetV1
    {
        KnockKnockSendRoom,
        KnockKnockClickDoor,
        KnockKnockClickDND
    }

    public static readonly Dictionary<SheetV1, List<string[]>> Sheets = new Dictionary<SheetV1, List<string[]>>();

    public static void LogError(Exception exception) => Debug.LogException(exception);

    /// <summary>Adds the row to the sheet.</summary>
    public static void LogSheets(string[] row, SheetV1 sheet)
    {
        if (!Sheets.TryGetValue(sheet, out var rows))
            Sheets[sheet] = rows = new List<string[]>();
        rows.Add(row);
        Debug.Log($"[{sheet}] {string.Join(", ", row)}");
    }
}
