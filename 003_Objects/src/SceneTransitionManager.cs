using UnityEngine.SceneManagement;

/// <summary>
/// Takes the player to one of the game's places, each a scene of the build.
/// </summary>
public static class SceneTransitionManager
{
	public enum Location
	{
		Title
	}

	public static void GoTo(Location location)
	{
		SceneManager.LoadScene(location.ToString());
	}
}
