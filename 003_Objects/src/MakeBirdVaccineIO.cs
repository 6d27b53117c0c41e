using Prefabs.UI.Task_Panels.Common;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Vaccine mixing panel: three colours form the solution, and the player must pour them in order
/// within five entries.
/// </summary>
public class MakeBirdVaccineIO : TaskPanel, GamepadTaskHelper.IGamepadTask
{
    [Header("Element Components")]
    [SerializeField] private Color[] colors;
    [SerializeField] private Sprite[] symbols;
    [Space(2)]
    [Header("Elements")]
    [SerializeField] private Element[] selectableElements;
    [SerializeField] private Element[]  solutionElements;
    [Space(2)]
    [Header("Solution")]
    [SerializeField] private Image[] solutionFluid;
    [Space(2)]
    [Header("Other")]
    [SerializeField] private AudioClip[] sfx;

    private int enteredElements;
    private List<Color> selectedColors, colorsToSelect;
    private bool isInteractable;
    /// <summary>
    /// The fluid rises by duration times its alpha above this base height.
    /// </summary>
    private const uint ELEMENT_STARTING_HEIGHT = 80;
    private const uint ELEMENT_LERP_DURATION = 100;
    /// <summary>
    /// Per-step alpha change. Fill reaches full alpha in one step from 0; drain at -0.25 empties a
    /// full fluid in 4 steps.
    /// </summary>
    private const float ELEMENT_DRAIN_RATE = -.25f, ELEMENT_FILL_RATE = 1f;

    [System.Serializable]
    protected struct Element
    {
        public Image colorImage;
        public Image symbolImage;
    }
    protected override void Awake()
    {
        base.Awake();

        selectedColors = new List<Color>();
        colorsToSelect = new List<Color>();

        isInteractable = false;
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // The solution is generated only on the first enable, so reopening the panel keeps the
        // same puzzle.
        if(!isInteractable)
        {
            isInteractable = true;

            GenerateRandomSolution();
        }
    }

    private void GenerateRandomSolution()
    {
        int generatedIndex;
        bool solutionStarting = false;

        //Fill out the entire selection of colors so we can remove them to ensure no repeats
        for (int col = 0; col < colors.Length; ++col)
        {
            // The pool starts with every colour and entries are removed as they are used, so no
            // colour is picked twice.
            colorsToSelect.Add(colors[col]);
        }
        //Shuffle the symbol sprites so they pair randomly with the colors
        for (int j = 0; j < symbols.Length; j++)
        {
            // Swaps each position with a random one so the symbols pair with the colours in random
            // order.
            int generateIndex = Random.Range(0, symbols.Length);
            var tempSymbol = symbols[j];

            if (j != generateIndex)
            {
                symbols[j] = symbols[generateIndex];
                symbols[generateIndex] = tempSymbol;
            }
        }

        //Every set of colors is part of the solution
        for (int solutionIndex = 0; solutionIndex < 3; ++solutionIndex)
        {
            // Needs at least three colours and three solutionFluid images.
            generatedIndex = Random.Range(0, colorsToSelect.Count);

            solutionFluid[solutionIndex].color = colorsToSelect[generatedIndex];
            colorsToSelect.RemoveAt(generatedIndex);
        }
        //Use 2 of the sets of 3 for the solution on what colors to select, remembering the color ordering
        for (int selectColors = 0; selectColors < 2; ++selectColors)
        {
            // The break below means only the first selectable element is filled by this loop.
            if(colorsToSelect.Count > 0)
            {
                //Random select color and select symbol, set their images as such
                generatedIndex = Random.Range(0, colorsToSelect.Count);
                int symbolToSelect = 0;
                //Lets not take the chance of repeats
                for (int i = 0; i < colors.Length; ++i)
                {
                    if (i < 3) //Select Color only when its a solution
                    {
                        if(!solutionStarting)
                        {
                            if (colorsToSelect[generatedIndex] == solutionFluid[0].color)
                            {
                                solutionStarting = true;
                                selectedColors.Add(colorsToSelect[generatedIndex]);
                            }
                        }
                        else
                        {
                            if (colorsToSelect[generatedIndex] == solutionFluid[i].color)
                            {
                                selectedColors.Add(colorsToSelect[generatedIndex]);
                            }
                        }
                    }
                    //Loop through symbols (doesn't matter what order these are populated in)
                    if (colorsToSelect[generatedIndex] == colors[i])
                    {
                        symbolToSelect = i;
                    }
                }
                selectableElements[selectColors].colorImage.color = colorsToSelect[generatedIndex];
                selectableElements[selectColors].symbolImage.sprite = symbols[symbolToSelect];
                //Remove index to ensure no reselecting, break out of the loop
                colorsToSelect.RemoveAt(generatedIndex);
                break;
            }
        }
        //Fill in the other one
        generatedIndex = Random.Range(0, colorsToSelect.Count);
        selectableElements[selectableElements.Length - 1].colorImage.color = colorsToSelect[generatedIndex];
        // The symbol index comes from the remaining pool, not from the colours array.
        selectableElements[selectableElements.Length - 1].symbolImage.sprite = symbols[generatedIndex];
        //Theorectically we would break out of the for loop early, but this ensures 100% that we only have the original 3 elements to deal with in terms of the solution
        while(colorsToSelect.Count > 3)
        {
            colorsToSelect.RemoveAt(colorsToSelect.Count - 1);
        }
        //Add the rest so we have the entirety of the solution in an array
        for (int solutionIndex = 0; solutionIndex < 3; ++solutionIndex)
        {
            // Needs at least three colours left in the pool, so colors must hold at least six
            // entries.
            selectedColors.Add(colorsToSelect[solutionIndex]);
        }
    }

    public void SelectColor(int selectedElementIndex)
    {
        if (isInteractable)
        {
            //Ensure operation always starts from zero but ends at whatever currentIndex it stops at
            if (enteredElements < 5 && enteredElements >= 0)
            {
                OnSelectedElement(selectedElementIndex, enteredElements);
            }
            else
            {
                enteredElements = 0;
                OnSelectedElement(selectedElementIndex, enteredElements);
            }

            StartSuccessFailCheck();
        }
    }

    private void OnSelectedElement(int selectedElementIndex, int currentEnteredElements)
    {
        bool breakOut = false;
        //Check if the last inputted color is correct based on the solution fluid arrary by colors
        for (int solutionIndex = 0; solutionIndex < 3; ++solutionIndex)
        {
            // The choice is wrong only when no solution slot shares its colour.
            if (solutionFluid[solutionIndex].color == selectableElements[selectedElementIndex].colorImage.color)
                break;
            if (solutionIndex == 2)
            {
                //Not correct, mark the choice with -1 so it drains and is not counted
                currentEnteredElements = -1;
                break;
            }
        }
        //This is the correct fluids being added, do something to them
        for (int solutionIndex = 0; solutionIndex < 3; ++solutionIndex)
        {
            if (solutionFluid[solutionIndex].color == selectableElements[selectedElementIndex].colorImage.color)
                if (currentEnteredElements != -1)
                    StartCoroutine(LerpBreakerLevel(solutionFluid[solutionIndex], ELEMENT_LERP_DURATION, ELEMENT_FILL_RATE));

            //Re-use for loop to clear any spot where the player selected an incorrect fluid
            if (currentEnteredElements == -1)
            {
                // A wrong choice drains every slot to the colour given by Rect.zero.ToColor, which
                // CheckWinCondition then reads as empty.
                StartCoroutine(LerpBreakerLevel(solutionFluid[solutionIndex], ELEMENT_LERP_DURATION, ELEMENT_DRAIN_RATE, true, Rect.zero.ToColor()));
                breakOut = true;
            }
        }
        //Remove once coroutines start to break things
        if (breakOut) return;
        //Advance the count of entered elements
        enteredElements = ++currentEnteredElements;
    }

    private IEnumerator CheckWinCondition()
    {
        int correctPassedIndicies = 0;
        for (int solutionIndex = 0; solutionIndex < 3; ++solutionIndex)
        {
            // The first empty slot stops the count, so slots must be filled from the first one on.
            if (solutionFluid[solutionIndex].color == Rect.zero.ToColor())
                break;
            else
                correctPassedIndicies++;
        }

        if (correctPassedIndicies >= 3)
        {
            AudioHelper.CreateAudioHelper(sfx[0], transform);
            yield return new WaitForSeconds(.5f);
            OnGameEnded(true);
            yield break;
        }

        // Reaching five entries without a full solution loses the game.
        if (enteredElements >= 5)
        {
            AudioHelper.CreateAudioHelper(sfx[1], transform);
            yield return new WaitForSeconds(.35f);
            OnGameEnded(false);
            yield break;
        }

        CloseSuccessFailCheck();
    }

    private bool PreCheckWinCondition()
    {
        bool generatedColorStart = false;
        int correctPassedIndicies = 0;
        for (int i = 0; i < selectedColors.Count; ++i)
        {
            if(solutionFluid[0].color == selectedColors[i])
            {
                generatedColorStart = true;
                correctPassedIndicies++;
            }
            else
            {
                if(generatedColorStart)
                {
                    if (solutionFluid[correctPassedIndicies].color == selectedColors[i])
                        correctPassedIndicies++;
                    else
                        break;
                }    
            }
        }
        
        // True only when the ordered run found in selectedColors has the same length as
        // solutionFluid.
        if (correctPassedIndicies == solutionFluid.Length)
            return true;

        return false;
    }

    private IEnumerator LerpBreakerLevel(Image fluidObject, uint duration, float rateOfChange, bool switchColor = false, Color newColor = default)
    {
        var currentColor = fluidObject.color;
        bool preCheckResult = false;
        for (uint currentCount = 0; currentCount <= duration; currentCount++)
        {
            // The alpha accumulates in the local copy, so each step adds rateOfChange to the
            // previous value.
            fluidObject.color = new Color(currentColor.r, currentColor.g, currentColor.b, currentColor.a += rateOfChange);
            ((RectTransform)fluidObject.transform).SetAnchoredPositionY(ELEMENT_STARTING_HEIGHT + (duration * currentColor.a));
            if (!switchColor)
            {
                // Once full, the pour sound plays and the level stops rising.
                if (fluidObject.color.a >= 1f)
                {
                    AudioHelper.CreateAudioHelper(sfx[2], transform);
                    ((RectTransform)fluidObject.transform).SetAnchoredPositionY(ELEMENT_STARTING_HEIGHT + (duration * currentColor.a));
                    preCheckResult = PreCheckWinCondition();
                    break;
                }
            }
            else
            {
                if (fluidObject.color.a <= 0f)
                {
                    AudioHelper.CreateAudioHelper(sfx[2], transform);
                    // The drained slot takes the given colour, which makes it count as empty.
                    fluidObject.color = newColor;
                    ((RectTransform)fluidObject.transform).SetAnchoredPositionY(ELEMENT_STARTING_HEIGHT + (duration * -(currentColor.a)));
                    break;
                }
            }
            yield return new WaitForFixedUpdate();
        }

        // Both branches start the same check, so the win and loss test runs after every fill or
        // drain.
        if(preCheckResult)
            StartCoroutine(CheckWinCondition());
        //We can just end the input here
        else
            StartCoroutine(CheckWinCondition());
    }

    #region GamepadTaskHelper.IGamepadTask implementation
    public void OnGamepadConnected()
    {

    }

    public void OnGamepadSelect(int index, GamepadHelper item)
    {

    }

    public void OnGamepadDisconnect()
    {

    }
    #endregion
}
