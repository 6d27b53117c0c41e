using System;

/// <summary>A machine's slot as the clients know it: its board and the cooldown after a free play.</summary>
[Serializable]
public class GachaSlotData
{
    public string boardID;
    public float cooldownDuration;
}
