/*
 * Runs a feeding task in which foods are pushed into a monster's mouth. A food counts as eaten
 * once it overlaps the mouth trigger while not lower than the last food, the spear. The task
 * passes when every food except the spear has been eaten. SetMonster picks the monster's art and,
 * for most monsters, jitters the starting positions, while OnGamepadUpdate lets a gamepad cursor
 * hover and hold foods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public partial class FeedPooPeetato : TaskPanel, GamepadCursor.IGamepadCursorUpdate
{
    [SerializeField] private RectTransform mainFrame;
    [SerializeField] private RectTransform[] foods;
    [SerializeField] private Transform foodParent;
    [SerializeField] private RectTransform mouthTrigger;
    [SerializeField] private Image mouthMaskImage;
    [SerializeField] private Sprite[] mouthMaskSprites;
    [SerializeField] private Image backgroundImage;
    [SerializeField] private Sprite[] backgroundSprites;
    [SerializeField] private GamepadCursor gamepadCursor;

    private Canvas canvas;
    private bool[] foodStates;
    private Vector3[] foodLocalPositions;
    private RectTransform spearFood;

    protected override void Awake()
    {
        base.Awake();
        // Starting local positions are saved once, so each enable and each SetMonster call can put
        // every food back.
        foodLocalPositions = new Vector3[foods.Length];
        for (var i = 0; i < foods.Length; i++)
            foodLocalPositions[i] = foods[i].localPosition;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        foodStates = new bool[foods.Length];
        // The last entry of foods is the spear. It is never scored, and the other foods are
        // compared against its height.
        spearFood = foods[^1];
        foreach (var food in foods)
            food.localPosition = foodLocalPositions[Array.IndexOf(foods, food)];
    }

    private void OnDisable()
    {
        DOTween.Kill(this);
    }

    public void SetMonster(int index)
    {
        backgroundImage.sprite = backgroundSprites[index];
        mouthMaskImage.sprite = mouthMaskSprites[index];
        
        foreach (var food in foods)
            food.localPosition = foodLocalPositions[Array.IndexOf(foods, food)];

        // Monster 2 keeps the saved layout. For other monsters, foods 0 to 5, which must exist,
        // each shift by up to 15 units on x and 5 on y.
        if (index != 2)
        {
            var foodIndexes = new List<int>(6) { 0, 1, 2, 3, 4, 5 };
            var indexIndex = Random.Range(0, foodIndexes.Count);

            // Draws the six indexes in random order without repeats. Once the list is empty,
            // Random.Range(0, 0) returns 0, which fails the test and ends the loop.
            while (indexIndex < foodIndexes.Count)
            {
                var foodIndex = foodIndexes[indexIndex];
                foodIndexes.RemoveAt(indexIndex);
                indexIndex = Random.Range(0, foodIndexes.Count);

                var food = foods[foodIndex];
                var xMin = food.localPosition.x - 15f;
                var xMax = food.localPosition.x + 15f;
                var yMin = food.localPosition.y - 5f;
                var yMax = food.localPosition.y + 5f;

                var newPos = new Vector2(Random.Range(xMin, xMax), Random.Range(yMin, yMax));
                food.localPosition = newPos;   
            }   
        }
        
        foodStates = new bool[foods.Length];
        spearFood = foods[^1];
    }

    private void Update()
    {
        if (!TaskActive())
            return;

        for (var i = 0; i < foods.Length; i++)
        {
            var food = foods[i];

            if (food == spearFood)
                continue;
            
            // A food below the spear doesn't count, even while it overlaps the mouth.
            var pretest = food.position.y < spearFood.position.y;
            var secondTest = RectAABB2D(food, mouthTrigger);
            
            // An eaten food stays eaten even if it later leaves the mouth.
            if (secondTest && !pretest)
                foodStates[i] = true;
        }

        CheckWin();
    }

    private void CheckWin()
    {
        // For example, with seven foods, six true states pass the task, since the spear's state is
        // never set.
        if (foodStates.Count(x => x) == foods.Length - 1)
            PassTask();
    }

    public void OnGamepadUpdate()
    {
        Get2DHits(mainFrame, canvas, out var worldPickedObject, out _, out _);
        var hoveredObject = foods.FirstOrDefault(x => x == worldPickedObject);

        // The last flag is set only while the spear is hovered and nothing is held.
        gamepadCursor.SetState(hoveredObject != null, false, false,
            hoveredObject != null && !gamepadCursor.heldObject && hoveredObject == spearFood);

        if (gamepadCursor.DragStart())
        {
            // A drag start holds the hovered object only when nothing is already held.
            if (gamepadCursor.hoveredObject != null && !gamepadCursor.heldObject)
                gamepadCursor.TryHold(gamepadCursor.hoveredObject);

            gamepadCursor.Animate();
        }

        if (gamepadCursor.DragStop())
            gamepadCursor.DropObject();
        
        ProcessUIScaling(mainFrame, 10f, 10f);
    }
}
