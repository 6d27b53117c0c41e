/*
 * Groups byte code constants under one sealed class with no state or methods.
 */
using ExitGames.Client.Photon;
using Handlers;
using Managers;
using Objects;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.Serialization;

public sealed class QuickPlayCodes
{
    public const byte OperationCode = 100;

    public const byte Query = 244;
    public const byte Exclusions = 245;

    public const byte IsGameInProgress = 244;
}
