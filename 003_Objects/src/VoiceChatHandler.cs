/*
 * Defines a Unity voice-chat handler base whose virtual members cover login, echo channel, muting,
 * occlusion, per-user and input volume, speaking detection, channel membership and local
 * recording. In this type every virtual method has an empty body or returns false or 0f, so an
 * instance reports itself as logged out, disconnected, silent and in no channel, and ignores every
 * command. The only methods that return stored state are the three non-virtual getters, which read
 * chatType and currentLoginError. The protected fields hold that shared state for derived
 * handlers.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;

public partial class VoiceChatHandler : MonoBehaviour
{
	/// <summary>
	/// Not virtual, so a derived handler changes what this reports only by assigning chatType.
	/// </summary>
	public ChatTypes.VoiceChatType GetChatType()
	{
		return chatType;
	}

	public virtual bool IsLoggedIn()
	{
		return false;
	}

	/// <summary>
	/// Returns currentLoginError as last assigned.
	/// </summary>
	public string GetCurrentLoginError()
	{
		return currentLoginError;
	}

	public virtual void JoinEchoChannel(string token = null)
	{
	}

	public virtual bool IsInEchoChannel()
	{
		return false;
	}

	public virtual void ReconnectVoice()
	{
	}

	/// <summary>
	/// The base body ignores the reason; None is the enum's zero value and so the default.
	/// </summary>
	public virtual void LeaveAllChannels_FireAndForget(VoiceChatHandler.LeaveReason reason)
	{
	}

	public virtual void SimulateDisconnect()
	{
	}

	public virtual void MuteLocalMic(bool mute)
	{
	}

	public virtual void MuteAllRemotePlayers(bool muted)
	{
	}

	public virtual void MuteRemotePlayer(string id, bool muted)
	{
	}

	public virtual void OccludeRemoteUser(string id, string reason = "")
	{
	}

	public virtual void UnOccludeRemoteUser(string id, bool fade = false)
	{
	}

	public virtual void ClearAllOcclusion()
	{
	}

	/// <summary>
	/// Takes a normalized value, unlike SetRemoteUserLocalVolume below, which takes a raw float;
	/// both ignore all arguments in this type.
	/// </summary>
	public virtual void SetRemoteUserLocalVolumeNormalized(string userId, float normalizedValue, bool forceMuteOnZero = false)
	{
	}

	public virtual void SetRemoteUserLocalVolume(string userId, float volume = 0f, bool stopFadingIn = true)
	{
	}

	public virtual void SetInputDeviceVolumeAdjustmentNormalized(float normalizedValue)
	{
	}

	public virtual void SetInputDeviceVolumeAdjustment(int value = 0)
	{
	}

	/// <summary>
	/// Returns 0f for any userId, including null or unknown ids.
	/// </summary>
	public virtual float GetInputVolumeIndicationValue(string userId)
	{
		return 0f;
	}

	public virtual void SetRemoteAudioMixerGroup(string userId, AudioMixerGroup group)
	{
	}

	public virtual bool HasAutoVAD()
	{
		return false;
	}

	public virtual void SetMicSensitivity(int sensitivity)
	{
	}

	public virtual float GetLocalVoiceEnergy()
	{
		return 0f;
	}

	public virtual bool IsLocalPlayerSpeaking()
	{
		return false;
	}

	public virtual bool IsPlayerSpeaking(string id)
	{
		return false;
	}

	public virtual void ToggleEchoCancellation(bool enabled)
	{
	}

	public virtual void MicInputTypeChanged(global::Managers.SettingsManagers.MicInputManager.EMicInputType inputType)
	{
	}

	public virtual void HandleEvent(object[] args)
	{
	}

	public virtual bool AmIConnectedToVoice()
	{
		return false;
	}

	public virtual bool ConnectedToVoiceService()
	{
		return false;
	}

	public virtual bool IsLocalPlayerInChannel(ChatTypes.ChannelType channelType)
	{
		return false;
	}

	public virtual bool IsPlayerInChannel(string userId, ChatTypes.ChannelType channelType)
	{
		return false;
	}

	/// <summary>
	/// The interest group is a byte, so only values 0 to 255 can be passed.
	/// </summary>
	public virtual void OnCanHearPlayer(byte interestGroup)
	{
	}

	public virtual void OnCannotHearPlayer(byte interestGroup)
	{
	}

	public virtual void StartLocalRecorder()
	{
	}

	/// <summary>
	/// sendRecording defaults to false; the base body does nothing either way.
	/// </summary>
	public virtual void StopLocalRecorder(bool sendRecording = false)
	{
	}

	public virtual void ShowDebugStats()
	{
	}

	// Fields
	protected VoiceChatManager voiceManager;

	protected ChatTypes.VoiceChatType chatType;

	protected bool isInitialized;

	[SerializeField]
	private PermissionsHandler permissionsHandler;

	[SerializeField]
	protected LocalRecorder localRecorder;

	protected ChatTypes.ListeningGroup activeListeningGroupCache;

	protected List<string> cachedLocalVolumesWithoutOcclusion;

	[HideInInspector]
	public string currentPlayerReporting;

	protected string localEchoChannelName;

	protected string currentRoomStringId;

	protected bool forceMuted;

	protected bool isInEchoChannel;

	/// <summary>
	/// These limits are public statics, so one value is shared by every handler instance.
	/// </summary>
	public static int MIN_INPUT_VOLUME_ADJUSTMENT_LOCAL;

	public static int MAX_INPUT_VOLUME_ADJUSTMENT_LOCAL;

	public static int MUTE_INPUT_VOLUME_ADJUSTMENT_OTHERS;

	public static int MIC_SENSITIVITY_MAX;

	public static bool ENABLE_FADE;

	private bool inputDeviceListenerSet;

	protected Action inputDeviceChangedCallback;

	protected string currentLoginError;

	[HideInInspector]
	public bool loginErrorPanelShown;

	[Header("Debugs")]
	[SerializeField]
	private GameObject debugContainer;

	[SerializeField]
	protected TMP_Text statsText;

	protected bool showDebugs;

	// Nested Types
	[Serializable]
	public enum LeaveReason
	{
		None,
		LeftRoom,
		MovingToEcho,
		Disconnected
	}
}
