/// <summary>Names of an SfxGroup's clips, by their index in the group.</summary>
public enum SfxName
{
    CloseCanopicJarsSnapInPlace,
    LidPickedUp
}
