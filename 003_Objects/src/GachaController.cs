using System;
using System.Linq;
using Assets.Scripts.Objects;

/// <summary>
/// The gacha festivals: the next machine to open.
/// </summary>
public class GachaController
{
	public static GachaController instance { get; } = new GachaController();

	/// <summary>The machine whose availability starts soonest after now; null when none is to come.</summary>
	public GachaMachine NextMachine
	{
		get
		{
			long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
			return Globals.Instance.clawMachines.Values
				.Where(m => m != null && m.availabilityDates.startDate > now)
				.OrderBy(m => m.availabilityDates.startDate)
				.FirstOrDefault();
		}
	}
}
