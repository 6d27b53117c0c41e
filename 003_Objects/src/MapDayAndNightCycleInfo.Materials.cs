using UnityEngine;

/// <summary>The look of a map's day and night cycle: its materials and the sorting layers bodies are drawn on.</summary>
public partial class MapDayAndNightCycleInfo
{
	public Material maskMaterial;
	public Material scenerayLowLightMaterial;
	public Material scenerayFullLightMaterial;
	public Material surfaceMaterial;
	public string defaultSortingLayer = "Default";
	public string nightTimeSortingLayer = "Night";

	/// <summary>Whether these cycle times are the game mode's.</summary>
	public bool IsGameModeUsingInfo(EGameMode mode) => gameMode == (int)mode;
}
