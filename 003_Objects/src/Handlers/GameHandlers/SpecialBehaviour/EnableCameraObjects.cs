/*
 * Shows the security parent object only while the current map runs the Classic game mode. Each
 * time the component is enabled, the same check is attached to both GameManager's map-changed and
 * map-override callbacks. It applies only while the client is in game. The component also follows
 * action rebinding through CheckRestrictActions.
 */
using System;
using UnityEngine;
using Managers.GameManagers;

namespace Handlers.GameHandlers.SpecialBehaviour
{
	public partial class EnableCameraObjects : MonoBehaviour
	{
		private void OnEnable()
		{
			GameManager gameManager = GameManager.Instance;
			// Delegate.Combine appends to any handlers already on the callback rather than
			// replacing them.
			gameManager.OnCurrentMapChanged = (Action<MapData>)Delegate.Combine(gameManager.OnCurrentMapChanged, new Action<MapData>(delegate(MapData mapData)
			{
				// Map changes outside InGame leave the security parent as it is.
				if (Main.GameClient.State == EClientGameState.InGame)
				{
					if (this.securityParent == null)
					{
						Services.Logger.Warn("[DH5478] Security parent is not set from the inspector! Cannot disable / enable the security parent.");
						return;
					}
					this.securityParent.SetActive(mapData.Gamemode == EGameMode.Classic);
				}
			}));
			GameManager gameManager2 = GameManager.Instance;
			gameManager2.OnOverrideOriginalMap = (Action<MapData>)Delegate.Combine(gameManager2.OnOverrideOriginalMap, new Action<MapData>(delegate(MapData mapData)
			{
				if (Main.GameClient.State == EClientGameState.InGame)
				{
					if (this.securityParent == null)
					{
						Services.Logger.Warn("[DH5478] Security parent is not set from the inspector! Cannot disable / enable the security parent.");
						return;
					}
					this.securityParent.SetActive(mapData.Gamemode == EGameMode.Classic);
				}
			}));
			ActionEvents.OnActionsRebound += this.CheckRestrictActions;
			// Runs once right away so its effect does not wait for the first rebind event.
			this.CheckRestrictActions();
		}

		private void OnDisable()
		{
			ActionEvents.OnActionsRebound -= this.CheckRestrictActions;
		}

		[SerializeField]
		private GameObject securityParent;
	}
}
