/*
 * Delegate for a finished queue, given the region and the room code as strings.
 */
namespace Networking.Peers;

internal delegate void QueueingFinished(string region, string roomCode);
