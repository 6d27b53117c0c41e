using UnityEngine;

/// <summary>
/// Useful when require only one instance between scenes as well as managing objects. Persistent flag per instance.
/// </summary>
/// <typeparam name="T"></typeparam>
[DefaultExecutionOrder(-2000)]
public partial class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
    /// <summary>
    /// Instances live on the type, so each concrete T keeps its own instance.
    /// </summary>
    protected static T instance;
    public static T Instance
    {
        get
        {
            // Lazy lookup: finds an existing T in the scene, or creates a new GameObject named
            // after the type when none exists (an abstract T can't be created: then null).
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
                if (instance == null && !typeof(T).IsAbstract)
                {
                    GameObject holder = new();
                    instance = holder.AddComponent<T>();
                    holder.name = typeof(T).ToString();
                }
            }

            return instance;
        }
    }

    /// <summary>
    /// Short name of Instance, as most callers write it.
    /// </summary>
    public static T I => Instance;

    /// <summary>
    /// Unlike the Instance getter, this never creates an instance; it uses a plain reference check
    /// and does not treat a destroyed object as null.
    /// </summary>
    public static bool HasInstance => instance is not null;

    protected virtual void Awake()
    {
        var delegator = new ProjectUtility.AwakeUnityFlowDelegator(this);

        // A later duplicate leaves the existing instance in place and hands itself to
        // OnSameInstance.
        if (instance != null && instance != this)
        {
            OnSameInstance();
            return;
        }

        if (CustomGameManager.IsPlaying(this) == false)
            Debug.LogWarning($"[{nameof(Singleton<T>)}.{nameof(Awake)}] ðŸ’€ Attempt to initatiate when not allow. ({typeof(T)} of {gameObject.name})");
        // Assignment still happens after the warning, so the instance is registered even when
        // IsPlaying returns false.
        instance = this as T;
        if (persistent) DontDestroyOnLoad(gameObject);
    }

    protected virtual void OnDestroy()
    {
        // Only the registered instance clears the reference, so destroying a duplicate leaves the
        // live instance intact.
        if (instance == this)
            instance = null;
        CloudOnceUtility.RemoveFromSyncList(this);
    }

    protected virtual void OnSameInstance()
    {
        // The duplicate is destroyed only when a transition is allowed; otherwise it stays alive
        // but unregistered.
        if (CustomGameManager.IsFreeToTransition(this) == true)
            DestroyImmediate(gameObject);
    }
}
