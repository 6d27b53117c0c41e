/*
 * Runs an order puzzle over the inner symbols: pressing them in index order colours each with
 * correctColor, and finishing the row plays the correct sound and restarts the count. A wrong
 * press marks the current symbol invalid and starts a one-second countdown, after which ResetTask
 * recolours the row and deals fresh random sprites to both rings.
 */
using Prefabs.UI.Task_Panels.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ActivateTeleporter : TaskPanel
{
    [SerializeField] private GameObject[] outerSymbols;
    [SerializeField] private GameObject[] innerSymbols;
    [SerializeField] private Sprite[] symbolSprites;
    [SerializeField] private AudioClip[] sfx;
    [SerializeField] private Color correctColor;
    [SerializeField] private Color invalidColor;

    private System.Random rng;
    private int currentSymbol;
    /// <summary>
    /// Seconds of fixed time left before ResetTask runs; zero or less means no reset is pending.
    /// </summary>
    private float resetTask;

    protected override void OnEnable()
    {
        base.OnEnable();

        currentSymbol = 0;
    }

    private void FixedUpdate()
    {
        if (resetTask > 0f)
        {
            resetTask -= Time.fixedDeltaTime;
            if (resetTask <= 0f)
                ResetTask();
        }
    }

    private void ResetTask()
    {
        // Every inner symbol gets the first symbol's colour as it is at this moment.
        Color defaultColor = innerSymbols[0].GetComponent<SpriteRenderer>().color;
        for (int i = 0; i < innerSymbols.Length; i++)
        {
            innerSymbols[i].GetComponent<SpriteRenderer>().color = defaultColor;
        }

        currentSymbol = 0;

        //fill the inner and outer symbols with random, non repeating sprites
        rng = new System.Random();
        List<Sprite> usedSprites = new List<Sprite>();
        for (int i = 0; i < innerSymbols.Length; i++)
        {
            // Sprites never repeat within a ring, but the rings are filled separately, so one
            // sprite can appear in both. symbolSprites needs at least as many entries as each
            // ring, else Next(0) gives 0 and indexing the empty array throws.
            Sprite[] availableSprites = symbolSprites.Where(x => !usedSprites.Contains(x)).ToArray();
            Sprite randomSprite = availableSprites[rng.Next(availableSprites.Length)];

            innerSymbols[i].GetComponent<SpriteRenderer>().sprite = randomSprite;
            usedSprites.Add(randomSprite);
        }
        usedSprites.Clear();
        for (int i = 0; i < outerSymbols.Length; i++)
        {
            Sprite[] availableSprites = symbolSprites.Where(x => !usedSprites.Contains(x)).ToArray();
            Sprite randomSprite = availableSprites[rng.Next(availableSprites.Length)];

            outerSymbols[i].GetComponent<SpriteRenderer>().sprite = randomSprite;
            usedSprites.Add(randomSprite);
        }
    }

    public void PressSymbol(int idx)
    {
        PlayConfirmSound();

        float hue = 34 / 360f;
        if (idx != currentSymbol)
        {
            resetTask = 1f;
            innerSymbols[currentSymbol].GetComponent<SpriteRenderer>().color = invalidColor;
            return;
        }

        for (int i = 0; i < innerSymbols.Length; i++)
        {
            Color col = innerSymbols[i].GetComponent<SpriteRenderer>().color;
            Color.RGBToHSV(col, out float h, out float s, out float v);

            // Any inner symbol whose hue is about 34/360 also counts as a pending failure.
            if (Mathf.Approximately(hue, h)) resetTask = 1f;
        }

        // This also holds while an earlier wrong press's countdown is still running, so even a
        // correct press during that second restarts at the first symbol.
        if (resetTask > 0f)
        {
            currentSymbol = 0;
            innerSymbols[currentSymbol].GetComponent<SpriteRenderer>().color = invalidColor;
            return;
        }

        innerSymbols[idx].GetComponent<SpriteRenderer>().color = correctColor;

        currentSymbol++;

        CheckWin();
    }

    private void CheckWin()
    {
        if (currentSymbol != innerSymbols.Length)
            return;

        currentSymbol = 0; 
        PlayCorrectSound();
    }
}
