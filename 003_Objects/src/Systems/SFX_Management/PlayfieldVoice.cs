using Photon.Pun;
using UnityEngine;

namespace Systems.SFX_Management
{
    /// <summary>
    /// The playfield's voice: the sounds a panel on the playfield plays, and how late the other
    /// players hear them.
    /// </summary>
    public class PlayfieldVoice : MonoBehaviour
    {
        /// <summary>How late the other players hear what is played, in milliseconds (the network's ping while online).</summary>
        public static float PlaybackDelay => PhotonNetwork.IsConnected ? PhotonNetwork.GetPing() : 0f;

        [SerializeField] private AudioSource source;

        public void PlaySFX(AudioClip clip)
        {
            if (clip == null) return;
            if (source == null)
                source = GetComponent<AudioSource>() ?? gameObject.AddComponent<AudioSource>();
            source.PlayOneShot(clip);
        }
    }
}
