using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Handlers.GameHandlers.TaskHandlers;
using Networking;
using UnityEngine;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels.Common;

[Serializable]
public partial class FastSFXGroup
{
    [SerializeField]
    private Utilities.SerializableDictionary<string, AudioClip> pairs = new();

    public bool Contains
    (
        string ID
    ) => pairs.ContainsKey(ID);

    /// <summary>
    /// Returns null for an unknown ID instead of throwing, because TryGetValue leaves clip at its
    /// default.
    /// </summary>
    public AudioClip this[
        string ID
    ] { get
    {
        pairs.TryGetValue(ID, out AudioClip clip);
        return clip;
    }}
}

public abstract partial class TaskPanel : MonoBehaviour
{
    public const float DEFAULT_CLOSE_DELAY = 0.25f;

    protected bool HasInitialized {get; private set;}
    // The task panel window that holds the panel, found on first use: the field is not serialized and nothing else sets it.
    protected TaskPanelHandler parentTaskPanelHandler { get => parentHandler ? parentHandler : parentHandler = GetComponentInParent<TaskPanelHandler>(true); set => parentHandler = value; }
    private TaskPanelHandler parentHandler;
    public event Action<bool> OnComplete;
    protected AudioSource source;
    // The panel's own AudioSource, found on first use: the field is not serialized and nothing else sets it.
    protected AudioSource audioSource { get => source ? source : source = GetComponent<AudioSource>(); set => source = value; }
    protected TaskPanel taskMaster;
		private bool isClosing;
		public Action<bool> onComplete;
		private Task task;
		// The panel's task component, added on first use where the prefab holds none.
		protected Task _task => task ??= TryGetComponent(out Task t) ? t : gameObject.AddComponent<Task>();

    /// <summary>The panel finds its window and its audio source (the prefab holds them).</summary>
    protected virtual void Awake()
    {
        parentHandler = GetComponentInParent<TaskPanelHandler>(true);
        source = GetComponent<AudioSource>();
    }

    /// <summary>The panel opens afresh: it is no longer closing.</summary>
    protected virtual void OnEnable()
    {
        isClosing = false;
    }
    
		/// <summary>
		/// Listeners are notified at once with success; the sound and the deactivation follow in
		/// the coroutine.
		/// </summary>
		protected void CompleteAndClose
		(
			float delay = DEFAULT_CLOSE_DELAY
		)
		{
			onComplete?.Invoke(true);
      OnComplete?.Invoke(true);
			StartCoroutine(CoCompleteAndClose(delay));
		}

		private IEnumerator CoCompleteAndClose
		(
			float delay
		)
		{
			// Waits one physics step before the sound and the delay, so the panel stays active for
			// at least one fixed update after the callbacks run.
			yield return new WaitForFixedUpdate();
			audioSource.Stop();
			// Stop cuts off any clip still playing, so only the progress clip is heard while the
			// panel closes.
			audioSource.PlayOneShot(TaskPanelHandler.ProgressClip);
			yield return new WaitForSeconds(delay);
			transform.gameObject.SetActive(false);
		}

		/// <summary>
		/// Closes without notifying listeners and without a sound; with the default delay of zero
		/// the panel is hidden after one yield.
		/// </summary>
		protected void Close(float delay = 0)
		{
			StartCoroutine(CoClose(delay));
		}

		private IEnumerator CoClose(float delay)
		{
			yield return new WaitForSeconds(delay);
			transform.gameObject.SetActive(false);
		}

		protected void FailAndClose(float delay = DEFAULT_CLOSE_DELAY)
		{
			onComplete?.Invoke(false);
			OnComplete?.Invoke(false);
			StartCoroutine(CoFailAndClose(delay));
		}

		/// <summary>
		/// Same sequence as success, and it plays the same progress clip, but listeners receive
		/// false.
		/// </summary>
		private IEnumerator CoFailAndClose(float delay)
		{
			yield return new WaitForFixedUpdate();
			audioSource.Stop();
			audioSource.PlayOneShot(TaskPanelHandler.ProgressClip);
			yield return new WaitForSeconds(delay);
			transform.gameObject.SetActive(false);
		}

		public virtual void InitAsSubTask(TaskPanel _taskMaster)=>
        taskMaster = _taskMaster;

		protected bool IsClosing() => isClosing;

		public void SetClosing(bool value){ isClosing = value; }
}
