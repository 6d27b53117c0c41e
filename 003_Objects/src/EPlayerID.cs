/// <summary>
/// The values of EPlayerID that HNSOwl.cs, Initiate.cs, Inquisitor.cs and others name.
/// </summary>
public enum EPlayerID
{
    IT,
    BHC_Initiate,
    None,
    BHC_Seamstress,
    BHC_Inquisitor
}
