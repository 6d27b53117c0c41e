using System;
using System.Collections;
using System.Threading.Tasks;
using CodeStage.AntiCheat.ObscuredTypes;
using Handlers.LoginSceneHandlers;
using Managers;
using Newtonsoft.Json;
using PlayFab;
using UnityEngine;
using UnityEngine.Networking;
using Date = Managers.Date;
using Random = System.Random;
using Task = System.Threading.Tasks.Task;
using UnityEngine.EventSystems;

namespace Handlers.LoadingSceneHandlers
{
	/// <summary>
	/// Object that is found on login scene which handles the logic of the slot machine logo at the start and loading panel
	/// </summary>
	public partial class LoadingSceneHandler : MonoBehaviour
	{
		public ObscuredString prefsPassword;
		public ObscuredString prefsSalt;

		public bool startApp;

		private void Start()
		{
			StartCoroutine(StartWithDelay());
		}

		private IEnumerator StartWithDelay()
		{
            LoadManager.Instance.Loading.OpenPanel();
            yield return null;
            startApp = true;
		}

		private void Update()
		{
			if (startApp)
				StartApp();
		}

		private void StartApp()
		{
			startApp = false;
			if (!GSaveManager.HasFile("preferences") || string.IsNullOrEmpty(prefsPassword) || string.IsNullOrEmpty(prefsSalt))
			{
				StartCoroutine(FixMyCanvas());
				return;
			}
			if (PlayerDataManager.playerData == null)
				PlayerDataManager.playerData = new PlayerData();

			try
			{
				PlayerDataManager.playerData.Preferences = JsonConvert.DeserializeObject<Preferences>(GSaveManager.CurrentSave().Read<string>("preferences"), new JsonSerializerSettings
				{
					TypeNameHandling = TypeNameHandling.Auto
				});
			}
			catch (Exception e)
			{
#if UNITY_EDITOR
				print(e.Message);
#endif
			}

			try
			{
				AppSyncSignalRManager.NotificationStatus_ = JsonConvert.DeserializeObject<NotificationStatus>(GSaveManager.CurrentSave().Read<string>("notificationStatuses"));
			}
			catch (Exception e)
			{
#if UNITY_EDITOR
				print(e.Message);
#endif
			}

			try
			{
				PlayerDataManager.playerData.Extra_Data =  JsonConvert.DeserializeObject<ExtraData>(GSaveManager.CurrentSave().Read<string>("extraData"), new JsonSerializerSettings
				{
					TypeNameHandling = TypeNameHandling.Auto
				});
			}
			catch (Exception e)
			{
#if UNITY_EDITOR
				print(e.Message);
#endif
			}

			if (PlayerDataManager.playerData.Extra_Data == null)
			{
				PlayerDataManager.playerData.Extra_Data = new ExtraData();
			}

			SocialWrapper.Account_.UserName.Value = prefsPassword;
			SocialWrapper.Account_.UserId.Value = prefsSalt;

			Action check = () => Date.changeBackground.Invoke(Date.month, Date.day);
			check += () =>
			{
				try
				{
					if (UIHelper.Instance != null)
						UIHelper.Instance.fillInfoPanel?.SetActive(SocialWrapper.Account_.UserName.Value.Contains("Player_"));
				}
				catch (Exception e)
				{
#if UNITY_EDITOR
					print(e.Message);
#endif
				}
			};


			check += () =>
			{
				if (!SocialWrapper.Account_.UserName.Value.Contains("Player_"))
				{
					PlayFabHandler.Instance.cronResult = 5;

					PlayFabHandler.Instance.PlayFabLogin();

					LoadManager.Instance.Loading.ClosePanel();
				}
			};

			StartCoroutine(SocialWrapper.OnSignInSilently(check));
			try
			{
				if (PlayerDataManager.playerData.Preferences is {musicEnable: true}) SoundManager.Instance.PlayTrack(ETrackType.MENU);
			}
			catch (Exception e)
			{
#if UNITY_EDITOR
				print(e.Message);
#endif
			}
		}

		private IEnumerator FixMyCanvas()
		{
			yield return new WaitForSeconds(0.1f);
			LoadManager.Instance.Loading.ClosePanel();
		}
	}
}
