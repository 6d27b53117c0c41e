using UnityEngine;

/// <summary>
/// A Mayan god of the room: its soundtrack, its level, and whether it was fed.
/// </summary>
public class MayanGod : MonoBehaviour
{
    public AudioContainer soundtrack = new AudioContainer();
    public GameObject[] levels = new GameObject[0];
    public bool feed;

    public int Level { get; private set; }

    /// <summary>Shows the god at the level (its level objects, 1-based).</summary>
    public void SetLevel(int level)
    {
        Level = level;
        for (int i = 0; i < levels.Length; i++)
            levels[i].SetActive(i == level - 1);
    }
}

/// <summary>
/// The Mayan room: its gods, its idols and its feeding task.
/// </summary>
public class MayanRoomHandler : Singleton<MayanRoomHandler>
{
    public MayanGod eggGod;
    public MayanGod dragonGod;
    public MayanGod birdGod;
    public GameObject[] idols = new GameObject[0];
    public FeedPooPeetato feedPooPeetato;

    /// <summary>Shows or hides the idol at the index.</summary>
    public void SetIdol(int index, bool shown)
    {
        if (index >= 0 && index < idols.Length)
            idols[index].SetActive(shown);
    }
}
