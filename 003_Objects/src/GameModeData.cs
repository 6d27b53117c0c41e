/*
 * A serializable per-mode record holding menu info, in-game setup and voice mode.
 */
using System;
using Handlers.GameHandlers;

[Serializable]
public partial struct GameModeData
{
	public GameModesData.ModeBubble menuInfos;

	public GameModeSetup inGameInfos;

	public EVoiceMode voiceMode;

	public static GameModeData Empty()
	{
		// Every field is left at its default value.
		return default(GameModeData);
	}
}
