using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using Photon.Voice.PUN;
using Photon.Voice.Unity;
using UnityEngine;

/// <summary>
/// The voice chat on Photon Voice (VoiceChatManager's default type): the local mic is the scene's recorder, each
/// other player is heard through the speaker on their player object. A player's local volume is kept as set; it
/// sounds through the speaker unless the local player is deafened or the player is occluded (out of view).
/// </summary>
public class PhotonVoiceChatHandler : VoiceChatHandler
{
	[SerializeField]
	private Recorder recorder;

	private readonly Dictionary<string, float> localVolumes = new Dictionary<string, float>();

	private readonly HashSet<string> occluded = new HashSet<string>();

	private bool allRemoteMuted;

	private void Awake()
	{
		chatType = ChatTypes.VoiceChatType.PhotonVoice;
		voiceManager = VoiceChatManager.Instance;
		if (recorder != null)
			PhotonVoiceNetwork.Instance.PrimaryRecorder = recorder;
		isInitialized = true;
	}

	public override bool IsLoggedIn()
	{
		return isInitialized;
	}

	/// <summary>The recorder transmits unless muted (or muted by the server).</summary>
	public override void MuteLocalMic(bool mute)
	{
		if (recorder == null)
			return;
		recorder.RecordingEnabled = true;
		recorder.TransmitEnabled = !mute && !forceMuted;
	}

	public override bool IsLocalPlayerSpeaking()
	{
		return recorder != null && recorder.RecordingEnabled && recorder.TransmitEnabled;
	}

	/// <summary>Deafened: every other player is silent until undeafened.</summary>
	public override void MuteAllRemotePlayers(bool muted)
	{
		allRemoteMuted = muted;
		foreach (string id in localVolumes.Keys)
			Apply(id);
	}

	public override void SetRemoteUserLocalVolumeNormalized(string userId, float normalizedValue, bool forceMuteOnZero = false)
	{
		localVolumes[userId] = Mathf.Clamp01(normalizedValue);
		Apply(userId);
	}

	public override void SetRemoteUserLocalVolume(string userId, float volume = 0f, bool stopFadingIn = true)
	{
		SetRemoteUserLocalVolumeNormalized(userId, volume);
	}

	public override void OccludeRemoteUser(string id, string reason = "")
	{
		if (occluded.Add(id))
			Apply(id);
	}

	public override void UnOccludeRemoteUser(string id, bool fade = false)
	{
		if (occluded.Remove(id))
			Apply(id);
	}

	public override void ClearAllOcclusion()
	{
		var ids = new List<string>(occluded);
		occluded.Clear();
		foreach (string id in ids)
			Apply(id);
	}

	/// <summary>Leaving stops the mic's transmission and forgets who is occluded.</summary>
	public override void LeaveAllChannels_FireAndForget(VoiceChatHandler.LeaveReason reason)
	{
		if (recorder != null)
			recorder.TransmitEnabled = false;
		occluded.Clear();
	}

	/// <summary>The volume the player is heard at now: 0 when deafened or occluded, else the local volume set (full by default).</summary>
	public float GetHeardVolume(string userId)
	{
		if (allRemoteMuted || occluded.Contains(userId))
			return 0f;
		return localVolumes.TryGetValue(userId, out float volume) ? volume : 1f;
	}

	private void Apply(string userId)
	{
		if (!PlayableEntity.PlayableEntities.TryGetValue(userId, out PlayableEntity player) || player == null)
			return;
		Speaker speaker = player.GetComponentInChildren<Speaker>();
		if (speaker != null)
			speaker.SetVolume(GetHeardVolume(userId));
	}
}
