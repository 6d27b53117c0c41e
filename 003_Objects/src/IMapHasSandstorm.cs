/*
 * Lets a map expose its sandstorm feature. SANDSTORM_BLINDNESS is readable as
 * IMapHasSandstorm.SANDSTORM_BLINDNESS without an instance.
 */
using Handlers.GameHandlers.SpecialBehaviour;

public interface IMapHasSandstorm
{
	public const float SANDSTORM_BLINDNESS = 0.85f;

	SandstormMapFeature GetSandstorm();
}
