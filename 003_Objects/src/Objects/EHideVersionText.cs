namespace Objects
{
    /// <summary>
    /// A broadcast message's setting, read from its data by name.
    /// </summary>
    public enum EHideVersionText
    {
    }
}
