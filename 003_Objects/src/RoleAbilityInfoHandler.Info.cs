using TMPro;

/// <summary>
/// A row of the role box: a title and its value.
/// </summary>
public partial class RoleAbilityInfoHandler
{
    public TextMeshProUGUI title;
    public TextMeshProUGUI value;
}
