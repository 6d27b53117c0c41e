/*
 * Byte parameter-key constants for quick play stats messages. QuickPlayStatsSqlQueries and
 * QuickPlayRoomsOpen share the value 0, so a lookup by value alone cannot tell them apart.
 */
namespace Networking;

public static class ParameterCodes
{
    public const byte QuickPlayStatsSqlQueries = 0;

    public const byte QuickPlayRoomsOpen = 0;

    public const byte QuickPlayRoomsClosed = 1;

    public const byte QuickPlayPlayersPlaying = 2;

    public const byte QuickPlayPlayersWaiting = 3;

    public const byte QuickPlayPlayersActivity = 4;

    public const byte QuickPlayPlayersActivityHistorical = 5;
}
