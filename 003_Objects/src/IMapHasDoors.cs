/// <summary>
/// Lets a map choose which sound effects play when doors open and close.
/// </summary>
public interface IMapHasDoors
{
	ESoundSFX GetDoorOpenSound();

	ESoundSFX GetDoorCloseSound();
}
