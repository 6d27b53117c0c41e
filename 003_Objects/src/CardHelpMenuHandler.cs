/*
 * Drives a paged help menu. Awake styles and wires the Play, Rules and Back buttons, and every
 * page change goes through SetPage, which stores openPage and lets ReloadPages show a single page
 * and reset the listed buttons. Rules opens page 2, Back returns to page 0, and Play starts the
 * card game's help coroutine on this component.
 */
using TMPro;
using UnityEngine;

public partial class CardHelpMenuHandler : MonoBehaviour
{
    public GameObject[] pages;
    public SpriteButton[] buttons;
    public TextMeshPro pageNumber;
    public CardGame cardGame;

    public TextMeshPro mainDescription;

    private int openPage = 0;

    private void Awake()
    {
        // Each button's fill starts in the standard colour before its events are wired.
        pages[0].transform.Find("PlayButton/Background/Outline/Fill").GetComponent<SpriteRenderer>().color =
            global.clrStandardButton;
        {
            var button = pages[0].transform.Find("PlayButton").GetComponent<SpriteButton>();
            var fill = pages[0].transform.Find("PlayButton/Background/Outline/Fill").GetComponent<SpriteRenderer>();

            // New UnityEvents replace any listeners set on these buttons; hover only turns the
            // fill to the active colour, and ReloadPages resets it only for buttons in the buttons
            // array.
            button.onHover = new UnityEngine.Events.UnityEvent();
            button.onHover.AddListener(delegate { fill.color = global.clrStandardButtonActive; });

            button.onRelease = new UnityEngine.Events.UnityEvent();
            // StartCoroutine runs on this component, so the help coroutine stops if this object is
            // disabled or destroyed.
            button.onRelease.AddListener(delegate { StartCoroutine(cardGame.ShowMiniGameHelp()); });
        }


        pages[0].transform.Find("RulesButton/Background/Outline/Fill").GetComponent<SpriteRenderer>().color =
            global.clrStandardButton;
        {
            var button = pages[0].transform.Find("RulesButton").GetComponent<SpriteButton>();
            var fill = pages[0].transform.Find("RulesButton/Background/Outline/Fill").GetComponent<SpriteRenderer>();

            button.onHover = new UnityEngine.Events.UnityEvent();
            button.onHover.AddListener(delegate { fill.color = global.clrStandardButtonActive; });

            button.onRelease = new UnityEngine.Events.UnityEvent();
            button.onRelease.AddListener(delegate { SetPage(2); });
        }

        pages[1].transform.Find("BackButton/Background/Outline/Fill").GetComponent<SpriteRenderer>().color =
            global.clrStandardButton;
        {
            var button = pages[1].transform.Find("BackButton").GetComponent<SpriteButton>();
            var fill = pages[1].transform.Find("BackButton/Background/Outline/Fill").GetComponent<SpriteRenderer>();

            button.onHover = new UnityEngine.Events.UnityEvent();
            button.onHover.AddListener(delegate { fill.color = global.clrStandardButtonActive; });

            button.onRelease = new UnityEngine.Events.UnityEvent();
            button.onRelease.AddListener(delegate { SetPage(0); });
        }

        ReloadPages();
    }

    #region Main Functions

    public void SetPage(int index)
    {
        // Asking for the page already open does nothing, so its Animator is not rebound again.
        if (openPage == index)
            return;

        openPage = index;
        ReloadPages();
    }

    public void NextPage()
    {
        // There is no bounds check: an index outside pages matches no page in ReloadPages, and
        // every page is hidden.
        SetPage(openPage + 1);
    }

    public void LastPage()
    {
        SetPage(openPage - 1);
    }

    private void ReloadPages()
    {
        for (var i = 0; i < buttons.Length; i++)
        {
            // Each listed button needs a Background/Outline/Fill path; its fill goes back to the
            // standard colour and its Outline renderer is hidden.
            var fill = buttons[i].transform.Find("Background/Outline/Fill").GetComponent<SpriteRenderer>();

            fill.color = global.clrStandardButton;
            fill.transform.parent.GetComponent<SpriteRenderer>().enabled = false;
        }

        for (var i = 0; i < pages.Length; i++)
        {
            var page = pages[i];

            if (i == openPage)
            {
                // Clear Page Transitions
                if (page.GetComponent<Animator>() != null)
                {
                    // Rebind resets the Animator to its default state before the page is shown.
                    page.GetComponent<Animator>().enabled = true;
                    page.GetComponent<Animator>().Rebind();
                }

                page.SetActive(true);
            }
            else
            {
                page.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Highlights a button by enabling the given renderer and colouring its first child, which
    /// matches the Outline/Fill layout used above; null is logged and ignored.
    /// </summary>
    public void SelectButton(SpriteRenderer button)
    {
        if (button == null)
        {
            Debug.LogError("Null Button selected!");
            return;
        }

        button.enabled = true;
        button.transform.GetChild(0).GetComponent<SpriteRenderer>().color = global.clrStandardButtonActive;
    }

    /// <summary>
    /// Reverses SelectButton, with the same null handling.
    /// </summary>
    public void UnselectButton(SpriteRenderer button)
    {
        if (button == null)
        {
            Debug.LogError("Null Button unselected!");
            return;
        }

        button.enabled = false;
        button.transform.GetChild(0).GetComponent<SpriteRenderer>().color = global.clrStandardButton;
    }

    #endregion
}
