/*
 * Lets a map expose its jail handler and the sound the jail uses.
 */
using Handlers.GameHandlers.SpecialBehaviour;

public interface IMapHasJail
{
	JailHandler GetJail();

	ESoundSFX GetJailSound();
}
