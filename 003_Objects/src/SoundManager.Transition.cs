using Handlers.GameHandlers.TransitionHandlers;
using UnityEngine;

/// <summary>The transition screen's loops, whether the caps mode is on, and the map (scene) played.</summary>
public partial class SoundManager
{
    /// <summary>Whether the caps mode is on (its own transition loop plays).</summary>
    public bool IsCaps;

    /// <summary>The name of the scene played (the map).</summary>
    public string CurrentMap => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

    /// <summary>The transition loop playing (none at first).</summary>
    public TransitionSceneEnum? CurrentTransitionLoop { get; private set; }

    /// <summary>
    /// Loops the clip named after the scene (with switched, its "_Switched" variant when there
    /// is one) on the transition's own source, in place of the loop playing.
    /// </summary>
    public void PlayTransitionLoop(TransitionSceneEnum scene, bool switched = false)
    {
        AudioClip clip = (switched ? ClipNamed(scene + "_Switched") : null) ?? ClipNamed(scene.ToString());
        AudioSource source = SourceFor(typeof(TransitionSceneEnum));
        CurrentTransitionLoop = scene;
        source.Stop();
        if (clip == null)
            return;
        source.clip = clip;
        source.loop = true;
        source.Play();
    }
}
