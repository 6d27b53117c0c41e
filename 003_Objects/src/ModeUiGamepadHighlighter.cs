/*
 * Drives one game-mode button under gamepad navigation. Start hides the button when
 * GameModesManager does not know its modeId, and moves the selection elsewhere if this button
 * holds it. OnEnable sets the Button's interactable state the same way. Selecting the button opens
 * a lobby parameters panel and starts the request that matches the mode. Submitting joins a room
 * or submits the button, and the graphic is tinted while the button is selected.
 */
using Handlers;
using Interactive;
using TMPro;
using UI.Lobbies;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ModeUiGamepadHighlighter : MonoBehaviour, ISelectHandler, IEventSystemHandler, IDeselectHandler, ISubmitHandler
{
	[SerializeField]
	private int modeId;
	[SerializeField]
	private Graphic graphic;
	[SerializeField]
	private bool disableBackAction;
	private Color selectedColor;
	private Color normalColor;

	/// <summary>
	/// Divides each alpha by 255, so an alpha of 255 becomes 1 on Color's 0–1 scale; running this a
	/// second time would shrink it again.
	/// </summary>
	private void Awake()
	{
		selectedColor.a /= 255f;
		normalColor.a /= 255f;
	}

	private void Start()
	{
		if (GameModesManager.App.ModeIDExists(modeId))
		{
			return;
		}
		// An unknown mode that is not the current selection is simply deactivated. One that is
		// selected stays active and hands the selection on first.
		if (base.gameObject != SelectableSelector.Selected)
		{
			base.gameObject.SetActive(false);
			return;
		}
		// Moves the selection to the first sibling, or asks SelectableSelector for another target
		// when this button is that first sibling.
		GameObject gameObject = base.transform.parent.GetChild(0).gameObject;
		if (gameObject != base.gameObject)
		{
			SelectableSelector.Select(gameObject);
		}
		else
		{
			SelectableSelector.GoToAnother(0);
		}
	}

	private void OnEnable()
	{
		if (LocalClient.instance != null)
		{
			LocalClient.instance.CloseLobbyParameters();
		}
		Button button = default(Button);
		// A known mode makes the button interactable, and an unknown one makes it non-interactable
		// again.
		if (GameModesManager.App.ModeIDExists(modeId))
		{
			if (TryGetComponent<Button>(out var component))
			{
				component.interactable = true;
			}
		}
		else if (TryGetComponent<Button>(out button))
		{
			button.interactable = false;
		}
	}

	public void OnSelect(BaseEventData eventData)
	{
		// Ids 0, 1 and 4 each open a different parameters panel and start their own request: a
		// random free room, a ranked game, or a pro-lobby search. Any other id, such as 3, only
		// updates the action map and the tint.
		switch (modeId)
		{
		case 0:
			if (LobbyElementsNavigation.instance != null)
			{
				LobbyElementsNavigation.instance.OpenParameters(1);
				LocalClient.instance.CreateFreeRoomRandom(LobbyElementsNavigation.instance.recommendationsAmount);
			}
			break;
		case 1:
			if (LobbyElementsNavigation.instance != null)
			{
				LobbyElementsNavigation.instance.OpenParameters(3);
				LocalClient.instance.CreateRankedGame(LobbyElementsNavigation.instance.recommendationsAmount);
			}
			break;
		case 4:
		{
			if (LobbyElementsNavigation.instance != null)
			{
				LobbyElementsNavigation.instance.OpenParameters(2);
				GameModesManager gameModesManager = GameModesManager.App;
				if (gameModesManager != null)
				{
					gameModesManager.LobbiesController.FindProLobbyWithSameParameters();
				}
			}
			break;
		}
		}
		// Passes the active action map's name and this object's playerMapToUse to
		// beat.usePlayers.set_active when a ResetInputFromButton is attached.
		if (SelectableSelector.currentActionMap != null)
		{
			ResetInputFromButton component = base.transform.GetComponent<ResetInputFromButton>();
			if (component != null)
			{
				beat.usePlayers.set_active(SelectableSelector.currentActionMap.name, component.playerMapToUse);
			}
		}
		UpdateGraphicColor(selectedColor);
	}

	public void OnSubmit(BaseEventData eventData)
	{
		Button button = default(Button);
		// Modes 0 and 1 enter their lobby screen and then join. Modes 3 and 4 only submit when the
		// Button is interactable, which OnEnable disables for modes GameModesManager does not
		// know.
		switch (modeId)
		{
		case 0:
			LobbyElementsNavigation.EnterJoiningRoom();
			LocalClient.instance.JoinFreeRoom();
			break;
		case 1:
			LobbyElementsNavigation.instance.EnterProLobby();
			LocalClient.instance.JoinRankedRoom();
			break;
		case 3:
			if (TryGetComponent<Button>(out button) && button.interactable)
			{
				SelectableNavigationListener.instance.SubmitButton();
			}
			break;
		case 4:
			if (TryGetComponent<Button>(out button) && button.interactable)
			{
				SelectableNavigationListener.instance.SubmitButton();
				// Mode 4 also enters the creation session when the child label, ignoring case,
				// equals the localized "LobbyHall" string.
				if (GetComponentInChildren<TMP_Text>() != null && GetComponentInChildren<TextMeshProUGUI>().text.ToLowerInvariant() == LocalizationGeneralHandler.GetLocalizedString("LobbyHall", "Find Under.Uk").ToLowerInvariant())
				{
					LobbyElementsNavigation.instance.EnterCreationSession();
				}
			}
			break;
		}
	}

	public void OnDeselect(BaseEventData data)
	{
		UpdateGraphicColor(normalColor);
	}

	/// <summary>
	/// Restores the normal tint, so a button that is hidden while selected does not come back
	/// highlighted.
	/// </summary>
	private void OnDisable()
	{
		UpdateGraphicColor(normalColor);
	}

	private void UpdateGraphicColor(Color color)
	{
		// A missing graphic makes every color change a no-op.
		if (graphic != null)
		{
			graphic.color = color;
		}
	}
}
