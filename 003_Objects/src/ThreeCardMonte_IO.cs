/*
 * A find-the-queen card game run as a phase machine in Update. OnEnable hides the three cards face
 * down and, in a seance, gives them random sibling order, records faces, queen flag and slot
 * positions, and builds a chain of fifteen swap pairs. PreShuffle fades the cards in and shows the
 * queen, and Shuffling moves the two cards of each pair toward each other's spots while sometimes
 * swapping entries in the parallel arrays. A click on a face-down card turns all cards over, then
 * rotates the queen's card before going back to PreShuffle. The cards, cardSprites and rightCard
 * arrays share indices and must stay aligned.
 */
using DG.Tweening;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using Random = UnityEngine.Random;
using System;
using static GamepadCursor;
using Object = UnityEngine.Object;

public partial class ThreeCardMonte_IO : TaskPanel
{
    private const int SHUFFLE_COUNT = 15;

    [SerializeField] private Image[] cards;
    [SerializeField] private Sprite TwoOfHearts;
    [SerializeField] private Sprite TenOfSpades;
    [SerializeField] private Sprite QueenSprite;
    [SerializeField] private Sprite GlowSprite;
    [SerializeField] private Sprite FaceDownSprite;
    [SerializeField] private SfxGroup sfx;
    [SerializeField] private GamepadTaskHelper gamepadTaskHelper;
    /// <summary>
    /// Faces in the same order as cards; null until GenerateCards first runs, which OnEnable uses
    /// to tell whether saved slot positions exist.
    /// </summary>
    private Sprite[] cardSprites;

    /// <summary>
    /// Marks which index holds the queen; swapped together with cards and cardSprites so it keeps
    /// pointing at the queen's Image.
    /// </summary>
    private bool[] rightCard = new bool[3];
    /// <summary>
    /// Slot positions captured by GenerateCards; slot 0 also decides the faster move speed while
    /// shuffling.
    /// </summary>
    private Vector3[] cardPositions = new Vector3[3];

    /// <summary>
    /// The swap pairs for this round, as indices into cards; currentShuffleIndex walks it and
    /// equals its length once shuffling is finished.
    /// </summary>
    private (int, int)[] shuffles;
    private int currentShuffleIndex;
    /// <summary>
    /// Copied from the player options on each enable and scaled by 100 per second for the
    /// MoveTowards step, so a speed of 3 moves a card 300 units per second, or 750 when boosted.
    /// </summary>
    private float speed;

    /// <summary>
    /// Maps each swap to the swaps allowed to follow it. A value pair that is not a key is
    /// followed by a fresh pick; (1,0) and (2,0) are not keys.
    /// </summary>
    private static readonly Dictionary<(int, int), (int, int)[]> PossibleShuffles = new()
    {
        {(0,1), new (int,int)[]{(0,1),(1,0)}},
        {(0,2), new (int,int)[]{(0,1),(2,1),(1,2),(0,1),(2,0)}},
        {(1,2), new (int,int)[]{(1,2),(1,2),(2,1)}},
    };

    enum ShufflePhase { PreShuffle, TurningCardsOver, Shuffling, PostShuffle, TurningRightCard }

    private ShufflePhase phase;
    /// <summary>
    /// Phase timer, zeroed when a phase passes its threshold; each tick adds deltaTime times one
    /// plus delta clamped to 1, so from 0 it reaches 0.4 after about 0.34 s and 0.5 after about
    /// 0.41 s.
    /// </summary>
    private float delta;
    /// <summary>
    /// Set once the arrays have been swapped for the current pair, so at most one swap happens per
    /// pair; cleared when that pair's cards arrive.
    /// </summary>
    private bool switchedCard;
    /// <summary>
    /// Set when the next pair does not follow the finished one under the PossibleShuffles rules; it
    /// opens the window for an array swap.
    /// </summary>
    private bool breakTime;
    private int flippedCard = 0;

    protected override void Awake()
    {
        base.Awake();

        cards[0].enabled = false;
        cards[0].sprite = TwoOfHearts;
        cards[0].color = Color.white;
        cards[1].enabled = false;
        cards[1].sprite = QueenSprite;
        cards[1].color = Color.white;
        cards[2].enabled = false;
        cards[2].sprite = TenOfSpades;
        cards[2].color = Color.white;
        foreach (var card in cards)
            card.GetComponentInChildren<Button>().onClick.AddListener(() => PickCard(card));
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        for (int card = 0; card < cards.Length; card++)
        {
            Transform c = cards[card].transform;
            RectTransform rect = c.GetComponent<RectTransform>();

            // Restores the slot positions captured by GenerateCards; before that runs, nothing is
            // restored.
            if (cardSprites != null) rect.localPosition = cardPositions[card];

            cards[card].sprite = FaceDownSprite;

            var prevColor = cards[card].color;
            prevColor.a = 0;
            cards[card].color = prevColor;
        }

        switchedCard = breakTime = false;
        currentShuffleIndex = 0;
        phase = ShufflePhase.PreShuffle;
        speed = PlayerOptions.Player.Speed;

        if (PanelController.inSeance)
        {
            GenerateCards();
            GenerateShuffles();
        }

    }

    /// <summary>
    /// Sets width to 400 and height by the sprite's aspect ratio, so a 200 by 300 sprite gives 400
    /// by 600. A packed sprite with rectangle packing is measured by its texture rect, others by
    /// their sprite rect.
    /// </summary>
    private void NativeSize(Image image)
    {
        float targetWidth = 400f;

        bool nativeSize = image.sprite.packed && image.sprite.packingMode == SpritePackingMode.Rectangle;
        Rect rect = nativeSize ? image.sprite.textureRect : image.sprite.rect;
        float aspectRatio = rect.height / rect.width;

        image.GetComponent<RectTransform>().sizeDelta = new Vector2(targetWidth, targetWidth * aspectRatio);
    }

    private void Update()
    {
        switch (phase)
        {
            case ShufflePhase.PreShuffle:
                delta += Mathf.Lerp(0, 1, delta) * Time.deltaTime + Time.deltaTime;

                foreach (var card in cards)
                {
                    var prevColor = card.color;
                    prevColor.a = Mathf.Lerp(0, 1, delta);
                    card.color = prevColor;
                }

                // Once past the threshold the queen is shown and shuffling begins.
                if (delta > 0.4f)
                {
                    // The queen face goes on whatever Image is at index 1 now; with the others
                    // face down, only those two respond to PickCard.
                    cards[1].sprite = QueenSprite;
                    cards[0].sprite = FaceDownSprite;
                    cards[2].sprite = FaceDownSprite;

                    NativeSize(cards[0]);
                    NativeSize(cards[1]);
                    NativeSize(cards[2]);

                    FixCardsNav(false);
                    phase = ShufflePhase.Shuffling;
                    delta = 0;
                }
                break;

            case ShufflePhase.TurningCardsOver:
                delta += Mathf.Lerp(0, 1, delta) * Time.deltaTime + Time.deltaTime;

                for (int i = 0; i < 3; i++)
                {
                    float startAngle = 180f;
                    float targetAngle = 90;
                    // Rotation goes from 180 toward 90 by delta; at the 0.4 cut-off the cards
                    // stand at 144 degrees.
                    cards[i].transform.rotation = Quaternion.Euler(0, 0, Mathf.LerpAngle(startAngle, targetAngle, delta));
                }

                if (delta > 0.4f)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        // Faces come from cardSprites, which was swapped in step with cards, so
                        // each Image shows the face that travelled with it.
                        cards[i].sprite = cardSprites[i];
                        NativeSize(cards[i]);
                    }

                    phase = ShufflePhase.TurningRightCard;
                    delta = 0;
                }
                break;

            case ShufflePhase.Shuffling:
            {
                delta += Mathf.Lerp(0, 1, delta) * Time.deltaTime + Time.deltaTime;

                // Once every pair is done the phase idles here until a card is picked.
                if (currentShuffleIndex == shuffles.Length) break;
                var ((i, j), (x, y)) = ((shuffles[currentShuffleIndex].Item1, shuffles[currentShuffleIndex].Item2), (cards[shuffles[currentShuffleIndex].Item1].transform.localPosition, cards[shuffles[currentShuffleIndex].Item2].transform.localPosition));
                uint half = 20000000;
                // Rolled every frame over a range up to uint.MaxValue, so it is true on most
                // frames; when true and card i sits exactly on slot 0, both cards move 2.5 times
                // as fast.
                bool switchingSiblings = Random.Range(0, uint.MaxValue) > half;

                if (i != j)
                {
                    Transform fc = cards[shuffles[currentShuffleIndex].Item1].transform;
                    fc.localPosition = Vector3.MoveTowards(fc.localPosition, y, speed * (fc.localPosition == cardPositions[0] && switchingSiblings ? 2.5f : 1) * 100 * Time.deltaTime);
                    cards[shuffles[currentShuffleIndex].Item1].GetComponentInChildren<Button>().interactable = fc.localPosition != y;

                    Transform sc = cards[shuffles[currentShuffleIndex].Item2].transform;
                    sc.localPosition = Vector3.MoveTowards(sc.localPosition, x, speed * (fc.localPosition == cardPositions[0] && switchingSiblings ? 2.5f : 1) * 100 * Time.deltaTime);
                    cards[shuffles[currentShuffleIndex].Item2].GetComponentInChildren<Button>().interactable = sc.localPosition != x;

                    if (fc.localPosition == y && sc.localPosition == x)
                    {
                        switchedCard = false;
                        currentShuffleIndex++;

                        // The next pair continues without a break when its two indices are equal
                        // or it is in the list allowed after the finished pair; for example, (0,2)
                        // then (2,0) continues, but anything after (2,0) sets breakTime because
                        // (2,0) is not a key.
                        if (currentShuffleIndex < shuffles.Length && (shuffles[currentShuffleIndex].Item1 == shuffles[currentShuffleIndex].Item2 || (PossibleShuffles.TryGetValue(shuffles[currentShuffleIndex - 1], out var allowed) && allowed.Contains((shuffles[currentShuffleIndex].Item1, shuffles[currentShuffleIndex].Item2)))))
                        {
                            phase = ShufflePhase.Shuffling;
                            breakTime = false;
                        }
                        else
                        {
                            breakTime = true;
                        }
                    }
                }
                // Runs while the pair is degenerate or a break is flagged, and only while delta is
                // under 0.5, which it passes about 0.41 s into this phase because delta is not
                // reset here.
                if ((i == j || breakTime) && delta < 0.5f)
                {
                    // A coin flip; on heads, the Image references at i and j trade places along
                    // with their face and queen flag, so all three arrays stay matched.
                    var swapChance = UnityEngine.Random.Range(0, 2);
                    if (swapChance == 1 && !switchedCard)
                    {
                        var o = cards[i];
                        cards[i] = cards[j];
                        cards[j] = o;
                        (cardSprites[i], cardSprites[j]) = (cardSprites[j], cardSprites[i]);
                        (rightCard[i], rightCard[j]) = (rightCard[j], rightCard[i]);
                        switchedCard = true;
                    }
                }
                break;
            }

            case ShufflePhase.PostShuffle:
                delta += Mathf.Lerp(0, 1, delta) * Time.deltaTime + Time.deltaTime;

                // Fades the queen's card 1.5 times faster than delta: at delta 0.4 its alpha is
                // 0.4.
                var prevColorPS = cards[flippedCard].color;
                prevColorPS.a = Mathf.Lerp(1, 0, delta * 1.5f);
                cards[flippedCard].color = prevColorPS;

                if (delta > 0.4f)
                {
                    powerOff = false;
                    active = true;
                    powerOffset = Vector2.zero;
                    delta = 0;
                    gamepadTaskHelper.EnableGamepadSelection();
                    FixCardsNav(true);
                }
                break;

            case ShufflePhase.TurningRightCard:
                delta += Mathf.Lerp(0, 1, delta) * Time.deltaTime + Time.deltaTime;

                // The last index flagged in rightCard becomes the card to turn; with one queen,
                // that is the queen's index.
                for (int i = 0; i < rightCard.Length; i++)
                    if (rightCard[i]) flippedCard = i;

                for (int i = 0; i < rightCard.Length; i++)
                {
                    float startAngle = 180f;
                    float targetAngle = 360;
                    // Turns only that card from 180 toward 360 degrees; at delta 0.4 it stands at
                    // 252.
                    cards[flippedCard].transform.rotation = Quaternion.Euler(0, 0, Mathf.LerpAngle(startAngle, targetAngle, delta));
                }

                if (delta > 0.4f)
                {
                    powerOff = false;
                    active = true;
                    powerOffset = Vector2.zero;
                    delta = 0;
                    gamepadTaskHelper.EnableGamepadSelection();
                    phase = ShufflePhase.PreShuffle;
                    gamepadTaskHelper.EnableGamepadSelection();
                    FixCardsNav(true);
                }
                break;

        }
    }

    private void GenerateCards()
    {
        for (int i = 0; i < 3; i++)
            cards[i].transform.SetSiblingIndex(UnityEngine.Random.Range(0, 3));

        // Faces follow the fixed cards-array order set in Awake.
        cardSprites = new[] { TwoOfHearts, QueenSprite, TenOfSpades };
        for (int i = 0; i < 3; i++)
        {
            rightCard[i] = cardSprites[i] == QueenSprite;
        }

        for (int i = 0; i < 3; i++)
        {
            cardPositions[i] = cards[i].transform.localPosition;
        }
    }

    private void GenerateShuffles()
    {
        shuffles = new (int, int)[SHUFFLE_COUNT];

        (int Item1, int Item2) pair;
        for (int i = 0; i < SHUFFLE_COUNT; i++)
        {
            if (i > 0 && PossibleShuffles.TryGetValue(shuffles[i - 1], out var next))
            {
                // A later pair comes from the list allowed after the previous one; when the
                // previous pair is not a key, the pick is free.
                pair = next[UnityEngine.Random.Range(0, next.Length)];
            }
            else
                pair = PossibleShuffles.ElementAt(UnityEngine.Random.Range(0, PossibleShuffles.Keys.Count)).Key;

            // Equal pairs are skipped and leave that slot at (0,0); none of the listed keys or
            // follow-up pairs are equal, so every slot gets a drawn pair.
            if (pair.Item1 == pair.Item2) continue;
            shuffles[i] = pair;
        }

        for (int i = 0; i < SHUFFLE_COUNT; i++)
        {
            Debug.Log($"debug[{i}]: {shuffles[i].Item1}, {shuffles[i].Item2}");
        }
    }


    public void PickCard(Image image)
    {
        // Only face-down cards respond, so the shown queen and cards already turned ignore clicks.
        if (image.sprite != FaceDownSprite) return;
        phase = ShufflePhase.TurningCardsOver;
        PlayFlipSound();
        powerOff = true;
        delta = 0;
    }

    private void PlayFlipSound()
    {
        // With nothing playing, a random flip clip starts at once; otherwise looping stops, the
        // source fades to silence over 0.2 s, and the random clip starts when that fade completes.
        if (!Sound.IsPlaying()) Sound.Play(sfx.clips[UnityEngine.Random.Range(0, sfx.clips.Length)]);
        else
        {
            source.loop = false;
            source.DOFade(0, .2f).onComplete +=
                () => Sound.Play(sfx.clips[UnityEngine.Random.Range(0, sfx.clips.Length)]);
        }
    }

    private void FixCardsNav(bool autoSelectQueen)
    {
        // Navigation is rebuilt from scratch: the controller reference is dropped and all three
        // card selectables are disabled first.
        controller = null;
        cards[0].GetComponentInChildren<GamepadCursorSelectable>().enabled = false;
        cards[1].GetComponentInChildren<GamepadCursorSelectable>().enabled = false;
        cards[2].GetComponentInChildren<GamepadCursorSelectable>().enabled = false;

        // Selectables on cards that are not face down are destroyed, so face-up cards drop out of
        // gamepad navigation.
        if (cards[0].sprite != FaceDownSprite)
            Object.Destroy(cards[0].GetComponentInChildren<GamepadCursorSelectable>());
        if (cards[1].sprite != FaceDownSprite)
            Object.Destroy(cards[1].GetComponentInChildren<GamepadCursorSelectable>());
        if (cards[2].sprite != FaceDownSprite)
            Object.Destroy(cards[2].GetComponentInChildren<GamepadCursorSelectable>());

        if (cards[1].GetComponentInChildren<GamepadCursorSelectable>() != null)
        {
            cards[1].GetComponentInChildren<GamepadCursorSelectable>().enabled = true;
            // Clearing all four neighbours stops directional navigation from jumping between
            // cards.
            cards[1].GetComponentInChildren<GamepadCursorSelectable>().up = null;
            cards[1].GetComponentInChildren<GamepadCursorSelectable>().right = null;
            cards[1].GetComponentInChildren<GamepadCursorSelectable>().down = null;
            cards[1].GetComponentInChildren<GamepadCursorSelectable>().left = null;

            if (autoSelectQueen)
            {
                // With autoSelectQueen the gamepad cursor goes to the card at index 1; otherwise,
                // outside a seance, it goes to the close button.
                controller = GamepadCursorManager.Controller;
                controller.SwitchSelection(cards[1].GetComponentInChildren<GamepadCursorSelectable>());
            }
            else
            {
                if (!PanelController.inSeance)
                {
                    controller = GamepadCursorManager.Controller;
                    controller.SwitchSelection(closeButton);
                }
            }
        }

        if (cards[0].GetComponentInChildren<GamepadCursorSelectable>() != null)
        {
            cards[0].GetComponentInChildren<GamepadCursorSelectable>().enabled = true;
            cards[0].GetComponentInChildren<GamepadCursorSelectable>().up = null;
            cards[0].GetComponentInChildren<GamepadCursorSelectable>().right = null;
            cards[0].GetComponentInChildren<GamepadCursorSelectable>().down = null;
            cards[0].GetComponentInChildren<GamepadCursorSelectable>().left = null;
        }

        if (cards[2].GetComponentInChildren<GamepadCursorSelectable>() != null)
        {
            cards[2].GetComponentInChildren<GamepadCursorSelectable>().enabled = true;
            cards[2].GetComponentInChildren<GamepadCursorSelectable>().up = null;
            cards[2].GetComponentInChildren<GamepadCursorSelectable>().right = null;
            cards[2].GetComponentInChildren<GamepadCursorSelectable>().down = null;
            cards[2].GetComponentInChildren<GamepadCursorSelectable>().left = null;
        }
    }
}
