/*
 * Holds byte operation-code constants; QuickPlayStats is the only one defined here.
 */
namespace Networking;

public static class OperationCodes
{
    public const byte QuickPlayStats = 126;
}
