using TMPro;
using UnityEngine;

/// <summary>
/// The prize card as the claw machine shows it: its face, its name, its animations, and where its
/// pictures are found.
/// </summary>
public partial class GachaCardHandler
{
	/// <summary>Where a prize's avatar is, by its icon name ({0}) and theme ({1}).</summary>
	public const string GAMEOBJECT_FILEPATH_AVATAR = "Gacha/{1}/Avatars/{0}";

	[Header("Claw Machine")]
	public GachaCard gachaCard;

	public TMP_Text gachaName;

	/// <summary>The name of a prize's icon: its key, lower case.</summary>
	public static string GetAssetIconName(string prizeKey) => prizeKey?.ToLowerInvariant();

	/// <summary>Where a prize's icon is, by theme and kind, with its icon name left as {0}.</summary>
	public static string GetAssetIconFilePath(string theme, string prizeKey, System.Type type) => "Gacha/" + theme + "/Icons/" + type.Name + "/{0}";

	/// <summary>Stops the card's animations and puts it back as it rests.</summary>
	public void RemoveAnimations()
	{
		foreach (Animator animator in GetComponentsInChildren<Animator>(true))
		{
			animator.Rebind();
			animator.enabled = false;
		}
	}
}
