using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;

/// <summary>
/// Holds the bowls and utensils of the dish-tidying panel and lays them out differently depending
/// on whether the socket manager reports stealth mode.
/// </summary>
public partial class DishGroup : MonoBehaviour
{
    #region Plate
    [SerializeField] Image plate;

    [SerializeField] Image[] bowls;
    [SerializeField] Image[] utensils;

    #endregion

    #region Helper Fields
    [SerializeField] CollectDishes parent;

    // Used to return images to their previous position after stealth mode
    Dictionary<GameObject, Vector3> objPositions = new Dictionary<GameObject, Vector3>();
    Dictionary<GameObject, Transform> objParents = new Dictionary<GameObject, Transform>();

    #endregion

    void Update()
    {
        // The owning CollectDishes is looked up again every frame: from the main camera when one
        // exists, otherwise from the teacher or the TeacherClassrooms object, so parent must
        // resolve to a non-null component before the stealth check below.
        if (GameObject.Find("Main Camera") == null) // No main camera found
        {
            if (parent.teacher == null)
            {
                parent = GameObject.Find("TeacherClassrooms").GetComponent<CollectDishes>();
            }
            else
            {
                parent = parent.teacher.CollectDishes;
            }
        }
        else
        {
            parent = GameObject.Find("Main Camera").GetComponent<CollectDishes>();
        }

        // While enabled, the dishes are pinned each frame to a fixed layout; the dictionaries are
        // filled only once, when they are empty.
        if (parent.socketManager.Enabled) // In stealth mode
        {
            if (objPositions.Count == 0) // Dictionaries need populating
                PopulateDictionaries();

            // Order dishes on the plate
            foreach (Image dish in bowls)
            {
                // Set in-editor position
                dish.transform.localPosition = new Vector3(-26.8f, -112f, 0f);

                // Get roughly between the units of measurements used
                dish.transform.localPosition *= 4f;
                // Only bowls are straightened; utensils keep whatever rotation
                // PopulateDictionaries gave them.
                dish.transform.localRotation = Quaternion.Euler(Vector3.zero);

                // Undo scaling if done, as above
                if (objParents[dish.gameObject] != null)
                    dish.transform.localPosition /= 20f;
            }

            // Utensil 0 sits at x 0 and every other utensil stacks at x -80, so with more than two
            // utensils the later ones overlap.
            for (int i = 0; i < utensils.Length; i++)
            {
                // Set in-editor position
                if (i == 0)
                {
                    utensils[i].transform.localPosition = new Vector3(0f, -208f, 0f);
                }
                else
                {
                    utensils[i].transform.localPosition = new Vector3(-80f, -208f, 0f);
                }

                // Get roughly between the units of measurements used
                utensils[i].transform.localPosition *= 4f;

                // Undo scaling if done, as above
                if (objParents[utensils[i].gameObject] != null)
                    utensils[i].transform.localPosition /= 20f;
            }
        }
        // If entering stealth mode
        else if (UnscaledTime.time < 4f)
        {
            // Runs every frame during the first 4 seconds of unscaled time, so the dishes are
            // re-randomised and the dictionaries rebuilt on each of those frames.
            PopulateDictionaries();

            // Recreate dishes on the plate.
            System.Random rnd = new System.Random();

            // Walks backwards over the plate's children; any child without an Image would make
            // dish null here.
            for (int i = plate.transform.childCount - 1; i >= 0; i--)
            {
                // Get the dish
                Image dish = plate.transform.GetChild(i).GetComponent<Image>();

                // Get a random spot on the plate (bowls)
                Vector2 randomPos = new Vector2((float)(rnd.Next(-240, 240)), (float)(rnd.Next(-200, 200)));

                // Set the position in world space
                dish.transform.localPosition = randomPos;

                // Get a random rotation as well
                dish.transform.localRotation = Quaternion.Euler(0f, 0f, rnd.Next(0, 360));
            }
        }
    }

    /// <summary>
    /// Fills <c>objPositions</c> and <c>objParents</c> with the current positions and parents of the dishes.
    /// </summary>
    void PopulateDictionaries()
    {
        // Clearing first lets this run repeatedly; Dictionary.Add throws on a duplicate key, so a
        // GameObject listed in both bowls and utensils would fail.
        objPositions.Clear();
        objParents.Clear();

        System.Random rnd = new System.Random();

        foreach (Image dish in bowls)
        {
            objPositions.Add(dish.gameObject, dish.transform.localPosition);
            objParents.Add(dish.gameObject, dish.transform.parent);

            // Moves each dish under this object, so the recorded parent is the only record of
            // where it came from.
            dish.transform.SetParent(transform);

            // Get a random spot on the form (bowls)
            Vector2 randomPos = new Vector2((float)(rnd.Next(-240, 240)), (float)(rnd.Next(-200, 200)));

            // Set the position in world space
            dish.transform.localPosition = randomPos;

            // Get a random rotation as well
            dish.transform.localRotation = Quaternion.Euler(0f, 0f, rnd.Next(0, 360));
        }

        // Utensils get a narrower range, x 0..99 and y -200..49, then divided by 4, e.g. (80,
        // -160) becomes (20, -40).
        foreach (Image dish in utensils)
        {
            objPositions.Add(dish.gameObject, dish.transform.localPosition);
            objParents.Add(dish.gameObject, dish.transform.parent);

            dish.transform.SetParent(transform);

            // Get a random spot on the form (bowls)
            Vector2 randomPos = new Vector2((float)(rnd.Next(0, 100)), (float)(rnd.Next(-200, 50)));

            // Scale it down to account for the scaling of everything else
            randomPos /= 4f;

            // Set the position in world space
            dish.transform.localPosition = randomPos;

            // Get a random rotation as well
            dish.transform.localRotation = Quaternion.Euler(0f, 0f, rnd.Next(0, 360));
        }
    }

    /// <summary>
    /// Always reports the plate as cleared, whatever is on it.
    /// </summary>
    public bool PlateCleared()
    {
        return true;
    }

    /// <summary>
    /// Returns the next visible dish to take: the only one if a single Image remains, otherwise,
    /// once any bowl is still visible, the first visible utensil in array order, falling back to
    /// that bowl; null when the plate has no visible children.
    /// </summary>
    public Image GetFirstPlateObject()
    {
        Image firstFood = null;
        // The plate's own Image is excluded, since GetComponentsInChildren also returns the
        // component on the plate itself.
        if (plate.GetComponentsInChildren<Image>(false).Any(x => x.gameObject != plate.gameObject))
        {
            Image[] visibleFood = plate.GetComponentsInChildren<Image>(false).Where(x => x.gameObject != plate.gameObject).ToArray();

            if (visibleFood.Length > 0)
            {
                if (visibleFood.Length == 1)
                    firstFood = visibleFood[0];
                else
                {
                    // Find the first dish
                    firstFood = visibleFood.Where(x => bowls.Contains(x)).FirstOrDefault();

                    // If we got the first dish, find the utensil underneath
                    if (firstFood != null)
                    {
                        for (int i = 0; i < utensils.Length; i++)
                        {
                            if (visibleFood.Contains(utensils[i]))
                            {
                                firstFood = utensils[i];
                                break;
                            }
                        }
                    }
                }
            }
        }

        return firstFood;
    }
    
    public void HighlightObject()
    {
    }

    public void UnHighlightObject()
    {
    }

    /// <summary>
    /// Hides by disabling the Image components only, so the GameObjects stay active and keep their
    /// positions.
    /// </summary>
    public void DisablePlate()
    {
        gameObject.GetComponent<Image>().enabled = false;

        foreach (Image bowl in bowls)
        {
            bowl.enabled = false;
        }

        foreach (Image utensil in utensils)
        {
            utensil.enabled = false;
        }
    }

    public void EnablePlate()
    {
        gameObject.GetComponent<Image>().enabled = true;

        foreach (Image bowl in bowls)
        {
            bowl.enabled = true;
        }

        foreach (Image utensil in utensils)
        {
            utensil.enabled = true;
        }
    }
}
