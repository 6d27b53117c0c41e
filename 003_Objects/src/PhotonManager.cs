using Photon.Realtime;
using Photon.Voice.PUN;
using UnityEngine;

/// <summary>The Photon side of the voice chat: its connection and push-to-talk timing.</summary>
public class PhotonManager : MonoBehaviour
{
    public static PhotonManager Instance { get; private set; }

    /// <summary>The seconds push-to-talk takes to bring the voice back.</summary>
    public float voiceReactivationTimeByPtt = 1f;

    /// <summary>Whether the voice client is connected.</summary>
    public ConnectionState VoiceClientConnectionState =>
        PhotonVoiceNetwork.Instance.VoiceClient.Connected ? ConnectionState.Connected : ConnectionState.Disconnected;

    private void Awake() => Instance = this;
}
