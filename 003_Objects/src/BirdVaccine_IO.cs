/*
 * Runs a colour-and-symbol matching panel. On enable it tilts each button symbol at a random angle
 * and shows one or two random solution slots, each paired by index with a button that gets the
 * slot's colour and a random symbol. A press turns off input; a press on the button of an active
 * slot pours tinted fluid, fires that slot's animator trigger and starts a check. Two seconds
 * later the check either restores input with a retry sound or, when no slot is active, reports
 * success.
 */
using System;
using System.Collections;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Random = System.Random;

public partial class BirdVaccine_IO : TaskPanel
{
    /// <summary>
    /// colors, buttons, buttonsSymbols, solutions, solutionsSymbols and fluidLocations are all read
    /// with the same slot index, so each needs at least colors.Length entries.
    /// </summary>
    [FormerlySerializedAs("_colors")] [SerializeField]
    private Color[] colors;

    [FormerlySerializedAs("_symbols")] [SerializeField]
    private Sprite[] symbols;

    [FormerlySerializedAs("_buttons")] [SerializeField]
    private GameObject[] buttons;

    [SerializeField] private Image[] buttonsSymbols;

    [FormerlySerializedAs("_solutions")] [SerializeField]
    private GameObject[] solutions;

    [SerializeField] private Image[] solutionsSymbols;

    [SerializeField] private GameObject fluidPrefab;
    [SerializeField] private GameObject fluidParent;
    [SerializeField] private Vector2[] fluidLocations;
    private int counter;
    /// <summary>The event system a press turns off (EventSystem.current is null while it is off), turned on again by the check.</summary>
    private EventSystem eventSystem;
    private static readonly int Drain = Animator.StringToHash("Attempt");
    [SerializeField] private AudioClip[] sfx;

    protected override void OnEnable()
    {
        base.OnEnable();
        foreach (var button in buttonsSymbols)
        {
            button.transform.localRotation = Quaternion.Euler(0f, 0f, UnityEngine.Random.Range(0, 360));
        }
        // System.Random.Next(1,3) excludes its upper bound, so it returns 1 or 2.
        var numbers = new Random().Next(1,3);
        for(var i=0;i<numbers;i++)
            GenerateRandomSolution();
        audioSource.PlayOneShot(sfx[0]);
    }

    private void GenerateRandomSolution()
    {
        int randColor = UnityEngine.Random.Range(0, colors.Length);
        int randType = UnityEngine.Random.Range(0, symbols.Length);
        // Redraws the colour until it lands on an inactive slot, so two draws never share a slot;
        // the loop ends only if some slot is still inactive.
        while (solutions[randColor].activeSelf)
        {
            randColor = UnityEngine.Random.Range(0, colors.Length);
        }

        solutions[randColor].SetActive(true);
        buttons[randColor].SetActive(true);
        solutionsSymbols[randColor].sprite = symbols[randType];
        solutionsSymbols[randColor].color = colors[randColor];
        buttonsSymbols[randColor].sprite = symbols[randType];
        buttonsSymbols[randColor].color = colors[randColor];
    }
    public void ButtonClick(GameObject button)
    {
        (eventSystem = EventSystem.current).enabled=false;
        for (var index = 0; index < solutions.Length; index++)
        {
            var solution = solutions[index];
            if(solution.activeSelf == false)
                continue;          
            
            if (ReferenceEquals(buttons[index], button))
            {
                audioSource.PlayOneShot(sfx[2]);
                var flowRect = Instantiate(fluidPrefab, fluidParent.transform).transform.GetChild(0);
                // Index 0 tilts the stream to -58 degrees, index 1 keeps it upright and index 2
                // tilts it to 65; any other index keeps the prefab's rotation.
                flowRect.rotation = index switch
                {
                    0 => Quaternion.Euler(0,0,-58),
                    1 => Quaternion.Euler(0,0,0),
                    2 => Quaternion.Euler(0,0,65),
                    _ => flowRect.rotation
                };
                flowRect.localPosition = fluidLocations[index];
                flowRect.GetComponent<Image>().color = colors[index];
                counter++;
                buttons[index].transform.parent.GetComponent<Animator>().SetTrigger(Drain);
                StartCoroutine(CheckWinCondition());
            }
        }
    }

    private IEnumerator CheckWinCondition()
    {
        // If any slot is still active after the wait, the check plays sfx[1], restores input and
        // stops without success.
        yield return new WaitForSeconds(2f);
        foreach (var solution in solutions)
        {
            if(solution.activeSelf)
            {
                eventSystem.enabled=true;
                audioSource.PlayOneShot(sfx[1]);
                yield break;
            }
        }
        eventSystem.enabled=true;
        ButtonsManager.instance.success.Invoke();
        counter=0;
        OnPressButton();
    }
}
