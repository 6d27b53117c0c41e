/*
 * Runs an eating task in which the player drags a fork, grabbable only by its center zone, onto
 * the food. Each frame of contact at least 0.25 s after the last bite calls Eat, which moves to
 * the next food sprite with a random chewing sound, and once the index passes the last sprite the
 * task is reported and completed.
 */
using Objects;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;

public class EatFood : DraggableTaskPanel {
    [SerializeField] Image fork;
    [SerializeField] Collider2D forkCollider;
    [SerializeField] Sprite[] forkSprites;

    [SerializeField] GameObject food;
    [SerializeField] Collider2D foodCollider;
    [SerializeField] Sprite[] sprites;
    [SerializeField] AudioClip[] sfx;

    int currentFoodIndex = 0;
    float eatDelay = 0f;
    DraggableItem forkItem;

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        forkItem = new DraggableItem(fork.gameObject, true, forkSprites);
    }

    void OnDisable()
    {
        forkItem = null;
    }

    void Update() {

        DraggableItem[] itemArray = new DraggableItem[1];
        itemArray[0] = forkItem;

        Do(itemArray, new DraggableTaskPanel.GrabZones[] {
            GrabZones.Center
        });
        
        // Example: with four sprites and steady contact from the start, bites at 0.25, 0.5 and
        // 0.75 s show sprites 1 to 3, and the bite at 1.0 s reaches index 4 and completes the
        // task.
        eatDelay += Time.deltaTime;

        if (fork.gameObject != null)
            if (forkCollider.IsTouching(foodCollider))
                if (eatDelay >= 0.25f)
                    Eat();
    }

    public void Eat() {
        eatDelay = 0f;

        currentFoodIndex += 1;

            if (currentFoodIndex >= sprites.Length) {
                //running out of food!

                PickUpObject(forkItem, false);

                PanelController.Panel.teacher.PlayerReactionRpc(2); //eat food, instant

                PanelController.Panel.teacher.Settings.GameTaskAssigned(GameTask.TaskTypes.EatFood);
                CompleteTask();
            } else {
                // The integer Range excludes 3, picking 0, 1 or 2, so sfx needs at least three
                // clips.
                int randomSfx = UnityEngine.Random.Range(0,3);
                AudioSource.PlayClipAtPoint(sfx[randomSfx], transform.position);

                //just update the size
                ResizeFood(food.GetComponent<Image>().sprite);
                food.GetComponent<Image>().sprite = sprites[currentFoodIndex];
                food.transform.localScale = new Vector3(1, 1, 1);

                PanelController.Panel.teacher.PlayerReactionRpc(1); //eat food, slow
            }       
    }

    private void ResizeFood(Sprite foodSprite) {
        float unit = 0;
        float xOffset = 0;
        float yOffset = 0;
        Sprite lastSprite = food.GetComponent<Image>().sprite;

        xOffset = ((foodSprite.rect.x / foodSprite.pixelsPerUnit) - (lastSprite.rect.x / lastSprite.pixelsPerUnit));
        yOffset = ((foodSprite.rect.y / foodSprite.pixelsPerUnit) - (lastSprite.rect.y / lastSprite.pixelsPerUnit));

        unit = foodSprite.rect.height / foodSprite.pixelsPerUnit;
    }
}
