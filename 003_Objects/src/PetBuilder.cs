using UnityEngine;

/// <summary>Crafting pets: the offered pets and the pet the player has active.</summary>
public class PetBuilder : MonoBehaviour
{
    private static PetBuilder instance;

    /// <summary>The pet builder of the scene, made on first use.</summary>
    public static PetBuilder Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<PetBuilder>();
                if (instance == null)
                    instance = new GameObject(nameof(PetBuilder)).AddComponent<PetBuilder>();
            }
            return instance;
        }
    }

    public PetOfTheWeekHandler petOfTheWeekHandler = new PetOfTheWeekHandler();

    private const string ACTIVE_PET_KEY = "ActivePet";

    /// <summary>The id of the pet the player has active, or null when none.</summary>
    public static string GetActivePete() => PlayerPrefs.HasKey(ACTIVE_PET_KEY) ? PlayerPrefs.GetString(ACTIVE_PET_KEY) : null;

    /// <summary>Makes the pet the active one; null clears it.</summary>
    public static void SetActivePet(string petId)
    {
        if (petId == null) PlayerPrefs.DeleteKey(ACTIVE_PET_KEY);
        else PlayerPrefs.SetString(ACTIVE_PET_KEY, petId);
    }
}
