// Stand-in for the Photon client with no server (Photon.Voice): the voice connection, recorder and speaker as
// plain state. No audio device is rebuilt and no voice server exists, so nothing links or plays.
using Photon.Realtime;
using UnityEngine;

namespace Photon.Voice
{
    public class OpusCodec
    {
        public enum FrameDuration { Frame2dot5ms = 2500, Frame5ms = 5000, Frame10ms = 10000, Frame20ms = 20000, Frame40ms = 40000, Frame60ms = 60000 }
    }

    /// <summary>The voice client of a voice connection; connected while its transport is.</summary>
    public class VoiceClient
    {
        private readonly LoadBalancingClient transport;

        public VoiceClient(LoadBalancingClient transport) { this.transport = transport; }

        public bool Connected { get { return transport.IsConnected; } }
    }
}

namespace Photon.Voice.Unity
{
    public class Recorder : MonoBehaviour
    {
        public byte InterestGroup { get; set; }
        /// <summary>Whether the recorder records and transmits: plain state, no audio device here.</summary>
        public bool RecordingEnabled { get; set; }
        public bool TransmitEnabled { get; set; }
    }

    public class Speaker : MonoBehaviour
    {
        /// <summary>Linked to a remote voice stream; none reaches this machine.</summary>
        public bool IsConnected { get; private set; }
        public bool IsPlaying { get { return IsConnected && enabled; } }
        public float OutputLevel { get; private set; }
        public float Volume { get; private set; } = 1f;

        public void SetVolume(float volume) { Volume = volume; }
    }

    public class VoiceConnection : MonoBehaviour
    {
        public LoadBalancingClient Client { get; } = new LoadBalancingClient();
        private VoiceClient voiceClient;

        public VoiceClient VoiceClient { get { return voiceClient ??= new VoiceClient(Client); } }
        public ClientState ClientState { get { return Client.State; } }
        public Recorder PrimaryRecorder { get; set; }
    }
}

namespace Photon.Voice.PUN
{
    public class PhotonVoiceNetwork : Photon.Voice.Unity.VoiceConnection
    {
        private static PhotonVoiceNetwork instance;

        /// <summary>The scene's voice network, made on a hidden object that persists when there is none.</summary>
        public static PhotonVoiceNetwork Instance
        {
            get
            {
                if (instance == null) instance = Object.FindObjectOfType<PhotonVoiceNetwork>();
                if (instance == null)
                {
                    var go = new GameObject("PhotonVoiceNetwork") { hideFlags = HideFlags.HideInHierarchy };
                    Object.DontDestroyOnLoad(go);
                    instance = go.AddComponent<PhotonVoiceNetwork>();
                }
                return instance;
            }
        }
    }
}
