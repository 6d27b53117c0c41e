// Stand-in for Dark Tonic's Master Audio: sound groups are the children of the MasterAudio object, each with an
// AudioSource; playing a group by name plays its source.
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public class MasterAudio : MonoBehaviour
    {
        /// <summary>Plays the named sound group; false when there is no MasterAudio object or no such group.</summary>
        public static bool PlaySoundAndForget(string sType)
        {
            MasterAudio instance = FindObjectOfType<MasterAudio>();
            Transform group = instance == null ? null : instance.transform.Find(sType);
            AudioSource source = group == null ? null : group.GetComponent<AudioSource>();
            if (source == null) return false;
            source.Play();
            return true;
        }
    }
}
