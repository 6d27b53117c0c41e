/*
 * Records whether the game is private: SetPrivate shows the target image, stores the flag,
 * notifies listeners through a static event, then calls UpdateToggle.
 */
using System;
using UnityEngine;
using Handlers.MenuSceneHandlers;

using TMPro;
using UnityEngine.UI;
using ExitGames.Client.Photon;
using Photon.Realtime;
using Photon.Pun;
using Photon.Voice;
using Photon.Voice.PUN;

[Serializable]
public class PrivatePublicHandler : MonoBehaviour {
    /// <summary>
    /// Unity does not serialize this, so it starts false on each load.
    /// </summary>
    [NonSerialized]
    public bool gameIsPrivate;

    [SerializeField] private MenuSceneHandler menuSceneHandler;

    [SerializeField] private GameObject[] buttons;
    /// <summary>
    /// Static, so listeners receive changes from any instance.
    /// </summary>
    public static event Action <bool> OnPrivateSettingChanged;

    [SerializeField] private Image target;

    private void Awake(){

    }

    public void SetPrivate(bool isPrivate){
        target.enabled = true;
        gameIsPrivate = isPrivate;
        // The null-conditional call skips raising when nobody has subscribed.
        OnPrivateSettingChanged?.Invoke(isPrivate);
        UpdateToggle();
    }
    public void UpdateToggle(){

    }
}
