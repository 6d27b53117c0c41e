/// <summary>
/// The values of EInteractionSlot that NPCManager.cs name.
/// </summary>
public enum EInteractionSlot
{
    NPC
}
