using System.Runtime.InteropServices;
using UnityEngine.Scripting;

namespace UnityEngine.iOSSpeakerFail
{
    public class iOSSpeakerFail : MonoBehaviour
    {
        private static bool audioWatcherCalled = false;
        private static bool listenerEnabled = false;

        #region Functions

        private void Awake()
        {
#if ((!UNITY_EDITOR) && (UNITY_IOS))
            SetupRecording();
#endif
        }

        public static void ForceToSpeaker()
        {
#if ((!UNITY_EDITOR) && (UNITY_IOS))
            _SpeakerFix_ForceToSpeaker();
#endif
        }

        public static void EnableAudioListener(bool enable)
        {
            listenerEnabled = enable;
#if ((!UNITY_EDITOR) && (UNITY_IOS))
            AudioListener.volume = enable ? 1.0f : 0.0f;
#endif
        }

        public static void StartAudioWatcheriOS()
        {
#if ((!UNITY_EDITOR) && (UNITY_IOS))
            _SpeakerFix_StartAudioWatcher();
#endif
        }

        public static void ResetAudio()
        {
#if ((!UNITY_EDITOR) && (UNITY_IOS))
            _SpeakerFix_ResetAudio();
#endif
        }

        public static void SetupRecording()
        {
#if ((!UNITY_EDITOR) && (UNITY_IOS))
            _SpeakerFix_SetupRecording();
#endif
        }

        #endregion

        #region Unity

        public void OnApplicationQuit()
        {
#if ((!UNITY_EDITOR) && (UNITY_IOS))
            ResetAudio();
#endif
        }

        public void OnApplicationFocus(bool focus)
        {
#if ((!UNITY_EDITOR) && (UNITY_IOS))
            if (focus)
            {
                ForceToSpeaker();
            }
#endif
        }

        #endregion

#if ((!UNITY_EDITOR) && (UNITY_IOS))
        [DllImport("__Internal")]
        public static extern void _SpeakerFix_SetListenerEnabled(bool enabled);
        [DllImport("__Internal")]
        public static extern void _SpeakerFix_ForceToSpeaker();
        [DllImport("__Internal")]
        public static extern void _SpeakerFix_StartAudioWatcher();
        [DllImport("__Internal")]
        public static extern void _SpeakerFix_ResetAudio();
        [DllImport("__Internal")]
        public static extern void _SpeakerFix_SetupRecording();
#endif
    }
}
