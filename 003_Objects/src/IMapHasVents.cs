/// <summary>
/// Lets a map choose the sound effects used for vents and vent transfers.
/// </summary>
public interface IMapHasVents
{
	ESoundSFX GetVentSound();

	ESoundSFX GetVentTransferSound();
}
