/*
 * Fills the chalkboard text with a random format from one of two groups, keyed 0 and 1. The group
 * is chosen by which of two sets of mall rooms the map's current room names belong to. It runs on
 * enable and through the public Load, which ignores its arguments.
 */
using System;
using UnityEngine;
using TMPro;
using Utilities;
using Random = UnityEngine.Random;
using Object = UnityEngine.Object;
using UnityEngine.Events;


public class EagletonChalkboardFunnyNamesHandler : MonoBehaviour
{
    [System.Serializable]
    private struct FunnyFormats
    {
        public string[] formats;
    }
    [SerializeField] private TextMeshProUGUI textComponent;
    [SerializeField] private SerializableDictionary<int, FunnyFormats> funnyNamesFormat;
    
    void OnEnable() 
        => Load(null);

    public void Load(object[] eventArgs) 
    {
        int mallRoom = -1;

        // Each name overwrites mallRoom, so the last name in the list decides, and an unknown last
        // name yields -1.
        foreach (var roomName in Handlers.GameHandlers.MapHandler.Instance.GetMap().currentRoomNames) 
            mallRoom = roomName switch 
            {
                "Guardhouse" => 0,
                "Nail Salon" => 0,
                "Gift Shop" => 0,
                "Cinema" => 0,
                "Pretzels" => 0,
                "Photos" => 0,
                "Clothing Store" => 0,
                "Food Court" => 0,
                "Antiquities" => 0,
                "Staircase" => 0,
                "Basement" => 1,
                "Janitors Closet" => 1,
                "Playground" => 1,
                "Ball Pit" => 1,
                "Arcade" => 1,
                "Discofloor" => 1,
                "Lounge" => 1,
                "Vents" => 1,
                "Chickpeople" => 1,
                "Recroom" => 1,
                "Cameras" => 1,
                _ => -1,
            };
        // With no match, Random.Range(0, 2) picks key 0 or 1 at random, so funnyNamesFormat must
        // hold both keys.
        if (mallRoom == -1)
            mallRoom = UnityEngine.Random.Range(0, 2);
        int randomIndex = UnityEngine.Random.Range(0, funnyNamesFormat[mallRoom].formats.Length);

        textComponent.text = funnyNamesFormat[mallRoom].formats[randomIndex];
    }
}
