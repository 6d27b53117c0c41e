/*
 * Value type pairing a room name with a last-joined value, plus a constant delta limit.
 */
namespace Assets.Scripts.Managers.ConnectionManagers
{
    public struct ReconnectionTicket
    {
        public const long MaxReconnectDelta = 3600000L;
        public string RoomName;
        public long LastJoinedAt;
    }
}
