using UnityEngine;

/// <summary>The game's music: the levels' music sources; the current level's plays after Setup.</summary>
public class MasterGameAudioManager : MonoBehaviour
{
    private static MasterGameAudioManager instance;

    /// <summary>The scene's audio manager, made on first use.</summary>
    public static MasterGameAudioManager _
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<MasterGameAudioManager>();
                if (instance == null)
                    instance = new GameObject(nameof(MasterGameAudioManager)).AddComponent<MasterGameAudioManager>();
            }
            return instance;
        }
    }

    /// <summary>The music of each level (0 the menu's).</summary>
    public AudioSource[] levelMusics = new AudioSource[0];

    /// <summary>The level whose music plays.</summary>
    [SerializeField] private int currentLevel = 1;

    private void Awake()
    {
        // Each level gets a source of its own when none were set.
        if (levelMusics.Length <= currentLevel)
        {
            var sources = new AudioSource[currentLevel + 1];
            for (int i = 0; i < sources.Length; i++)
                sources[i] = i < levelMusics.Length && levelMusics[i] != null ? levelMusics[i] : gameObject.AddComponent<AudioSource>();
            levelMusics = sources;
        }
    }

    /// <summary>Starts the current level's music, looping; the others stop.</summary>
    public void Setup()
    {
        for (int i = 0; i < levelMusics.Length; i++)
        {
            if (levelMusics[i] == null) continue;
            if (i == currentLevel)
            {
                levelMusics[i].loop = true;
                levelMusics[i].Play();
            }
            else levelMusics[i].Stop();
        }
    }
}
