/// <summary>
/// The parts of the record that the login scene loads from the save files.
/// </summary>
public partial class PlayerData
{
	public Preferences Preferences;

	public ExtraData Extra_Data;
}
