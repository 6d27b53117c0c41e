/*
 * Lets a map expose its day and night cycle feature to callers.
 */
using Handlers.GameHandlers.SpecialBehaviour;

public interface IMapHasDayAndNight
{
	DayAndNightMapFeature GetDayNightCycle();
}
