using System;
using UnityEngine;

namespace Objects;

/// <summary>
/// Server-supplied version and feature config: per-platform and beta versions, Photon app ids, and
/// nested option blocks. Field names are the serialized keys, so renaming one changes which value
/// is read.
/// </summary>
[Serializable]
public class GGDVersion
{
	public string PhotonRealtimeAppId;

	public string PhotonVoiceAppId;

	public bool Allow;

	public int RetryTime;

	public int AllowFactor;

	public string Message;

	public string MessageUrl;

	public bool RequiresUpdate;

	public string Version;

	/// <summary>
	/// This build's version with its hotfix number (dot separated), which version checks compare.
	/// </summary>
	public string VersionHotFix;

	/// <summary>
	/// The kick variables' level from which a region's ping is taken.
	/// </summary>
	public int maxForDeviceInfo;

	public string BetaVersion;

	public string IosVersion;

	public string IosBetaVersion;

	public string AndroidVersion;

	public string AndroidBetaVersion;

	public string PTRVersion;

	public string PTREndpoint;

	public string NSEndpoint;

	public GGDCodeRedemptionVersion CodeRedemption;

	public GGDQuickPlayOptions QuickPlayOptions;

	public GGDTutorialOptions TutorialOptions;

	public GGDGiftingOptions GiftingOptions;
}
