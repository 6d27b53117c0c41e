/// <summary>The icon set from the player's job.</summary>
public partial class UIRoleIconHandler
{
    /// <summary>The icon shows the role of the job's id (a job of -1 leaves it as it is).</summary>
    public void SetIcon(int jobId)
    {
        if (jobId >= 0) SetRoleIcon((RoleType)jobId);
    }
}
