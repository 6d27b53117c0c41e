/*
 * Extends the base setup with references to the sandbox setting handler, the player settings menu,
 * its controller-bind canvas group and a name-text prefab.
 */
using Handlers.Sandbox;
using UnityEngine;

namespace Handlers.GameHandlers;

public partial class GameModeSetup_Sandbox : GameModeSetup
{
	public SandboxSettingHandler sandboxSettingHandler;

	public SandboxPlayerSettingsMenu sandboxPlayerSettingsMenu;

	public CanvasGroup sandboxPlayerSettingsControllerBind;

	public PlayerNameTextRefs playerTextPrefab;
}
