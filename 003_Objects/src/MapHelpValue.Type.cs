/// <summary>The map feature's help: its kind (its id), and itself as the template of its squares.</summary>
public partial class MapHelpValue
{
    public string mapHelpInfoType => id;

    public MapHelpValue clone => this;
}
