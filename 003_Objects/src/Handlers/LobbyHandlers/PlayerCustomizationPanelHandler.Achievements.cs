using System.Collections;
using System.Linq;
using Handlers.PrefabAttachedHandlers;
using Managers;
using UnityEngine;

namespace Handlers.LobbyHandlers;

/// <summary>
/// The panel's achievements tab: its tiles (the achievements sub-tab's content) show the game's achievements with the
/// player's progress, loaded once from the backend, in the sub-tab's toggle group.
/// </summary>
public partial class PlayerCustomizationPanelHandler
{
	public const string ACHIEVEMENTS_SUB_TAB = "achievements";

	private void ShowAchievements()
	{
		CustomizationTabHandler tab = tabs?.Values.Select(t => t.GetSubTab(ACHIEVEMENTS_SUB_TAB)).FirstOrDefault(t => t != null);
		if (tab != null && AchievementsManager.Instance != null)
			StartCoroutine(C_ShowAchievements(tab));
	}

	private IEnumerator C_ShowAchievements(CustomizationTabHandler tab)
	{
		AchievementsManager manager = AchievementsManager.Instance;
		if (!manager.Loaded)
			yield return manager.C_Load();
		AchievementPrefabHandler[] tiles = tab.GetContentContainer().GetComponentsInChildren<AchievementPrefabHandler>(true);
		for (int i = 0; i < tiles.Length; i++)
		{
			tiles[i].gameObject.SetActive(i < manager.achievements.Count);
			if (i >= manager.achievements.Count)
				continue;
			Achievement achievement = manager.achievements[i];
			UserAchievement record = manager.GetAchievement(achievement.name) ?? new UserAchievement(achievement.id, 0, 0);
			tiles[i].Initialize(achievement, manager.IsMet(achievement), record, tab.GetToggleGroup());
		}
	}
}
