using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace Handlers.CommonHandlers
{
    /// <summary>The Opus codec's settings as the voice options offer them.</summary>
    public static class PhotonToUnityOpusCodec
    {
        /// <summary>The index of the default frame duration (20 ms) among the options 10, 20 and 40 ms.</summary>
        public const int DurationToDefaultInt = 1;
    }

    /// <summary>The game's master audio mixer, set by the settings panel.</summary>
    public static class MasterAudioMixer
    {
        public static AudioMixer Mixer { get; private set; }

        public static void SetMasterMixer(AudioMixer mixer) => Mixer = mixer;
    }

    /// <summary>What kind of prefab an object belongs to.</summary>
    public class PrefabType : MonoBehaviour
    {
        public enum PrefabTypes
        {
            None,
            MenuSceneObject,
            GameSceneObject
        }

        public PrefabTypes type;
    }

    /// <summary>Runs coroutines for the object it is on.</summary>
    public class CoroutineManager : MonoBehaviour
    {
    }

    /// <summary>A label showing a player's name, set by their id.</summary>
    public class NameChanger : MonoBehaviour
    {
        [SerializeField] private TMPro.TMP_Text label;

        private string nameId = "";

        public void SetNameId(string id)
        {
            nameId = id ?? "";
            if (label != null) label.text = nameId;
        }

        public string GetName() => nameId;
    }

    /// <summary>A main category of bug reports.</summary>
    public interface IReportCategory
    {
    }

    /// <summary>A sub-category of bug reports.</summary>
    public interface IReportSubCategory
    {
    }

    /// <summary>A bug report's category or sub-category, known by its name (what the report sends).</summary>
    public class ReportCategory : IReportCategory, IReportSubCategory
    {
        public string name;

        public override string ToString() => name;
    }

    /// <summary>The pages of the support popup.</summary>
    public enum SupportPageState
    {
        None,
        BugReport,
        ReportPlayer
    }

    /// <summary>The settings' kinds of volume.</summary>
    public static class SettingsExtensions
    {
        public enum Volume
        {
            Master,
            Voice,
            Music,
            SFX,
            UI
        }
    }

    /// <summary>The range of the settings' steppers (a player's volume steps from Min to Max).</summary>
    public static class SettingsSlider
    {
        public const int Min = -10;
        public const int Max = 10;
    }

    /// <summary>Scroll views set back to their start.</summary>
    public static class ScrollRectExtensions
    {
        /// <summary>Scrolls back to the top left.</summary>
        public static void ResetScrollbar(this ScrollRect scrollRect)
        {
            scrollRect.verticalNormalizedPosition = 1f;
            scrollRect.horizontalNormalizedPosition = 0f;
        }
    }
}
