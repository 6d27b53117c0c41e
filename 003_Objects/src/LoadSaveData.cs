using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// The saved game and the player's input as the claw machine panels read them: the input maps by
/// name, whether the game runs for the first time, and the scene's objects of a kind.
/// </summary>
public class LoadSaveData
{
    private const string FIRST_TIME_KEY = "FirstTimePlayed";

    /// <summary>The player's input maps, by name.</summary>
    public class InputCheckerMaps
    {
        /// <summary>The map of the name in the player's input schemes; none when there is no such map.</summary>
        public InputActionMap GetActionMap(string name)
        {
            InputActionAsset asset = InputReader.instance._playerInputSchemes;
            return asset != null ? asset.FindActionMap(name) : null;
        }
    }

    /// <summary>The one instance.</summary>
    public static LoadSaveData Instance { get; } = new LoadSaveData();

    /// <summary>The player's input maps.</summary>
    public InputCheckerMaps InputChecker { get; } = new InputCheckerMaps();

    /// <summary>Whether the game runs for the first time (nothing was played yet); the first ask marks it played.</summary>
    public bool IsFirstTime()
    {
        if (PlayerPrefs.GetInt(FIRST_TIME_KEY, 0) == 1) return false;
        PlayerPrefs.SetInt(FIRST_TIME_KEY, 1);
        return true;
    }

    /// <summary>Every component of the kind in the scene, showing or not.</summary>
    public List<T> GetListedGameObjectsWithComponent<T>() where T : Component => Object.FindObjectsOfType<T>(true).ToList();

    /// <summary>Every object in the scene that holds a component of the kind, showing or not.</summary>
    public List<GameObject> GetAllGameObjectWithComponent<T>() where T : Component => Object.FindObjectsOfType<T>(true).Select(c => c.gameObject).ToList();
}
