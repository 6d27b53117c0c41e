using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// A seat's frame as the table deals to it: its cards, its action slot, its name and colour, whose turn
/// it is, and the host's shield.
/// </summary>
public partial class CardGamePlayerFrame
{
    public CardGame cardGame;

    /// <summary>Where the seat's dealt cards lie.</summary>
    public Transform cardsParent;

    /// <summary>The frame's own lobby cards.</summary>
    public List<GameObject> localCards = new List<GameObject>();

    public GameObject actionSlot;

    public GameObject shieldButton;

    public TextMeshPro shieldNumText;

    public bool isHost;

    public bool isYourTurn;

    /// <summary>The table's state when the turn was last given or taken.</summary>
    public int turnState;

    /// <summary>Marks whether it is the seat's turn, in the given state of the table.</summary>
    public void SetAsYourTurn(bool yourTurn, int state)
    {
        isYourTurn = yourTurn;
        turnState = state;
        SetWaiting(yourTurn ? WaitingState.Waiting : WaitingState.None);
    }

    /// <summary>Shows the seat's name and colour.</summary>
    public void SetInfo(string name, int colorId)
    {
        playerName.text = name;
        playerFrame.color = PlayerPhone.instance.get_color(colorId);
    }

    /// <summary>Takes the cards dealt to the frame off the table.</summary>
    public void DeleteCards()
    {
        if (cardsParent == null)
            return;
        foreach (Transform card in cardsParent)
            Destroy(card.gameObject);
    }
}
