/// <summary>
/// The values of ECloneEventType that BodyHandler.cs name.
/// </summary>
public enum ECloneEventType
{
    ADD_BODY_DELAYED
}
