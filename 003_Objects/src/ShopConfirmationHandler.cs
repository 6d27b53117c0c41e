/*
 * Holds the inspector-wired references and runtime state for a shop screen that confirms an offer,
 * which shows offer cards in layouts keyed by an int, a selected card, equip buttons, headers,
 * timed delays, sounds and gamepad navigation. Private fields cache the current offer card, its
 * style, its unlockables and the chosen unlockable handler, alongside a close callback and a
 * stored coroutine handle. The nested enum names three confirmation kinds: regular, flight pass
 * and claw machine.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Objects;
using GooseShop;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public partial class ShopConfirmationHandler : MonoBehaviour
{
    /// <summary>
    /// Unity cannot serialize a plain Dictionary, so the SerializableDictionary wrapper is needed
    /// for these int-keyed layouts to be set in the inspector.
    /// </summary>
    [Separator("Offer Confirmation", true)]
    [SerializeField]
    private Utilities.SerializableDictionary<int, OfferCardRevealLayout> cardLayouts;

    [SerializeField]
    private VerticalLayoutGroup twoLineGridLayout;

    [SerializeField]
    private RectTransform twoLineGridRect;

    [SerializeField]
    private OfferCardHandler[] allLayoutOfferCards;

    [SerializeField]
    public OfferCardHandler selectedCard;

    [SerializeField]
    private RectTransform selectedCardRect;

    [SerializeField]
    private Button equipButton;

    [SerializeField]
    private TMP_Text equipButtonText;

    [SerializeField]
    private Button oneItemEquipButton;

    [SerializeField]
    private TMP_Text oneItemEquipButtonText;

    [SerializeField]
    private Sprite[] buttonSprites;

    [SerializeField]
    private Color[] buttonColors;

    [SerializeField]
    private RectTransform headerRect;

    [SerializeField]
    private TMP_Text[] headerTexts;

    [SerializeField]
    private bool isTestingOfferConfirmation;

    [SerializeField]
    private PlayerOffers testOffer;

    [SerializeField]
    private Button closeOfferButton;

    [SerializeField]
    private float eachCardDelay;

    [SerializeField]
    private float bigCardDelay;

    [SerializeField]
    private float beforeDuplicateDelay;

    [SerializeField]
    private float eachDuplicateDelay;

    [Separator("Flight Pass", true)]
    [SerializeField]
    private RectTransform flightPassDisclaimer;

    [Separator("Audio", true)]
    [SerializeField]
    private AudioSource audioSource;

    [SerializeField]
    private AudioClip cardClick;

    [SerializeField]
    private AudioClip openOffer;

    [Separator("Gamepad", true)]
    [SerializeField]
    private GamepadNavHelper gamepadNavHelper;

    /// <summary>
    /// Stays null until a confirmation coroutine handle is stored here.
    /// </summary>
    private Coroutine offerConfirmationCoroutine;
    private OfferCard cachedOfferCard;
    private OfferStyle cachedOfferStyle;
    private List<OfferUnlockable> cachedOfferUnlockables;
    private OfferCardHandler selectedUnlockable;
    private Action onClose;
    public static readonly int MAX_OFFERS_TO_SHOW;

    public enum EOfferConfirmationType
    {
        Regular,
        FlightPass,
        ClawMachine
    }
}
