/*
 * Runs a potion-mixing task: four reference flasks show target blends, source flasks hold colour
 * layers, and fill flasks receive pours. RandomizePotions first clears everything through
 * ReesetTask, then picks the targets and loads the sources. The gamepad helper reports a chosen
 * source through OnSelectedPotion, and AddPotion pours that source's top layer into a fill flask
 * while tracking the blend in filledColor. After eight pours CheckReferencePotion either passes
 * the task or builds a new random round; colorFilled and currentSelectedIndex are the state these
 * calls share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ExtensionMethods;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;

public partial class OrganizePotions_IO : TaskPanel
{
    protected Canvas canvas;
    [SerializeField]
    protected RectTransform mainFrame;
    [SerializeField]
    protected GamepadTaskHelper gamepadTaskHelper;

    [Header("Potions")]
    [SerializeField]
    private Color[] sourcePotionColor;
    [SerializeField]
    private Potion[] sourcePotions;
    [SerializeField]
    private Potion[] referencePotions;
    [SerializeField]
    private Potion[] fillPotions;
    [Header("Arrow Indicator")]
    [SerializeField]
    private RectTransform arrowIndicator;
    [SerializeField]
    private Animator arrowAnimator;
    [SerializeField]
    private Vector2 arrowOffset;
    [Header("Sound")]
    [SerializeField]
    private AudioSource soundSource;
    [SerializeField]
    private AudioClip[] sfxList;

    /// <summary>
    /// Target blend per reference flask, set by RandomizePotions and matched against in
    /// CheckReferencePotion.
    /// </summary>
    private Color[] referenceColor;
    /// <summary>
    /// Running blend per fill flask; a new Color array starts as (0,0,0,0), which equals
    /// Color.clear, and AddPotion reads that as nothing poured yet.
    /// </summary>
    private Color[] filledColor;
    /// <summary>
    /// Pours made this round; at 8 the round is scored and further selection and pouring are
    /// ignored.
    /// </summary>
    private int colorFilled;
    /// <summary>
    /// Source flask picked through the gamepad, or -1 when none is picked, which makes AddPotion do
    /// nothing.
    /// </summary>
    private int currentSelectedIndex;
    /// <summary>
    /// Stored by UpdateArrow as the gamepad index of the fill flask last poured into.
    /// </summary>
    private int stopArrowTrigger;

    protected override void Awake()
    {
        // Both values are assigned before base.Awake() so they are in place when it runs.
        _fillnAmount = 100;
        _taskCountDown = Helper.instance.TaskCountDownList[DataExchange.choosenTask];

        base.Awake();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // The selection callback is registered before the round is built, and every enable starts
        // a fresh random round.
        gamepadTaskHelper.OnSetup(OnSelectedPotion);

        RandomizePotions();
    }

    private void OnDisable()
    {
    }

    #region Initialize

    /// <summary>
    /// Empties reference and fill flasks, loads each source flask's layers from the source colour
    /// array, clears the selection and pour count and hides the arrow. The loop runs over
    /// referencePotions.Length, so the fill and source arrays need at least that many entries.
    /// </summary>
    private void ReesetTask()
    {
        for (int i = 0; i < referencePotions.Length; i++)
        {
            referencePotions[i].SetEmpty();
            fillPotions[i].SetEmpty();
            sourcePotions[i].SetColor(sourcePotionColor);
        }

        currentSelectedIndex = -1;
        arrowIndicator.gameObject.SetActive(false);
        colorFilled = 0;

        StopTask();
    }

    /// <summary>
    /// Assumes four reference potions and at least four source colours; each target takes two
    /// colours out of the pool, which is refilled once fewer than two are left.
    /// </summary>
    private void RandomizePotions()
    {
        ReesetTask();

        filledColor = new Color[4];

        referenceColor = new Color[4];
        List<Color> colors = new List<Color>();
        for (int i = 0; i < 4; i++)
            colors.Add(sourcePotionColor[i]);

        for (int i = 0; i < referencePotions.Length; i++)
        {
            if (colors.Count < 2)
            {
                colors.Clear();
                for (int k = 0; k < 4; k++)
                    colors.Add(sourcePotionColor[k]);
            }

            Color color1 = colors.RandomValue();
            Color color2 = colors.RandomValue();

            // Removing both picks keeps the next target from reusing a colour until the pool is
            // refilled, but color1 and color2 can be the same entry, leaving that target as one
            // unmixed colour.
            colors.Remove(color1);
            colors.Remove(color2);

            referenceColor[i] = Color.Lerp(color1, color2, 0.5f);
            referencePotions[i].SetColor(referenceColor[i]);
        }

        // One set of distinct colour indices per source flask, so no source gets the same colour
        // twice.
        List<HashSet<int>> sourceIndex = new List<HashSet<int>>();
        for (int i = 0; i < 4; i++)
            sourceIndex.Add(new HashSet<int>());

        // Pass j serves sources j*2 and j*2+1: i%2 alternates between them and each gets two
        // distinct indices from 0 to 3. Example: j = 1 covers sources 2 and 3.
        for (int j = 0; j < 2; j++)
        {
            for (int i = 0; i < 4; i++)
            {
                int index = UnityEngine.Random.Range(0, 4);
                while (sourceIndex[j * 2 + i % 2].Contains(index))
                    index = UnityEngine.Random.Range(0, 4);

                sourceIndex[j * 2 + i % 2].Add(index);
            }

            // i/2 takes the first and then the second index of each set, so each of the two
            // sources gets two AddLiquid calls.
            for (int i = 0; i < 4; i++)
            {
                Color outColor = sourcePotionColor[sourceIndex[j * 2 + i % 2].ToArray()[i / 2]];
                sourcePotions[j * 2 + i % 2].AddLiquid(outColor);
            }
        }
    }

    public void AddPotion(int potion)
    {
        // Nothing to pour once the round is complete or while no source is chosen.
        if (colorFilled == 8 || currentSelectedIndex < 0)
            return;

        if (fillPotions[potion].IsFull)
            return;

        var color = Color.clear;
        Image[] sourceLiquids = sourcePotions[currentSelectedIndex].liquidImages;
        // Scans from the top layer down; the first non-empty layer is the colour poured.
        for (int i = sourceLiquids.Length - 1; i >= 0; i--)
        {
            if (sourceLiquids[i].color.a > 0)
            {
                color = sourceLiquids[i].color;
                break;
            }
        }

        // An empty source yields Color.clear, and the pour is skipped without being counted.
        if (color == Color.clear)
            return;

        sourcePotions[currentSelectedIndex].SetHighlight(false);
        fillPotions[potion].SetHighlight(true);

        fillPotions[potion].AddLiquid(color);
        sourcePotions[currentSelectedIndex].RemoveLiquid();
        // A first pour is taken as is and a later one is averaged with it: red then blue gives
        // their midpoint, the same Lerp at 0.5 that built each reference.
        filledColor[potion] = filledColor[potion] == Color.clear ? color : Color.Lerp(filledColor[potion], color, 0.5f);

        UpdateArrow(potion, currentSelectedIndex);

        PlayClickPotionSound();
        colorFilled++;

        CheckReferencePotion();
    }

    private void CheckReferencePotion()
    {
        if (colorFilled != 8)
            return;

        int rightCount = 0;

        // Each fill flask is compared with all four targets, so the flasks may be filled in any
        // order; a mismatched flask stays highlighted.
        for (int i = 0; i < fillPotions.Length; i++)
        {
            if (Helper.instance.IsColorEquals(filledColor[i], referenceColor[0])
                || Helper.instance.IsColorEquals(filledColor[i], referenceColor[1])
                || Helper.instance.IsColorEquals(filledColor[i], referenceColor[2])
                || Helper.instance.IsColorEquals(filledColor[i], referenceColor[3]))
            {
                fillPotions[i].SetHighlight(false);
                rightCount++;
            }
            else
                fillPotions[i].SetHighlight(true);
        }

        // Four matches pass the task; anything less discards the round and builds a new random
        // one.
        if (rightCount == 4)
        {
            StopTask();
            PassTask();
        }
        else
            RandomizePotions();
    }

    #endregion

    #region Event

    private void OnGamepadConnect()
    {
    }

    private void OnGamepadDisconnect()
    {
    }

    private void OnSelectedPotion(int selectedIndex, GamepadHelper gamepadHelper)
    {
        if (colorFilled == 8)
            return;

        // Highlights the chosen source and remembers it for the next AddPotion.
        sourcePotions[selectedIndex].SetHighlight(true);
        currentSelectedIndex = selectedIndex;
    }

    #endregion

    private void UpdateArrow(int fillPotionIndex, int liquidIndex)
    {
        if (arrowIndicator.gameObject.activeInHierarchy == false)
            arrowIndicator.gameObject.SetActive(true);
        // The arrow sits at the fill flask's bottom layer, shifted by arrowOffset.
        arrowIndicator.anchoredPosition = fillPotions[fillPotionIndex].liquidImages[0].rectTransform.anchoredPosition + arrowOffset;

        // Gamepad entries are addressed by source index and by fill index plus 4; both buttons
        // used in this pour are switched off.
        gamepadTaskHelper.RootComponentList[liquidIndex].SwitchButton(false);
        gamepadTaskHelper.RootComponentList[fillPotionIndex + 4].SwitchButton(false);

        arrowAnimator.speed = 1;
        // The animation state is chosen by name from the remapped source index.
        arrowAnimator.Play($"Destination_Home to {remapIndex(liquidIndex)}");
        stopArrowTrigger = fillPotionIndex + 4;
    }

    private void StopTask()
    {
        arrowIndicator.gameObject.SetActive(false);
    }

    private void PlayClickPotionSound()
    {
        // Range(int, int) excludes its upper bound, so any clip in sfxList can be picked.
        soundSource.clip = sfxList[UnityEngine.Random.Range(0, sfxList.Length)];
        soundSource.Play();
    }
}
