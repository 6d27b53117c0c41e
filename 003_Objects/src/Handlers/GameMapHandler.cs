/*
 * Makes one selectable map entry in a toggle group. Start puts the entry's toggle in the parent
 * ToggleGroup and wires SelectGameMap; in the main menu it also draws a random map index into both
 * GameSettingsHandler and GamemapProperties. Selecting an entry highlights its button, scrolls the
 * active entry's container to its stored position and re-places the scrollbar handle.
 * ChangeSelectedGameMap records the entry's sibling index as the current map. A gamepad click asks
 * MenuSceneManager for a map prompt, but only for hosts.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Handlers
{
    public partial class GameMapHandler : MonoBehaviour
	{
		public string name;

		public string id;

		public string roomCode;
		public string sceneName;

		public string TranslateId;

		public GameMapButtonHandlerUI buttonObj;

		public Toggle gameMapToggle;

		[SerializeField]
		public ScrollRect GameMapContainer = null;

		[SerializeField]
		public float SetToPosition;

		[Header("Gamepad")]
		[SerializeField]
		private GamepadNavHelper gamepadNavHelper;

		[SerializeField]
		private Image border;

		public Image GetBorder()
		{
			return border;
		}

		void Start()
		{
			if (gameMapToggle)
			{
				gameMapToggle.group = GetComponentInParent<ToggleGroup>();

				gameMapToggle.onValueChanged.AddListener(SelectGameMap);

				if (GameSettingsHandler.Instance.launchContext == GameSettingsHandler.LaunchContext.MENU)
				{
					// The bound comes from the parent's child count, the same index space that
					// ChangeSelectedGameMap uses. Every entry with a toggle repeats this draw, so
					// the value left is from whichever Start ran last.
					GameSettingsHandler.Instance.cachedGameMapIndex = RandomExtensions.RandomRange(0, transform.parent.childCount - 1);
					GamemapProperties.Instance.CurrentGameMap = GameSettingsHandler.Instance.cachedGameMapIndex;
				}

				// Skips parents outside a valid scene; the toggle is switched on only when the
				// parent's name equals id.
				if(id != null && id.Length > 0 && gameMapToggle.gameObject.transform.parent.gameObject.scene != default)
				{
					if(gameMapToggle.gameObject.transform.parent.name.Equals(id))
					{
						gameMapToggle.isOn = true;
					}
				}
			}

			if (gamepadNavHelper)
			{
				// Gamepad activation routes to the host-only prompt rather than toggling directly.
				gamepadNavHelper.NavEvents.onClick += PromptToChangeMap;
			}
		}

		public void PromptToChangeMap()
		{
			// An empty name or missing host permission means no prompt is shown.
			if (name.Length <= 0 || !GameSettingsHandler.Instance.HasHostPermissions())
			{
				return;
			}

			var menuScene = FindObjectOfType<global::MenuScene.MenuSceneManager>(true);

			if(menuScene)
				menuScene.OpenGameMapPrompt(this);
		}

		/// <summary>
		/// The sibling index is the map index, so reordering entries under the parent changes which
		/// map each one selects.
		/// </summary>
		public void ChangeSelectedGameMap(bool isOn)
		{
			if (isOn)
			{
				GamemapProperties.Instance.CurrentGameMap = transform.GetSiblingIndex();
				GameSettingsHandler.Instance.cachedGameMapIndex = GamemapProperties.Instance.CurrentGameMap;
			}
		}

		public void SelectGameMap(bool status)
		{
			// The highlight is applied only when a button component sits on this same object.
			GameMapButtonHandlerUI button = transform.GetComponent<GameMapButtonHandlerUI>();

			// checking if button is selected to change the background color of the button
			if (button != null)
			{
				button.SelectButton(status);
			}

			SetToShowTab();
		}

		public void SetToShowTab()
		{
			if(GameMapContainer == null)
				return;

			// This reads the group's first active toggle, which may be a different entry than this
			// one, and uses that entry's container and position.
			var selectedScrollRect = gameMapToggle.group.GetFirstActiveToggle();

			// checking if active toggle has a valid Scroll Rect
			if (selectedScrollRect != null)
			{
				// scroll to top level of selected gamemap settings
				selectedScrollRect.GetComponent<GameMapHandler>().GameMapContainer.verticalScrollbar.value = selectedScrollRect.GetComponent<GameMapHandler>().SetToPosition;

				// A position of 0.125 or more puts the handle first among its siblings before
				// reparenting, otherwise last; both branches then move it up one level unless it
				// already sits directly under the scrollbar.
				if (selectedScrollRect.GetComponent<GameMapHandler>().SetToPosition >= 0.125f)
				{
					selectedScrollRect.GetComponent<GameMapHandler>().GameMapContainer.verticalScrollbar.handleRect.transform.SetAsFirstSibling();
					if (selectedScrollRect.GetComponent<GameMapHandler>().GameMapContainer.verticalScrollbar.handleRect.transform.parent != selectedScrollRect.GetComponent<GameMapHandler>().GameMapContainer.verticalScrollbar.transform)
					selectedScrollRect.GetComponent<GameMapHandler>().GameMapContainer.verticalScrollbar.handleRect.transform.SetParent
						(selectedScrollRect.GetComponent<GameMapHandler>().GameMapContainer.verticalScrollbar.handleRect.transform.parent.parent);
				}
				else
				{
					selectedScrollRect.GetComponent<GameMapHandler>().GameMapContainer.verticalScrollbar.handleRect.transform.SetAsLastSibling();
					if (selectedScrollRect.GetComponent<GameMapHandler>().GameMapContainer.verticalScrollbar.handleRect.transform.parent != selectedScrollRect.GetComponent<GameMapHandler>().GameMapContainer.verticalScrollbar.transform)
					selectedScrollRect.GetComponent<GameMapHandler>().GameMapContainer.verticalScrollbar.handleRect.transform.SetParent
						(selectedScrollRect.GetComponent<GameMapHandler>().GameMapContainer.verticalScrollbar.handleRect.transform.parent.parent);
				}

				// The final sibling index is the content's child count, measured in the content
				// hierarchy and applied to the handle after the placement above.
				int targetIndex = selectedScrollRect.GetComponent<GameMapHandler>().GameMapContainer.content.transform.childCount;
				selectedScrollRect.GetComponent<GameMapHandler>().GameMapContainer.verticalScrollbar.handleRect.transform.SetSiblingIndex(targetIndex);
			}
		}
	}
}
