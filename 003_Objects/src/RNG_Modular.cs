/// <summary>
/// The game's random numbers.
/// </summary>
public class RNG_Modular
{
	public static RNG_Modular Instance { get; } = new RNG_Modular();

	private readonly System.Random random = new System.Random();

	/// <summary>A random number at or above the minimum.</summary>
	public int RandomAbove(int minimum) => this.random.Next(minimum, int.MaxValue);

	/// <summary>A random number from the minimum up to, not including, the maximum (the minimum when the range is empty).</summary>
	public int RandomInRange(int minimum, int maximum) => maximum > minimum ? this.random.Next(minimum, maximum) : minimum;
}
