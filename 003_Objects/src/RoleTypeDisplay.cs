using System;
using Managers;
using Managers.GameManagers;
using Objects;
using UnityEngine;

/// <summary>
/// A role type as the UI draws it: its colour (the game's role colours) and its icon (the main
/// manager's role icons).
/// </summary>
public static class RoleTypeDisplay
{
	/// <summary>The role's colour; white when the game has none for it.</summary>
	public static Color GetColor(this RoleType type)
	{
		GameManager game = GameManager.Instance;
		if (game == null || game.roleColors == null)
		{
			return Color.white;
		}
		int index = Array.FindIndex(game.roleColors, c => c.roleType == type);
		return index >= 0 ? game.roleColors[index].color : Color.white;
	}

	/// <summary>The role's icon; null when the main manager has none for it.</summary>
	public static Sprite GetIconSprite(this RoleType type)
	{
		RoleIconData data = MainManager.I != null ? MainManager.I.roleIconData : null;
		return data != null && data.roleIcons != null && data.roleIcons.TryGetValue(type, out RoleIcon icon) ? icon.sprite : null;
	}
}
