/// <summary>
/// The values of EReplicationRPC that HNSOwl.cs name.
/// </summary>
public enum EReplicationRPC
{
    Morph,
    HNSArrow,
    HNSTrap,
    HNSMoveSpeedActivate,
    HNSMoveSpeedDeactivate,
    HNSReroll,
    HNSPickpocket,
    HNSDespawnPet
}
