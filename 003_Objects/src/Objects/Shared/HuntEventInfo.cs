/*
 * Holds hunt kinds as a byte enum plus string countdown keys; there is a pelican key without an
 * enum member, and LastPeasant has no key.
 */
namespace Objects.Shared;

public class HuntEventInfo
{
	/// <summary>
	/// None is 0, the value any unset field of this type holds.
	/// </summary>
	public enum EHuntType : byte
	{
		None = 0,
		Falcon = 1,
		Crow = 2,
		Survivalist = 3,
		Raven = 4,
		Hawk = 5,
		Cuckoo = 6,
		LastPeasant = 7
	}

	public const string FALCON_HUNT_COUNTDOWN = "falconCountdown";

	public const string PELICAN_HUNT_COUNTDOWN = "pelicanCountdown";

	public const string CROW_HUNT_COUNTDOWN = "crowHuntCountdown";

	public const string SURVIVALIST_HUNT_COUNTDOWN = "survivalistCountdown";

	public const string RAVEN_HUNT_COUNTDOWN = "ravenCountdown";

	public const string HAWK_HUNT_COUNTDOWN = "hawkCountdown";

	public const string CUCKOO_HUNT_COUNTDOWN = "cuckooCountdown";
}
