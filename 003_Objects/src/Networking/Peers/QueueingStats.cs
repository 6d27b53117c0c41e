/*
 * Delegate taking a region and a Span of GameStats; as a ref struct, the span cannot be stored
 * beyond the call.
 */
using System;

namespace Networking.Peers;

internal delegate void QueueingStats(string region, Span<GameStats> stats);
