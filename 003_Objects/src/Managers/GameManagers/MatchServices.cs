using System.Collections;
using System.Collections.Generic;
using Cinemachine;
using UnityEngine;
using UnityEngine.UI;

namespace Managers.GameManagers {
    /// <summary>The local player's match settings: side and colour.</summary>
    public class PlayerSettings : MonoBehaviour {
        public static PlayerSettings me;
        public bool IsImposter;
        public PlayerColor currentPlayerColor = new PlayerColor();
        public bool isLocal;

        private void Awake() { if (isLocal) me = this; }
        private void OnDestroy() { if (me == this) me = null; }

        [System.Serializable]
        public class PlayerColor { public int colorId; }
    }

    /// <summary>The task minigame open on screen, if any, and the interaction that opened it.</summary>
    public class TaskMinigameObject : MonoBehaviour {
        public static TaskMinigameObject Instance { get; private set; }
        public static bool IsInstanceValid => Instance != null;
        public TaskInteractionHandle currentTaskInteractionHandle;

        private void Awake() => Instance = this;
        private void OnDestroy() { if (Instance == this) Instance = null; }
    }

    /// <summary>Id of one task interaction; 0 means none.</summary>
    public struct TaskInteractionHandle {
        public int id;
        public bool IsValid() => id != 0;
    }

    /// <summary>The shadow a remote player leaves on the map; ClearAll removes every one.</summary>
    public class NetworkPlayerShadow : MonoBehaviour {
        private static readonly List<NetworkPlayerShadow> shadows = new List<NetworkPlayerShadow>();

        private void OnEnable() => shadows.Add(this);
        private void OnDisable() => shadows.Remove(this);

        public static void ClearAll() {
            foreach (var shadow in shadows.ToArray()) Destroy(shadow.gameObject);
            shadows.Clear();
        }
    }

    /// <summary>Sets up the map for a player who joined to watch: their own body and panels stay hidden.</summary>
    public class NetworkSpectatorSetup : MonoBehaviour {
        public static bool isSpectator;
        public static NetworkSpectatorSetup Instance { get; private set; }
        public GameObject[] hiddenForSpectators = new GameObject[0];

        private void Awake() => Instance = this;

        public void SpectatorSetup() {
            foreach (var go in hiddenForSpectators) if (go != null) go.SetActive(false);
        }
    }

    /// <summary>The per-player bad-connection markers.</summary>
    public class NetworkConnectionIndicators : MonoBehaviour {
        public static NetworkConnectionIndicators Instance { get; private set; }
        public readonly Dictionary<string, GameObject> indicators = new Dictionary<string, GameObject>();

        private void Awake() => Instance = this;

        public void ResetConnectionIndicators() {
            foreach (var indicator in indicators.Values) if (indicator != null) indicator.SetActive(false);
        }
    }

    /// <summary>The settings of the match being played, per task, and the match-event parameters built from them.</summary>
    public class GameplayConfigurationManager : MonoBehaviour {
        public static GameplayConfigurationManager Instance { get; private set; }
        public GameConfig CurrentGameConfig = new GameConfig();

        private void Awake() => Instance = this;

        public void ConstructCurrentGameConfig(Dictionary<string, object> parameters) {
            foreach (var task in CurrentGameConfig.tasks)
                foreach (var option in task.Value.options)
                    parameters[task.Key + "." + option.Key] = option.Value.ToString();
        }

        public class GameConfig {
            public readonly Dictionary<string, TaskConfiguration> tasks = new Dictionary<string, TaskConfiguration>();

            public TaskConfiguration GetTaskConfiguration(string taskId) =>
                tasks.TryGetValue(taskId, out var config) ? config : tasks[taskId] = new TaskConfiguration();
        }
    }

    /// <summary>One task's option states; an option never set counts as all disabled.</summary>
    public class TaskConfiguration {
        public readonly Dictionary<string, EConfigOptionSelectionState> options = new Dictionary<string, EConfigOptionSelectionState>();

        public EConfigOptionSelectionState GetOptionSelectionState(string optionId) =>
            options.TryGetValue(optionId, out var state) ? state : EConfigOptionSelectionState.ALL_DISABLED;
    }

    /// <summary>Shakes a virtual camera for a moment; the global intensity scales it unless overridden.</summary>
    public class ScreenShakeManager : MonoBehaviour {
        public static ScreenShakeManager Instance { get; private set; }
        public float globalIntensity = 1f;
        public float shakeDuration = 0.1f;

        private void Awake() => Instance = this;

        public void ShakeScreen(float intensity, CinemachineVirtualCamera virtualCamera, bool enableOverride) {
            if (virtualCamera == null) return;
            StartCoroutine(Shake(virtualCamera.transform, enableOverride ? intensity : intensity * globalIntensity));
        }

        private IEnumerator Shake(Transform target, float intensity) {
            Vector3 origin = target.localPosition;
            for (float t = 0; t < shakeDuration; t += Time.deltaTime) {
                target.localPosition = origin + (Vector3)(Random.insideUnitCircle * intensity);
                yield return null;
            }
            target.localPosition = origin;
        }
    }

    /// <summary>The panel that shows task visuals; it can be drawn through the sniper's scope stencil.</summary>
    public class VisualTaskPanel : MonoBehaviour {
        public static VisualTaskPanel Instance { get; private set; }
        public Mask stencilMask;
        private int siblingIndex;

        private void Awake() { Instance = this; siblingIndex = transform.GetSiblingIndex(); }

        public void StencilToVisualTaskPanel(bool stencil) {
            if (stencilMask != null) stencilMask.enabled = stencil;
        }

        public void ResetOrder() => transform.SetSiblingIndex(siblingIndex);
    }

    /// <summary>The destination map panel; CloseAfterASecond hides it one second later.</summary>
    public class DestinationMap : MonoBehaviour {
        public static DestinationMap Instance { get; private set; }

        private void Awake() => Instance = this;

        public void CloseAfterASecond() => StartCoroutine(Close());

        private IEnumerator Close() {
            yield return new WaitForSeconds(1f);
            gameObject.SetActive(false);
        }
    }

    /// <summary>The map's main UI animator (task announcements), driven by name.</summary>
    public partial class AnimationManager : MonoBehaviour {
        private static AnimationManager instance;
        public Animator animator;

        protected virtual void Awake() => instance = this;

        public static void SetBool(string name, bool value) {
            if (instance != null && instance.animator != null) instance.animator.SetBool(name, value);
        }
    }

    /// <summary>The map's own animator (report panel), driven by name.</summary>
    public class MapAnimationHandler : MonoBehaviour {
        private static MapAnimationHandler instance;
        public Animator animator;

        private void Awake() => instance = this;

        public static void SetBool(string name, bool value) {
            if (instance != null && instance.animator != null) instance.animator.SetBool(name, value);
        }
    }

    /// <summary>Scope renderers that follow the sniper's aim.</summary>
    public class HootSeekScopeAim : MonoBehaviour {
        private readonly List<Transform> parents = new List<Transform>();

        public void AddParent(Transform follower) => parents.Add(follower);

        private void LateUpdate() {
            foreach (var follower in parents) if (follower != null) follower.position = transform.position;
        }
    }
}
