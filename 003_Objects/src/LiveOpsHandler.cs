using System.Collections.Generic;
using UnityEngine;

/// <summary>The live ops data the menus wait for: the offered pets.</summary>
public class LiveOpsHandler : MonoBehaviour
{
    private static LiveOpsHandler instance;

    /// <summary>The live ops handler of the scene, made on first use.</summary>
    public static LiveOpsHandler Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<LiveOpsHandler>();
                if (instance == null)
                    instance = new GameObject(nameof(LiveOpsHandler)).AddComponent<LiveOpsHandler>();
            }
            return instance;
        }
    }

    /// <summary>The offered pets have been received.</summary>
    public bool gettingPetsComplete;

    /// <summary>Hands the received pets to the pet builder; the pets are then complete.</summary>
    public void SetPets(List<PetOfTheWeekHandler.PetInfo> pets)
    {
        PetBuilder.Instance.petOfTheWeekHandler.pets = pets;
        gettingPetsComplete = true;
    }
}
