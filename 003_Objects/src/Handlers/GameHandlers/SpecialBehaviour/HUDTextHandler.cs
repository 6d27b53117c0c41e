using System.Collections.Generic;
using UnityEngine;
using Handlers.GameHandlers.PlayerHandlers;
using Objects.PlayerRoles;
using TMPro;
using UnityEngine.UI;

namespace Handlers.GameHandlers.SpecialBehaviour
{
	/// <summary>
	/// Holds keyed HUD messages and shows the single highest-priority enabled one, fading its color
	/// in and out, plus spawned target icons.
	/// </summary>
	public class HUDTextHandler : Singleton<HUDTextHandler>
	{
		/// <summary>
		/// Later members rank higher: TeammateRespawn beats everything, LastPeasant is lowest.
		/// Reordering the members changes which message wins.
		/// </summary>
		public enum HUDTextPriority : byte
		{
			LastPeasant,
			SabotageTwo,
			SabotageOne,
			Reviving,
			ZoneClosing,
			TeammateRespawn
		}

		[Separator("References", true)]
		[SerializeField] private TextMeshProUGUI HUDTextMesh;
		[SerializeField] private GameObject spawnedObjectsParent;

		[Header("Spawnable Objects")]
		[SerializeField] private Image ravenTargetIcon;

		private Dictionary<string, HUDText> hudTexts = new Dictionary<string, HUDText>();
		private KeyValuePair<string, HUDText> highestPriorityText;
		/// <summary>
		/// Transparent white, so the HUD starts invisible and fades to nothing when no text is
		/// enabled.
		/// </summary>
		private Color targetColor = new Color(1, 1, 1, 0);

		/// <summary>A game starts: the last game's texts and icons go, and the HUD text shows.</summary>
		public void StartGame()
		{
			ResetHUDText();
			RemoveAllSpawnedObjects();
			HUDTextMesh.gameObject.SetActive(true);
		}

		/// <summary>The game is over: its texts and icons go, and the HUD text hides.</summary>
		public void EndGame()
		{
			ResetHUDText();
			RemoveAllSpawnedObjects();
			HUDTextMesh.gameObject.SetActive(false);
		}

		/// <summary>
		/// Fades in or fades out the text for effect
		/// </summary>
		private void Update()
		{
			if (targetColor != HUDTextMesh.color)
			{
				// Lerping by speed times deltaTime eases toward the target, so at 2 and 60 fps
				// each frame closes about 3% of the remaining gap.
				HUDTextMesh.color = Color.Lerp(HUDTextMesh.color, targetColor, TEXT_FADE_SPEED * Time.deltaTime);
			}
		}

		/// <summary>
		/// Allows developer to add text to the mesh before runtime
		/// </summary>
		/// <param name="_id"> Key for future reference (Use a constant)</param>
		/// <param name="_text"> The actual HUD text</param>
		/// <param name="_priority"> The priority of the HUD text</param>
        public void AddText(string _id, string _text, HUDTextPriority _priority)
        {
            AddText(_id, _text, _priority, Color.white);
        }
		
		/// <summary>
		/// Allows developer to add text to the mesh before runtime
		/// </summary>
		/// <param name="_id"> Key for future reference (Use a constant)</param>
		/// <param name="_text"> The actual HUD text</param>
		/// <param name="_priority"> The priority of the HUD text</param>
		/// <param name="_color"> The color of the text </param>
		public void AddText(string _id, string _text, HUDTextPriority _priority, Color _color)
		{
			if (string.IsNullOrEmpty(_id))
            {
                Utilities.Log.PrintError("Id of added text was invalid!");
                return;
            }
			// Duplicate ids are rejected, so an existing entry keeps its text, priority and color.
			if (hudTexts.ContainsKey(_id))
			{
				Utilities.Log.PrintError($"Id of {_id} already registered. If this is correct, please use {nameof(EditText)} instead.");
				return;
			}

			// New texts start disabled and stay hidden until EnableText is called for them.
			hudTexts.Add(_id, new HUDText()
			{
				text = _text,
				enabled = false,
				priority = _priority,
				color = _color
			});
		}

		/// <summary>
		/// Edits an existing text value, this can also be set as the highest priority text. This can result in a different color than the original
		/// </summary>
		/// <param name="_id"> The id of the hudText in the dictionary </param>
		/// <param name="_text"> Text to replace </param>
		/// <param name="_setHighestPriority"> Should this be the highest priority </param>
		public void EditText(string _id, string _text, bool _setHighestPriority = false)
		{
			if (!hudTexts.ContainsKey(_id))
			{
				Utilities.Log.PrintError($"Id of {_id} not registered. If this is correct, please use {nameof(AddText)} instead. \n Got id " + _id);
				return;
			}
			hudTexts[_id].text = _text;
			if (_setHighestPriority)
			{
				// This override lasts only until the next enable, disable or reset recomputes the
				// winner by priority.
				highestPriorityText = new KeyValuePair<string, HUDText>(_id, hudTexts[_id]);
			}
			// Only the displayed string is refreshed; the fade color and the winner are unchanged
			// unless the override above applied.
			UpdateText();
		}

		/// <summary>
		/// Will either add or edit the specified text
		/// </summary>
		/// <param name="_id"> The id of the hudText in the dictionary</param>
		/// <param name="_text"> Text to replace in edit </param>
		/// <param name="_priority"> The priority of the HUD text </param>
		/// <param name="_setHighestPriority"> Should this be the highest priority </param>
		public void AddOrEditText(string _id, string _text, HUDTextPriority _priority, bool _setHighestPriority = false)
		{
			if (!hudTexts.ContainsKey(_id))
			{
				// Only an error is logged; the new text is still added, but not as highest
				// priority.
				if(_setHighestPriority) Utilities.Log.PrintError($"Cannot default a new text to highest priority");
				AddText(_id, _text, _priority);
			}
			else
			{
				EditText(_id, _text, _setHighestPriority);
			}
		}
		
		/// <summary>
		/// Will enable the chosen text based on the key provided
		/// </summary>
		/// <param name="_id"> The id of the hudText in the dictionary</param>
		public void EnableText(string _id)
		{
			if (!hudTexts.ContainsKey(_id))
            {
                Utilities.Log.PrintError($"Id of {_id} not registered. Please add or edit a text");
                return;
            }
			// Enabling and disabling both rerun the priority selection, so the shown text can
			// switch immediately.
			hudTexts[_id].enabled = true;
			SetHighestPriorityText();
		}

		/// <summary>
		/// Will disable the chosen text based on the key provided
		/// </summary>
		/// <param name="_id"> The id of the hudText in the dictionary</param>
		public void DisableText(string _id)
		{
			if (!hudTexts.ContainsKey(_id))
			{
				Utilities.Log.PrintError($"Id of {_id} not registered. Please add or edit a text");
				return;
			}
			hudTexts[_id].enabled = false;
			SetHighestPriorityText();
		}

		/// <summary>
		/// Completely clears all HUD text
		/// </summary>
		public void ResetHUDText()
		{
			//Create a list of keys to remove before clearing
			var keys = new List<string>();
            foreach (var keyValuePair in hudTexts)
            {
                keys.Add(keyValuePair.Key);
            }
            // Keys are copied first because removing entries while enumerating the dictionary
            // would throw.
            foreach (var key in keys)
            {
                hudTexts.Remove(key);
            }
            // With no entries left, the target becomes transparent and the HUD fades out, while
            // the last string stays in the mesh.
            SetHighestPriorityText();
		}

		/// <summary>
		/// Sets a new highest priority HUD text
		/// </summary>
		private void SetHighestPriorityText()
		{
			//Reset the highest priority text 
			highestPriorityText = new KeyValuePair<string, HUDText>();

			//Get the first instance of enabled text
			foreach (var keyValuePair in hudTexts)
			{
				if (keyValuePair.Value.enabled)
				{
					highestPriorityText = keyValuePair;
					break;
				}
			}

			//Find if any are a higher priority
			foreach (var hudText in hudTexts)
			{
				// Using >= means that among equal priorities the last enabled entry in enumeration
				// order wins, not the first.
				if (hudText.Value.enabled && hudText.Value.priority >= highestPriorityText.Value.priority)
				{
					highestPriorityText = hudText;
				}
			}

			//Update the text
			targetColor = new Color(1, 1, 1, 0);
			// If nothing is enabled, the text is left as it was and only faded out, so old text
			// does not flash away.
			if (!string.IsNullOrEmpty(highestPriorityText.Key))
			{
				targetColor = highestPriorityText.Value.color;
				HUDTextMesh.text = highestPriorityText.Value.text;
			}
		}

		/// <summary>
		/// Updates the text on the Text Mesh Pro text
		/// </summary>
		private void UpdateText()
		{
			// With nothing enabled (or after a reset) there is no shown text to refresh.
			if (string.IsNullOrEmpty(highestPriorityText.Key)) return;
			HUDTextMesh.text = highestPriorityText.Key != hudTexts[highestPriorityText.Key].text 
				? hudTexts[highestPriorityText.Key].text : highestPriorityText.Value.text;
		}

		/// <summary>
		/// Removes all intantiated objects from the Hud Text Mesh
		/// </summary>
		public void RemoveAllSpawnedObjects()
		{
			RemoveRavenTargetIcon();
		}

		/// <summary>
		/// Adds a icon showing the role that is being targeted
		/// </summary>
		/// <param name="role">Used to determine which icon to display</param>
		/// <param name="type">Used to determine if it is a role(anim) or team(voter) gallow icon</param>
		public void AddRavenTargetIcon(GGDRole role, RoleType type)
		{
			Sprite chosenIcon = null;

			// A LobbyGallow icon is chosen by the team icon name; if the name matches neither
			// case, the sprite stays null.
			if (type == RoleType.LobbyGallow) 
			{
				//gets icon associated with associated with the currently chosen team
				switch (role.voterMugshots.architectIcon.name) 
				{ 
					case "Architects":
					chosenIcon = role.displayInfo.displayMug;
					break;

					case "Villains":
					chosenIcon = role.displayInfo.displayMug;
					break;
				}
			}
			else 
			{
				// Every listed role picks the same sprite; a role not listed leaves the icon with
				// a null sprite.
				switch (role.gameRole.STORED_GAME_ROLE)
				{ 
					case Constants.GGDRole.Peasant:
						chosenIcon = role.displayInfo.displayMug;
						break;

					case Constants.GGDRole.Executioner:
						chosenIcon = role.displayInfo.displayMug;
						break;

					case Constants.GGDRole.Gallowmancer:
						chosenIcon = role.displayInfo.displayMug;
						break;

					case Constants.GGDRole.Physician:
						chosenIcon = role.displayInfo.displayMug;
						break;

					case Constants.GGDRole.Twin:
						chosenIcon = role.displayInfo.displayMug;
						break;

					case Constants.GGDRole.Soldier:
						chosenIcon = role.displayInfo.displayMug;
						break;

					case Constants.GGDRole.Sleuth:
						chosenIcon = role.displayInfo.displayMug;
						break;

					case Constants.GGDRole.Aristocrat:
						chosenIcon = role.displayInfo.displayMug;
						break;

					case Constants.GGDRole.Actor:
						chosenIcon = role.displayInfo.displayMug;
						break;

					case Constants.GGDRole.Jester:
						chosenIcon = role.displayInfo.displayMug;
						break;

					case Constants.GGDRole.Undertaker:
						chosenIcon = role.displayInfo.displayMug;
						break;

					case Constants.GGDRole.Politician:
						chosenIcon = role.displayInfo.displayMug;
						break;

					case Constants.GGDRole.Baker:
						chosenIcon = role.displayInfo.displayMug;
						break;

					case Constants.GGDRole.Alchemist:
						chosenIcon = role.displayInfo.displayMug;
						break;

					case Constants.GGDRole.Fisherman:
						chosenIcon = role.displayInfo.displayMug;
						break;

					case Constants.GGDRole.Blacksmith:
						chosenIcon = role.displayInfo.displayMug;
						break;

					case Constants.GGDRole.Detective:
						chosenIcon = role.displayInfo.displayMug;
						break;

					case Constants.GGDRole.MossMirth:
						chosenIcon = role.displayInfo.displayMug;
						break;

					case Constants.GGDRole.Instigator:
						chosenIcon = role.displayInfo.displayMug;
						break;

					case Constants.GGDRole.Mirth:
						chosenIcon = role.displayInfo.displayMug;
						break;

					case Constants.GGDRole.Amnesiac:
						chosenIcon = role.displayInfo.displayMug;
						break;

					case Constants.GGDRole.Blacksmiths:
						chosenIcon = role.displayInfo.displayMug;
						break;

					case Constants.GGDRole.Practitioner:
						chosenIcon = role.displayInfo.displayMug;
						break;

					case Constants.GGDRole.Gamhammer:
						chosenIcon = role.displayInfo.displayMug;
						break;
				}
			}
			
			// Icons are parented under spawnedObjectsParent, but removal destroys children of the
			// text mesh, so both must be the same transform for cleanup to work.
			Image icon = Instantiate(ravenTargetIcon, spawnedObjectsParent.transform);
			icon.sprite = chosenIcon;
		}

		
		/// <summary>
		/// Removes the raven target icon, remove other icons if more types are added in the future
		/// </summary>
		public void RemoveRavenTargetIcon()
        {
			int childCount = HUDTextMesh.transform.childCount;
			// Iterating backwards keeps the child indices valid while children are destroyed.
			for (int i = childCount - 1; i >= 0; i--) {
				Destroy(HUDTextMesh.transform.GetChild(i).gameObject);
			}
        }

		/// <summary>
		/// Private class to help assign priorities
		/// </summary>
		private class HUDText
		{
			public string text;
			public bool enabled;
			public HUDTextPriority priority;
			public Color color;
		}
		
		private const float TEXT_FADE_SPEED = 2;
	}
}
