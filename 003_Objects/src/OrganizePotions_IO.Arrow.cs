public partial class OrganizePotions_IO
{
    /// <summary>The arrow's destination number of a source liquid: its index counted from one.</summary>
    private static int remapIndex(int liquidIndex) => liquidIndex + 1;
}
