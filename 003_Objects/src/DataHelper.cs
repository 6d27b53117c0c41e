using System;
using System.Threading.Tasks;

/// <summary>
/// The player's game data as the gacha screens read it, and their small helpers: the timer texts, the
/// finished result of a backend task, the special machines' keys and the dust values.
/// </summary>
public static class DataHelper
{
	/// <summary>The key of the tutorial's claw machine, and of the Candy Cop event machine.</summary>
	public const string TUTORIAL_WIN = "MACHINE_TUTORIAL";

	public const string CANDY_COP = "MACHINE_CANDYCOP";

	/// <summary>How much dust the gacha's duplicates are worth.</summary>
	public static class GachaDustValues
	{
		/// <summary>The dust one buddy orb is worth.</summary>
		public const float BUDDY_AS_ORB = 2.5f;
	}

	/// <summary>The holder of the player's data.</summary>
	public class UserDataHolder
	{
		public UserGameData userData = new UserGameData();
	}

	public static UserDataHolder UserData { get; } = new UserDataHolder();

	/// <summary>A time left as "d:hh:mm:ss" (days only when there are some), e.g. 1 day 2 h 3 min 4 s is "1:02:03:04".</summary>
	public static string GetBlueprintTimeFormattedString(TimeSpan time)
	{
		if (time < TimeSpan.Zero)
		{
			time = TimeSpan.Zero;
		}
		string clock = $"{time.Hours:00}:{time.Minutes:00}:{time.Seconds:00}";
		return time.Days > 0 ? time.Days + ":" + clock : clock;
	}

	/// <summary>The task's result once it finished well; null while it runs or when it failed.</summary>
	public static T GetResponseFromTask<T>(Task<T> task) where T : class
	{
		return task != null && task.IsCompletedSuccessfully ? task.Result : null;
	}
}
