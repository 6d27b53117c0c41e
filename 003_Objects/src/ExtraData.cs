using System;

/// <summary>
/// The extra values saved with the player's data (the save's "extraData" file).
/// </summary>
[Serializable]
public class ExtraData
{
}
