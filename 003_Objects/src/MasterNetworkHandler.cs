using System.Collections.Generic;

/// <summary>
/// Builds the packets the client sends to the master server and queues them on the connection;
/// packets are only queued while the server is online.
/// </summary>
public class MasterNetworkHandler
{
    private readonly _MasterHandler.ServerConnection connection;

    /// <summary>The packets waiting to be sent, oldest first.</summary>
    public readonly Queue<BlockPacket> OutgoingBlockPackets = new Queue<BlockPacket>();

    public MasterNetworkHandler(_MasterHandler.ServerConnection connection) => this.connection = connection;

    /// <summary>Asks the server to block and/or report a player, with the note the reporter wrote.</summary>
    public void SendBlockPacket(string uid, string nickname, string note, string friendId, bool block, bool report)
    {
        if (!connection.IsServerOnline()) return;
        OutgoingBlockPackets.Enqueue(new BlockPacket
        {
            uid = uid, nickname = nickname, note = note, friendId = friendId, block = block, report = report
        });
    }

    /// <summary>A block or report of one player.</summary>
    public class BlockPacket
    {
        public string uid;
        public string nickname;
        public string note;
        public string friendId;
        public bool block;
        public bool report;
    }
}
