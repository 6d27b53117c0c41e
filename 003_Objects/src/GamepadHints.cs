using System.Collections.Generic;
using UnityEngine;

/// <summary>The gamepad's button hints shown over the panels, one object per hint.</summary>
public class GamepadHints : MonoBehaviour
{
    private static GamepadHints instance;

    /// <summary>The scene's hints, made on first use.</summary>
    public static GamepadHints _instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<GamepadHints>();
                if (instance == null)
                    instance = new GameObject(nameof(GamepadHints)).AddComponent<GamepadHints>();
            }
            return instance;
        }
    }

    public enum HintType
    {
        Confirm,
        Back,
        Move
    }

    [System.Serializable]
    public class Hint
    {
        public HintType type;
        public GameObject shown;
    }

    [SerializeField] private List<Hint> hints = new List<Hint>();

    /// <summary>Shows or hides the hints of the type at once.</summary>
    public void EnableHintsImmediately(bool enable, HintType type)
    {
        foreach (Hint hint in hints)
            if (hint.type == type && hint.shown != null)
                hint.shown.SetActive(enable);
    }

    /// <summary>Hides every hint.</summary>
    public void HideAll()
    {
        foreach (Hint hint in hints)
            if (hint.shown != null)
                hint.shown.SetActive(false);
    }
}
