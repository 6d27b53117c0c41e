using System.Threading.Tasks;

public partial class PlayerReportingHandler
{
    /// <summary>
    /// Starts blocking the user: the block panel opens for them, and the block is made when the
    /// panel is submitted.
    /// </summary>
    public Task InitiateBlockingDeferred(string userId)
    {
        cachedUID = userId;
        SetBlockPanel(true);
        return Task.CompletedTask;
    }

    /// <summary>Unblocks the user: the master server is sent a packet that neither blocks nor reports them.</summary>
    public Task UnblockUser(string userId)
    {
        _MasterHandler masterHandler = _MasterHandler.GetMasterHandler();
        if (masterHandler.GetServerConnection().IsServerOnline())
            masterHandler.GetMasterNetworkHandler().SendBlockPacket(userId, null, "", null, false, false);
        return Task.CompletedTask;
    }
}
