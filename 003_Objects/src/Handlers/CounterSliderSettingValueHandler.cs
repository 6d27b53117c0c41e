/*
 * Drives a numeric setting from a slider and shows the value in a counter, either as the number
 * itself or as a configured label. The label is translated when it has a key. Dragging the slider
 * copies its position into valueSet and redraws through SetValueToUI. In matchmaking, lobby, party
 * and debug contexts, SetValueToUI narrows the slider's range to bounds chosen by player count and
 * clamps the shared cachedAdaptiveValue. Boolean settings are capped at 1. When the maximum
 * changes, the current position is rescaled in proportion. RefreshSettings reloads the value from
 * GameSettingsHandler's caches.
 */
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Handlers
{
	public partial class CounterSliderSettingValueHandler : SettingsHandler.SettingValueHandler
	{
		/// <summary>
		/// Index 0 applies to five or fewer players, index 1 to six, and so on; past the end of
		/// either array the last entry is reused.
		/// </summary>
		[Header("This array defines the minimum possible values for this setting", order = 0)]
		[Space(-10, order = 1)]
		[Header("based on the number of players. If shorter than 16 there will be no bound for the missing players", order = 2)]
		[Space(10, order = 3)]
		[Space(25)]
		public int[] minimumValues;

		[Header("This array defines the maximum possible values for this setting", order = 0)]
		[Space(-10, order = 1)]
		[Header("based on the number of players. If shorter than 16 there will be no bound for the missing players", order = 2)]
		[Space(10, order = 3)]
		[Space(25)]
		public int[] maximumValues;

		public TextMeshProUGUI counter;

		public SoundUISlider slider;

		public float valueSet;
		private bool ValueChanged = false;

		public bool areValuesTexts = false;

		public CounterSliderTextValue[] valueTexts;

		private void Start()
		{
			slider.onValueChanged.AddListener((value) =>
			{
				SetValueWithoutSending();
			});
		}

		/// <summary>
		/// Copies the slider position into valueSet and redraws the counter; unlike SendSettings it
		/// leaves ValueChanged untouched.
		/// </summary>
		private void SetValueWithoutSending()
		{
			valueSet = slider.value;

			SetValueToUI(valueSet);
		}

		[System.Serializable]
		public struct CounterSliderTextValue
		{
			public float value;
			public string text;
			public string translationKey;
		}

		public void SendSettings()
		{
			ValueChanged = true;
		}

		public override void SetValueToUI(float value)
		{
			if (valueTexts == null)
				valueTexts = new CounterSliderTextValue[]{};

			// Rounded up, so a maximum of 7.2 is treated as 8.
			var maxSliderValue = Mathf.Ceil(slider.maxValue);
			var initialMaxSliderValue = maxSliderValue;

			if(settingsHandler.launchContext == GameSettingsHandler.LaunchContext.MATCHMAKING || 
					settingsHandler.launchContext == GameSettingsHandler.LaunchContext.LOBBY || 
					settingsHandler.launchContext == GameSettingsHandler.LaunchContext.PARTY || 
					settingsHandler.launchContext == GameSettingsHandler.LaunchContext.DEBUG)
			{
				// Floored at 5 so that numPlayers - 5 below is never negative; a null player list
				// counts as 0 and so becomes 5.
				var numPlayers = Mathf.Max(PhotonNetwork.PlayerList?.Length ?? 0, 5);

				if(FindObjectOfType<MainMenuManager>(true) != null && FindObjectOfType<MainMenuManager>(true).presenceType == MainMenuManager.PresenceType.PARTY)
				{
					// In a party, the lobby's member limit replaces the current player count, with
					// the same floor of 5.
					numPlayers = Mathf.Max(Steamworks.SteamMatchmaking.GetLobbyMemberLimit(new Steamworks.CSteamID(RetrieveSessionInformation.fetchedLobbyData.PartyId)), 5);
				}

				int minimumVal = 0;
				int maximumVal = 1;

				// if we're going past the last player, use the last numbers in the array
				if (numPlayers - 4 >= minimumValues.Length)
				{
					minimumVal = minimumValues[minimumValues.Length - 1];
				}
				else
				{
					// For example, 6 players with a three-entry array read index 1.
					minimumVal = minimumValues[numPlayers - 5];
				}

				if (numPlayers - 4 >= maximumValues.Length)
				{
					maximumVal = maximumValues[maximumValues.Length - 1];
				}
				else
				{
					maximumVal = maximumValues[numPlayers - 5];
				}

				// the minimum value cannot be higher than the maximum
				minimumVal = Mathf.Min(minimumVal, maximumVal);

				// Keeps the cached adaptive value inside the bounds, so 9 with bounds 2..6 becomes
				// 6.
				GameSettingsHandler.Instance.cachedAdaptiveValue = Mathf.Min(Mathf.Max(GameSettingsHandler.Instance.cachedAdaptiveValue, minimumVal), maximumVal);

				// the max value is the maximum value from the maximum values array OR the number of players - the final boss role (-1)
				maxSliderValue = Mathf.Min(maximumVal, numPlayers - 1);
			}

			if(settingObjectHandler.settingObject.settingType == GameSettingsHandler.SettingsObject.SettingType.BOOLEAN)
			{
				maxSliderValue = 1;
			}

			// Rescales the position to the new range: 4 on a maximum of 8, moved to a maximum of
			// 5, gives ceil(2.5) = 3. The passed value is then replaced by that result.
			if(maxSliderValue != slider.maxValue)
			{
				slider.value = Mathf.Ceil((slider.value / initialMaxSliderValue) * maxSliderValue);
				slider.maxValue = maxSliderValue;
				value = slider.value;
			}

			if (areValuesTexts)
			{
				for (int i = 0; i < valueTexts.Length; i++)
				{
					// Exact float match; the first matching entry wins, and if none matches the
					// counter text is left as it was.
					if (value == valueTexts[i].value)
					{
						counter.text = valueTexts[i].text;
						
						if(TranslationManager.Instance != null)
						{
							// An empty translation key falls back to the literal text.
							if(valueTexts[i].translationKey.Equals(""))
							{
								counter.text = valueTexts[i].text;
							}
							else
							{
								counter.text = TranslationManager.GetTranslation(valueTexts[i].translationKey);
							}
						}
						else
						{
							counter.text = valueTexts[i].text;
						}
						break;
					}
				}
			}
			else
			{
				counter.text = value.ToString();
			}

			// Unity's Slider fires onValueChanged when this assignment changes the value, which
			// re-enters through SetValueWithoutSending with the same value.
			slider.value = value;
		}

		public override float GetValueFromUI()
		{
			return slider.value;
		}

		public override void SetInteractable(bool interactable)
		{
			slider.interactable = interactable;
		}

		/// <summary>
		/// FillWithBots reads its own cached value and MaxPlayers is left untouched. Every other
		/// setting reads optionsIndices at the current option index from its cachedSettings entry.
		/// </summary>
		public override void RefreshSettings()
		{
			int currentIndex = settingObjectHandler.currentOptionIndex;

			if (settingObjectHandler.settingObject.settingID.Equals("FillWithBots"))
			{
				SetValueToUI(GameSettingsHandler.Instance.cachedFillWithBotsValue);
			}
			else if (settingObjectHandler.settingObject.settingID.Equals("MaxPlayers"))
			{
			}
			else
			{
				SetValueToUI(GameSettingsHandler.Instance.cachedSettings[settingObjectHandler.settingIndex].optionsIndices[currentIndex]);
			}
		}

		/// <summary>
		/// The cast truncates, so 3.7 reports "3".
		/// </summary>
		public override string GetValueFromUIString()
		{
			return ((int)slider.value).ToString();
		}
	}
}
