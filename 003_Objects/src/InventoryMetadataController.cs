using System;
using System.Collections.Generic;

[Flags]
public enum InventoryMetadataFlags
{
    None = 0,
    InventoryNoc = 1,
}

/// <summary>
/// Flags kept per inventory key (e.g. an item not yet seen).
/// </summary>
public class InventoryMetadataController
{
    public readonly Dictionary<string, InventoryMetadataFlags> Flags = new Dictionary<string, InventoryMetadataFlags>();

    public bool HasFlag(string key, InventoryMetadataFlags flag) =>
        key != null && Flags.TryGetValue(key, out var flags) && (flags & flag) == flag;
}
