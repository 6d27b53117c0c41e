using UnityEngine;

/// <summary>
/// The lounge's option menu: it keeps the settings as they were when opened, and opens on the option clicked.
/// </summary>
public class OptionMenu : MonoBehaviour
{
	public enum MenuOptions
	{
		MENU_OPTION_HONOR
	}

	public enum HonorOptions
	{
		OPTION_SINGLE_HONOR
	}

	public static OptionMenu Instance => StaticInstanceHandler<OptionMenu>.Instance;

	public int openMenu = -1;

	public int openOption = -1;

	/// <summary>Writes the player's settings as they are now to disk.</summary>
	public void CacheSettings()
	{
		PlayerPrefs.Save();
	}

	/// <summary>Opens the menu on the option; with toggle, an option already open closes.</summary>
	public void menu_option_clicked(int menu, int option, bool toggle)
	{
		bool alreadyOpen = this.openMenu == menu && this.openOption == option;
		this.openMenu = toggle && alreadyOpen ? -1 : menu;
		this.openOption = toggle && alreadyOpen ? -1 : option;
		this.gameObject.SetActive(this.openMenu != -1);
	}
}
