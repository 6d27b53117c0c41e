/// <summary>The night cosmetic as the demons read it: the hat it assigns, and the clothes it gives.</summary>
public partial class AssignedSpecialCosmetics
{
    public string assigned => cosmetics?.hat;

    public string given => cosmetics?.clothes;
}
