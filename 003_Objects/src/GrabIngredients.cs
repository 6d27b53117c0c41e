/*
 * Runs a recipe panel: book images show the foods needed, and the player must drag exactly those
 * foods into the fridge area while keeping out of the paper region. OnEnable picks distinct random
 * sprites for the book, puts the matching foods in the first slots of foods and fills the
 * remaining slots with random decoys, retrying positions until each lies at least 300 units from
 * every other food. Update calls FoodPlaced on every mouse release. A needed food dropped in the
 * fridge is removed from foodNeeded, a wrong one restarts the round through OnEnable with a wider
 * decoy spread, and a drop elsewhere puts the food back. PickUpFood records the grabbed food, and
 * CheckWin completes the task once nothing is left in foodNeeded.
 */
using Managers.GameManagers;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using static GamepadCursor;
using Prefabs.UI.Task_Panels.Common;
using Random = UnityEngine.Random;

public class GrabIngredients : DraggableTaskPanel
{
    /// <summary>
    /// Only indices 0 to 9 are ever drawn, so at least ten sprites are needed.
    /// </summary>
    public Sprite[] foodSprites;
    /// <summary>
    /// Indexed by food slot, not by sprite, when a food is picked up.
    /// </summary>
    public Sprite[] foodOutlines;
    public Image[] bookFoodImages;
    public Image[] foods;
    public GameObject poofPrefab;
    public AudioClip poofNoise;
    public AudioClip failNoise;
    /// <summary>
    /// Its sizeDelta scales every random placement.
    /// </summary>
    public RectTransform foodBounds;

    /// <summary>
    /// Home positions for the first 12 foods, used when a food is put back.
    /// </summary>
    private Vector2[] foodsPos;
    /// <summary>
    /// Key is a slot in foods, value the matching book image; entries are removed as needed foods
    /// are placed.
    /// </summary>
    private Dictionary<int, Image> foodNeeded;
    private bool[] foodsGrabbed;

    //objects to be selected
    private DraggableItem foodItem;

    /// <summary>
    /// Set by PickUpFood and cleared by FoodPlaced.
    /// </summary>
    private Image grabbedFood;

    /// <summary>
    /// Grows by 0.025 per wrong drop and widens the decoy range, e.g. after two wrong drops the
    /// range is 0.45 + 0.05 * 0.1 = 0.455.
    /// </summary>
    private float restartDelay;

    protected override void Awake()
    {
        // Fixed at 12, so foods must hold at least 12 images.
        foodsPos = new Vector2[12];
        foodNeeded = new Dictionary<int, Image>();
        foodsGrabbed = new bool[foods.Length];

        for (int i = 0; i < 12; i++)
        {
            foodsPos[i] = foods[i].GetComponent<RectTransform>().anchoredPosition;
        }

        foodItem = draggableItems[0];

        base.Awake();
    }
    
    //Gets and sets new random food pictures
    protected override void OnEnable()
    {
        base.OnEnable();

        float xPos = -0.1f;
        float yPos = 0.17f;
        float xExtents = foodBounds.sizeDelta.x;
        float yExtents = foodBounds.sizeDelta.y;

        // Book image k pairs with foods slot k.
        int foodIndex = 0;
        foodNeeded.Clear();
        foreach (Image bookImage in bookFoodImages)
        {
            int currentInt;

            do
            {
                // The integer Range excludes 10, and the loop repeats until no earlier book image
                // uses the sprite, so there can be at most as many book images as distinct sprites
                // among the first ten.
                currentInt = Random.Range(0, 10);
                bookImage.sprite = foodSprites[currentInt];
            } while (foodNeeded.Values.Any(needed => needed.sprite == bookImage.sprite));

            // The book image is added only after its sprite is chosen, so it never matches itself.
            foodNeeded.Add(foodIndex, bookImage);

            do
            {
                xPos = xExtents * Random.Range(-0.18f, 0.18f);
                yPos = yExtents * Random.Range(-0.15f, 0.18f);

                // Needed foods stay within ±18% of the width and -15% to +18% of the height,
                // retried until at least 300 units from every other food's current position.
                foods[foodIndex].rectTransform.anchoredPosition = new Vector2(xPos, yPos);
            } while (foods.Any(food => (food != foods[foodIndex] && Vector2.Distance(food.rectTransform.anchoredPosition, new Vector2(xPos, yPos)) < 300f)));

            foods[foodIndex].sprite = foodSprites[currentInt];
            foods[foodIndex].enabled = true;

            foodIndex++;
        }

        // Decoys fill the slots after the needed foods.
        for (int i = 0, x = foodIndex; x < foods.Length; i++, x++)
        {
            float randNum = 0.45f + restartDelay * 0.1f;

            do
            {
                xPos = xExtents * Random.Range(-randNum, randNum);
                yPos = yExtents * Random.Range(-randNum, randNum);

                foods[x].rectTransform.anchoredPosition = new Vector2(xPos, yPos);
            } while (foods.Any(food => (food != foods[x] && Vector2.Distance(food.rectTransform.anchoredPosition, new Vector2(xPos, yPos)) < 300f)));

            // A decoy can share a needed food's sprite, but dropping it still fails because its
            // slot is not a key.
            foods[x].sprite = foodSprites[Random.Range(0, 10)];
        }

        // foodsGrabbed restarts all false on every enable.
        foodsGrabbed = new bool[foods.Length];

        foreach (Image p in bookFoodImages)
        {
            p.enabled = true;
        }
    }

    private void OnDisable()
    {
        GamepadCursorManager.Instance.RemoveGamepadAccess(this);
    }

    void Update()
    {
        // Runs on every release; FoodPlaced returns at once when nothing is grabbed.
        if (Input.GetMouseButtonUp(0))
        {
            FoodPlaced();
        }
    }

    // Checks to see if the food was correctly or incorrectly dropped in the refrigerator
    private void FoodPlaced()
    {
        if (grabbedFood != null)
        {
            // The fridge area is the whole panelContainer, and the paper is its fourth child,
            // which is excluded.
            Bounds fridgeBounds = panelContainer.GetComponent<RectTransform>().GetWorldSpaceBounds();
            Bounds paperBounds = panelContainer.GetChild(3).GetComponent<RectTransform>().GetWorldSpaceBounds();

            // Finds the slot by reference; if the image is not in foods the index ends at
            // foods.Length.
            int currenFoodPic = 0;
            foreach (Image p in foods)
            {
                if (p == grabbedFood)
                    break;
                currenFoodPic++;
            }

            if (fridgeBounds.Contains(Input.mousePosition) && !paperBounds.Contains(Input.mousePosition))
            {
                if (foodNeeded.ContainsKey(currenFoodPic))
                {
                    // Removing the key means a needed food counts only once.
                    foodNeeded.Remove(currenFoodPic);

                    // The placed food is sent home, cleared and hidden.
                    foods[currenFoodPic].rectTransform.anchoredPosition = foodsPos[currenFoodPic];

                    foods[currenFoodPic].sprite = null;
                    foods[currenFoodPic].color = Color.white;
                    foods[currenFoodPic].enabled = false;
                    grabbedFood.enabled = false;
                    grabbedFood = null;

                    foodsGrabbed[currenFoodPic] = true;

                    CheckWin();
                }
                else
                {

                    // Reset lists
                    foreach (KeyValuePair<int, Image> kvp in foodNeeded)
                    {
                        // On a wrong drop, every still-needed food is hidden before the round is
                        // rebuilt.
                        foods[kvp.Key].enabled = false;
                        foodsGrabbed[kvp.Key] = true;
                    }

                    AudioSource.PlayClipAtPoint(failNoise, transform.GetChild(0).transform.position, AppData.Instance.SfxVolume);

                    // Each wrong drop widens the decoy spread for the next round.
                    restartDelay += 0.025f;
                    grabbedFood = null;

                    // Calling OnEnable directly reruns base.OnEnable and re-randomizes every slot.
                    OnEnable();
                }
            }
            else
            {
                // A drop outside the fridge, or onto the paper, returns the food to its home
                // position and shows it again.
                foods[currenFoodPic].rectTransform.anchoredPosition = foodsPos[currenFoodPic];
                foods[currenFoodPic].color = Color.white;
                grabbedFood.enabled = true;
                grabbedFood = null;
            }

            // Dragging ends after every placement outcome.
            foodItem.IsDragging = false;
        }
    }

    // Checks to see if the user has cleared the task
    private void CheckWin()
    {
        bool win = false;

        // Only when every needed food has been placed are the first bookFoodImages.Length flags
        // checked; the first false returns without completing.
        if (foodNeeded.Count == 0)
        {
            // Wins only when every needed slot of foodsGrabbed is true; the first false returns
            // without completing.
            foreach (bool p in foodsGrabbed.Take(bookFoodImages.Length))
            {
                if (p)
                    win = true;
                else
                    return;
            }
            // foods[0] is moved to the fixed point (804, -42) before completion.
            foods[0].rectTransform.anchoredPosition = new Vector2(804f, -42f);
        }

        //win condition
        if (win)
        {
            #region Events

            // The task-completed event is raised only when completionEvent is set.
            if (completionEvent)
                GameManager.Instance.eventInformation.TaskCompleted();

            #endregion

            // Ten poofs land with x from 585 to 1035 and y from 250 to 400, then each is shifted
            // 15 units up.
            for (int i = 0; i < 10; i++)
            {
                GameObject poof = Instantiate(poofPrefab,
                    new Vector3(735 + Random.Range(-150f, 300f), 300 + Random.Range(-50f, 100f), 0f),
                    Quaternion.identity, transform);

                //Move the puff a little up
                poof.GetComponent<RectTransform>().anchoredPosition = poof.GetComponent<RectTransform>().anchoredPosition + new Vector2(0, 15);
            }

            AudioSource.PlayClipAtPoint(poofNoise, this.panelContainer.transform.position, AppData.Instance.SfxVolume);

            CompletedTask();
        }
    }

    public void PickUpFood(GameObject food)
    {
        Image foodImage = food.GetComponent<Image>();

        // Same slot lookup as FoodPlaced.
        int currentFoodPic = 0;
        foreach (Image p in foods)
        {
            if (p == foodImage)
                break;
            currentFoodPic++;
        }

        grabbedFood = foodImage;

        foodItem.IsDragging = true;
        // Points the shared drag item at this food's RectTransform so the base panel moves it.
        foodItem.CurRectTransform = foods[currentFoodPic].GetComponent<RectTransform>();
        // Shows the outline sprite for this slot while it is held.
        food.GetComponent<Image>().sprite = (foodOutlines[currentFoodPic]);
    }

    public void ReleaseFood()
    {
        // Drops the shared item; the placement itself is judged by FoodPlaced on mouse release.
        foodItem.DropItem();
    }
}
