/*
 * Turns the lobby's door objects on or off from the room availability in the mall title data.
 * Without title data, the doors keep their current state.
 */
using System.Collections.Generic;
using UnityEngine;
using Utilities;

public class MallLobbyHandler : MallRoomHandler
{
    #region Variables

    [SeparatorAttribute("Mall Doors", true)]
    [SerializeField] private SerializableDictionary<Location, GameObject> doorInteractables = default;

    private Dictionary<Location, bool> roomAvailability;

    #endregion

    #region Methods

    public override void RefreshData(MallPackage package)
    {
        if (package.MallTitleData != null)
        {
            var titleData = package.MallTitleData.Data;
            SetDoorInteractables(titleData);
        }
    }

    /// <summary>
    /// A door stays on only if its location is in rooms with the value true, and rooms without a
    /// door are ignored. With doors A, B, C and rooms {A: true, B: false, D: true}, only A is on.
    /// </summary>
    private void SetDoorInteractables(Dictionary<Location, bool> rooms)
    {
        if (rooms == null)
        {
            // Turn off all doors
            foreach (var door in doorInteractables)
                if (door.Value != null)
                    door.Value.SetActive(false);

            if (roomAvailability != null)
                roomAvailability.Clear();

            return;
        }

        // Turn off all doors not in the dictionary
        foreach (var door in doorInteractables)
            if (door.Value != null)
                if (!rooms.ContainsKey(door.Key))
                    door.Value.SetActive(false);

        // Iterate through rooms from server
        foreach (var room in rooms)
        {
            // Locations with no door entry, and door entries that are null, are skipped rather
            // than throwing.
            if (doorInteractables.ContainsKey(room.Key))
            {
                // Turn off doors located in Adjacent_Rooms in TitleData who are not available
                if (doorInteractables[room.Key] != null)
                    doorInteractables[room.Key].SetActive(room.Value);
            }
        }
    }

    #endregion
}
