/*
 * Keeps the current session's game log and builds bug reports from it. Start clears the persistent
 * Logs directory when the last access time is missing or more than a day old, recreates the
 * directory and starts a fresh GameLogs. It then subscribes HandleLog to Unity's log messages, so
 * exceptions, errors, warnings and asserts are added as entries. The two GenerateLogRequest
 * methods wrap that log with app, platform and report details in a BugReport and hand it to
 * craftingtonic.logs.GenerateLog.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Objects;
using ClawMachine;
using Handlers.CommonHandlers;
using UnityEngine;
using UnityEngine.CrashReportHandler;
using UnityEngine.SceneManagement;
using static Utils;

public class GameLoggerHandler : Singleton<GameLoggerHandler> {

	private const string LOGS_DIR = "/Logs";

	[SeparatorAttribute("Game Logs", true)]
	public GameLogs currentGameLogs;

	private string dirLocation;

	private void Start() {
		dirLocation = Application.persistentDataPath + LOGS_DIR;
		// A missing or unparsable value leaves the timestamp at 0, the Unix epoch. Math.Round
		// makes the age test coarse: 1.4 days rounds to 1 and keeps the logs, while 1.6 rounds to
		// 2 and clears them.
		long.TryParse(PlayerPrefs.GetString("LastAccessTimestamp"), out long lastAccessTimestamp);
		if(!PlayerPrefs.HasKey("LastAccessTimestamp") || Math.Round(DateTimeOffset.UtcNow.Subtract(DateTimeOffset.FromUnixTimeMilliseconds(lastAccessTimestamp)).TotalDays) > 1) {
			if(Directory.Exists(dirLocation)) {
				FileHandler.DeleteDirectory(dirLocation);
			}
		}
		if(!Directory.Exists(dirLocation)) {
			Directory.CreateDirectory(dirLocation);
		}
			
		currentGameLogs = new GameLogs();
		currentGameLogs.NewLogEntry("unknown", "This is the begining of the session!", 0);
		// Subscribed only after currentGameLogs exists, so HandleLog has a log to add to;
		// OnDestroy removes the handler.
		Application.logMessageReceived += HandleLog;

		// Stored in Unix milliseconds, the unit the age test above reads back.
		PlayerPrefs.SetString("LastAccessTimestamp", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString());
	}

	protected override void OnDestroy() {
		Application.logMessageReceived -= HandleLog;
	}

	private void HandleLog(string logString, string stackTrace, LogType type) {
		// Plain Log messages are ignored.
		if(type == LogType.Exception || type == LogType.Error || type == LogType.Warning || type == LogType.Assert) {
			currentGameLogs.NewLogEntry("unknown", $"{type}: {logString}\n{stackTrace}", 0);
		}
	}

	/// <summary>
	/// Stores the given timestamp as the last access time and starts a new log with the opening
	/// entry; the value should be Unix milliseconds to match the test in Start.
	/// </summary>
	public void RefreshLogs(long timestamp) {
		PlayerPrefs.SetString("LastAccessTimestamp", timestamp.ToString());
		if(Directory.Exists(dirLocation)) {
			FileHandler.DeleteDirectory(dirLocation);
		}

		currentGameLogs = new GameLogs();
		currentGameLogs.NewLogEntry("unknown", "This is the begining of the session!", 0);
	}

	public ReportSystemInfo GetSystemInfo() {
		return new ReportSystemInfo() {
			OSPlatform = SystemInfo.operatingSystem,
			OSVersion = Environment.OSVersion.ToString(),
			OSBuild = CrashReportHandler.GetUserMetadata("build"),
			DevicePlatform = Environment.OSVersion.Platform.ToString(),
			DeviceModel = SystemInfo.deviceModel,
			DeviceType = SystemInfo.deviceType.ToString(),
			DeviceWidth = Screen.width,
			DeviceHeight = Screen.height,
			DeviceRefreshRate = (int)Screen.currentResolution.refreshRateRatio.value
		};
	}

	/// <summary>
	/// Full report: it includes system info, the server logs URL as the extended report's start
	/// URL, and currentGameData as Extras. A null subCategory is sent as None.
	/// </summary>
	public Task<RequestResponse<BugReportResponse>> GenerateLogRequestFromServer(IReportCategory category, IReportSubCategory subCategory, string description, string roomCode, string matchId, string serverLogsUrl, string currentGameData) {
		BugReport bugReport = new() {
			Context = new() {
				platform = new() {
					type = Application.internetReachability.ToString(),
					loggedInAt = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()
				},
				app = new() {
					build = Application.version,
					deployUrl = GameUrls.GetGameUrls().Config.BaseUrl,
					environment = GameUrls.Env.ToString(),
					platform = Platform.ISpyMobile.ToString()
				},
				os = GetSystemInfo()
			},
			Content = new() {
				text = description,
				category = category.ToString(),
				subCategory = subCategory == null ? "None" : subCategory.ToString(),
				extendedReport = new() {
					service = "Unity Server",
					startUrl = serverLogsUrl
				}
			},
			GameLogs = currentGameLogs,
			Extras = currentGameData
		};

		return craftingtonic.logs.GenerateLog(bugReport);
	}

	/// <summary>
	/// Lighter report with no OS info, no start URL and no extras; otherwise it is built the same
	/// way as the server report.
	/// </summary>
	public Task<RequestResponse<BugReportResponse>> GenerateLogRequestLocal(IReportCategory category, IReportSubCategory subCategory, string description) {
		BugReport bugReport = new() {
			Context = new() {
				platform = new() {
					type = Application.internetReachability.ToString(),
					loggedInAt = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()
				},
				app = new() {
					build = Application.version,
					deployUrl = GameUrls.GetGameUrls().Config.BaseUrl,
					environment = GameUrls.Env.ToString(),
					platform = Platform.ISpyMobile.ToString()
				},
				os = null
			},
			Content = new() {
				text = description,
				category = category.ToString(),
				subCategory = subCategory == null ? "None" : subCategory.ToString(),
				extendedReport = new() {
					service = "Unity Server",
					startUrl = null
				}
			},
			GameLogs = currentGameLogs
		};

		return craftingtonic.logs.GenerateLog(bugReport);
	}

	public bool HasValidData() {
		return currentGameLogs.Segments.Any();
	}

}
