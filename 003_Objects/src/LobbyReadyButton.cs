/*
 * Shows the child object that matches a player's ready state and hides the others.
 */
using System;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

[DisallowMultipleComponent]
public class LobbyReadyButton : MonoBehaviour
{
    [SerializeField] private ReadyButtonState[] readyButtonStates;

    public void SetReadyState(PlayerController.EReadyState state)
    {
        ChangeReadyState((int)state);
    }

    public void ChangeReadyState(int readyState)
    {
        for (int i = 0; i < readyButtonStates.Length; i++)
        {
            // Unassigned objects are skipped, every entry whose readyState equals the value is
            // activated, and an unmatched value hides them all.
            if (readyButtonStates[i].state)
            {
                readyButtonStates[i].state.SetActive((int)readyButtonStates[i].readyState == readyState);
            }
        }
    }

    [Serializable]
    public class ReadyButtonState
    {
        public PlayerController.EReadyState readyState;
        public GameObject state;
    }
}
