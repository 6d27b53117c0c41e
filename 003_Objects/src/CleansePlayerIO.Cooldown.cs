using UnityEngine;

public partial class CleansePlayerIO
{
    /// <summary>How many physics steps the cleanser's cooldown lasts after a test.</summary>
    [SerializeField] private uint cooldownTotalNeeded = 500;

    public uint CooldownTotalNeeded => cooldownTotalNeeded;
}
