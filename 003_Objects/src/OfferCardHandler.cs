using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Objects;
using Objects.ItemIntegration;
using static StaticObjects;

/// <summary>
/// A class that controls the displaying of a card within a
/// <see cref="ShopConfirmationHandler"/>.
/// </summary>
public partial class OfferCardHandler : MonoBehaviour
{
    /// <summary>
    /// A struct that contains all data used to display a card
    /// </summary>
    [System.Serializable]
    public struct OfferCardDisplay
    {
        /// <summary>
        /// The unlockable to display for the card
        /// </summary>
        public OfferUnlockable unlockable;

        /// <summary>
        /// The style of the card (normal, gold, or platinum)
        /// </summary>
        public OfferStyle style;
        
        /// <summary>
        /// The card configuration that determines what is to be shown
        /// </summary>
        public OfferCard card;

        /// <summary>
        /// Is the offer just one currency
        /// </summary>
        public bool isOfferOneCurrency;
        
        /// <summary>
        /// Constructor for an offer card display from values determined
        /// by the backend
        /// </summary>
        /// <param name="unlockable">The <see cref="OfferUnlockable"/> to display</param>
        /// <param name="style">The <see cref="OfferStyle"/> of the card</param>
        /// <param name="card">The <see cref="OfferCard"/> configuration for the card</param>
        /// <param name="allContents">
        /// A list of all unlockables in a treasure chest
        /// </param>
        public OfferCardDisplay(OfferUnlockable unlockable, OfferStyle style,
                                OfferCard card, List<OfferUnlockable> allContents)
        {
            this.unlockable = unlockable;
            this.style = style;
            this.card = card;
            isOfferOneCurrency = false;
        }
    }

    #region Card
    [Header("Card")]
    [SerializeField]
    private Image frame;
    //The card's frame
    
    [SerializeField]
    private GameObject selectedFrame;
    //The container for the card button and highlight
    
    [SerializeField]
    private Image selectedFrameHighlight;
    //The highlight image when hovering over the button
    
    [SerializeField]
    private Button selectedFrameButton;

    [SerializeField]
    private Image card;
    //The card sprite

    [SerializeField]
    private Sprite defaultCard;
    //The default back of a card prefab

    [SerializeField]
    private CanvasGroup cv;
    //The canvas group used to turn the card on or off

    [SerializeField]
    private bool isRotationStatic;
    //Is the card self-rotating

    [SerializeField]
    private bool showFrameWhenSelected;
    //Does the card show the rarity frame when selected?
    #endregion

    #region Card Reveal
    [Header("Card Reveal")]
    [SerializeField]
    private GameObject cardAnimation;
    //The prefab for the card VFX spread

    [SerializeField]
    private GameObject poofAnimation;
    //The prefab for the claw machine prize card poof

    [SerializeField]
    private ClawMachinePanelHandler.ClawMachinePrizeAnimation[] animationObjs;
    //A list of claw machine prize animation objects

    [SerializeField]
    private Color cardRevealDefaultColor;
    //The default color of the card reveal animation

    [SerializeField]
    private Color cardRevealVFXDefaultColor;

    [SerializeField]
    private Vector3 selectedRotation;
    //The card's 3D rotation when selected

    [SerializeField]
    private Vector3 unselectedRotation;
    //The card's 3D rotation when deselected

    [SerializeField]
    private Vector3 selectedScale;
    //The card's scale when selected

    [SerializeField]
    private Vector3 unselectedScale;
    //The card's scale when deselected

    [SerializeField]
    private float cardRevealTime;
    //The time it takes for a card to be fully revealed

    [SerializeField]
    private float cardRotateTime;
    //The time it takes for a card to be rotated
    #endregion

    #region Limited Banner
    [Header("Limited Banner")]
    [SerializeField]
    private Image limitedFrame;
    //The prefab frame for a "limited" banner

    [SerializeField]
    private TMP_Text limitedText;
    //Text within the limited banner
    #endregion

    #region Star
    [Header("Star")]
    [SerializeField]
    private GameObject starObj;
    //The star container

    [SerializeField]
    private TMP_Text starText;
    //Text within the star
    #endregion

    #region Cosmetic Section
    [Header("Cosmetic Section")]
    [SerializeField]
    private GameObject loadingObj;
    //The loading container for the cosmetic display

    [SerializeField]
    private GameObject gooseObj;
    //The goose container

    [SerializeField]
    private GameObject goose;
    //The prefab for the goose

    [SerializeField]
    private Image eyes;
    //The prefab for the goose's eyes
    
    [SerializeField]
    private Image hat;
    //The prefab for the goose's hat
    
    [SerializeField]
    private Image clothes;
    //The prefab for the goose's clothes

    [SerializeField]
    private GameObject fartObj;
    //The fart container

    [SerializeField]
    private Image fart;
    //The prefab for the goose's fart cloud

    [SerializeField]
    private GameObject petObj;
    //The pet container

    [SerializeField]
    private Image pet;
    //The prefab for a pet

    [SerializeField]
    private GameObject bannerObj;
    //The banner container

    [SerializeField]
    private Image banner;
    //The prefab for a banner

    [SerializeField]
    private GameObject playerCardObj;
    //The prefab for a player card container

    [SerializeField]
    private Image playerCard;
    //The prefab for a player card

    [SerializeField]
    private TMP_Text cosmeticTitle;
    //The cosmetic type text that sets up how many
    //cosmetics are in the pack

    [SerializeField]
    private Image cosmeticTypeFrame;
    //The cosmetic type frame sprite

    [SerializeField]
    private Image cosmeticTypeSprite;
    //The cosmetic type sprite

    [SerializeField]
    private Image cosmeticTypeOutlineSprite;
    //The cosmetic type outline sprite

    [SerializeField]
    private GameObject duplicateDustObj;
    //The foreground frame to be faded to emphasize the dust

    [SerializeField]
    private TMP_Text duplicateDustText;
    //The amount of dust to be awarded because it is a duplicate

    [SerializeField]
    private CanvasGroup duplicateDustCanvasGroup;
    //The canvas group to shrink onto the cosmetic

    [SerializeField]
    private GameObject guaranteedDustObj;
    //The foreground frame to be faded to emphasize the dust
    
    [SerializeField]
    private TMP_Text guaranteedDustText;
    //The amount of dust to be awarded outside of a duplicate

    [Header("Custom Cosmetic Sprite")]
    //Custom sprite and text for goose containers

    [SerializeField]
    private GameObject spriteObj;
    //The sprite container object

    [SerializeField]
    private Image packSprite;
    //The sprite object

    [SerializeField]
    private GameObject spriteTextObj;
    //The sub text object

    [SerializeField]
    private TMP_Text spriteText;
    //The sub text

    [SerializeField]
    private GameObject currencyTextObj;
    //The currency text container

    [SerializeField]
    private TMP_Text currencyValueText;
    //The currency amount to be rewarded

    [SerializeField]
    private TMP_Text currencyTypeText;
    //The currency type to be rewarded

    [SerializeField]
    private GameObject currencyDescriptionObj;
    //The currency type and amount container

    [SerializeField]
    private TMP_Text currencyDescriptionText;
    //The currency type and amount to be rewarded
    #endregion

    #region Mystery Section
    [Header("Mystery Offer")]
    [SerializeField]
    private GameObject mysteryObj;
    //The mystery background container

    [SerializeField]
    private TMP_Text mysteryText;
    //The header text for a mystery reward

    [SerializeField]
    private TMP_Text mysteryMultiplierText;
    //The multiplier text for a mystery reward
    #endregion

    #region Guaranteed Pull
    [Header("Guaranteed Pull")]
    [SerializeField]
    private GameObject guaranteedPullObj;
    //The frame for a guaranteed pull

    [SerializeField]
    private Image guaranteedPull;
    //The sprite for a guaranteed pull
    #endregion

    #region Ornament
    [Header("Ornament")]
    [SerializeField]
    private GameObject ornamentObj;
    //The ornament container

    [SerializeField]
    private Image ornamentSprite;
    //The ornament sprite
    #endregion

    /// <summary>
    /// The highlight image when hovering over the button
    /// </summary>
    public Image SelectedFrameHighlight { get { return this.selectedFrameHighlight; } }

    /// <summary>
    /// The button that applies the selection highlight and sends the input to the
    /// <see cref="ShopConfirmationHandler"/>
    /// </summary>
    public Button SelectedFrameButton { get { return this.selectedFrameButton; } }

    /// <summary>
    /// The unlockable a user receives from the card
    /// </summary>
    public OfferUnlockable OfferUnlockable
    {
        get
        {
            return this.cachedUnlockable;
        }
    }

    //A reference to the shop confirmation handler that
    //sends inputs to a different display card
    private ShopConfirmationHandler shopHandler;

    //The unlockable the user is to receive
    private OfferUnlockable cachedUnlockable;

    //Coroutine handlers to determine if there is a need to cancel a coroutine

    //Coroutines to reveal the card
    private Coroutine revealCoroutine;
    
    //Coroutine to select the card
    private Coroutine selectCoroutine;
    
    //Coroutine to reveal duplicate dust foreground sprite
    private Coroutine duplicateRevealCoroutine;
    
    //Coroutine to reveal guaranteed dust foreground sprite/text
    private Coroutine guaranteedDustRevealCoroutine;

    //Is the card able to be clicked and hovered
    private bool canSelect;

    /// <summary>
    /// Sets up the current offer for the card
    /// </summary>
    /// <param name="handler">
    /// The shop confirmation handler that controls
    /// which shop offer card is selected
    /// </param>
    /// <param name="offerSpriteData">Prefab data used for an offer card</param>
    /// <param name="display">The display data of a card</param>
    /// <param name="isOfferConfirmation">Is this an offer confirmation?</param>
    /// <param name="resetScale">
    /// Does the card's scale reset to its unselected form?
    /// </param>
    public void SetupOffer(ShopConfirmationHandler handler, OfferSpriteData offerSpriteData,
                           OfferCardDisplay display, bool isOfferConfirmation, bool resetScale = true)
    {
        // This is stored before ResetCard runs, so ResetCard and its async frame request see the
        // unlockable from this call. SelectCard and the OfferUnlockable property read this
        // value.
        this.cachedUnlockable = display.unlockable;

        //Reset UI modifications
        this.ResetCard(resetScale);

        //Enable loading for all unlockables
        this.SetLoadingObj(true);

        #region One Currency Offer
        // The ornament container is toggled only for single-currency cards. ResetCard never
        // touches it, so other cards keep whatever state it was left in.
        if (display.card.CanOfferOnlyHaveOneCurrency)
        {
            //Alter the frame UI if it is an ornament
            switch (display.unlockable.unlockable.type)
            {
                case BaseUnlockablePrefabHandler.UnlockableType.OZGP_Ornament:
                case BaseUnlockablePrefabHandler.UnlockableType.Goose_FightOrnament:
                case BaseUnlockablePrefabHandler.UnlockableType.Goose_NameOrnament:
                case BaseUnlockablePrefabHandler.UnlockableType.CustomCosmeticOrnament:
                case BaseUnlockablePrefabHandler.UnlockableType.JellyCrewOrnament:
                case BaseUnlockablePrefabHandler.UnlockableType.GenericOrnament:
                {
                    this.ornamentObj.SetActive(true);
                    break;
                }
                default:
                {
                    this.ornamentObj.SetActive(false);
                    break;
                }
            }
        }
        #endregion
        
        this.shopHandler = handler;

        #region Loading Offer Visual
        // On the confirmation screen the face is shown in the frame immediately and the card back
        // is hidden.
        if(isOfferConfirmation)
        {
            //Set default settings because this is an offer confirmation
            this.card.sprite = display.style.cardSprite;
            this.frame.sprite = display.style.frame;
            this.frame.gameObject.SetActive(true);
            this.card.gameObject.SetActive(false);

            //Set selection highlight as active
            this.selectedFrame.SetActive(true);
        }
        else
        {
            //Set default settings because this is not an offer confirmation
            this.card.sprite = this.defaultCard;
            // Outside confirmation the card starts face down with the default back. RevealCard
            // later swaps in the frame.
            this.frame.sprite = display.style.frame;
            this.frame.gameObject.SetActive(false);
            this.card.gameObject.SetActive(true);

            //Set selection highlight as inactive
            this.selectedFrame.SetActive(false);
        }
        #endregion

        #region Package Visual
        // With no pack image, the pack sprite is cleared and hidden rather than keeping the
        // previous offer's art.
        if(!string.IsNullOrEmpty(display.style.packImage))
        {
            StatusBucket(PackSpriteCallback(display.style.packImage));
        }
        else
        {
            this.packSprite.sprite = null;
            this.packSprite.gameObject.SetActive(false);
        }
        #endregion

        #region Type Frame Vizual
        // The type frame sprite is filled in by a callback, so it stays null from ResetCard until
        // the request completes.
        StatusBucket(UnlockableFrameSpriteRequest(display.unlockable.unlockable), frame =>
        {
            this.cosmeticTypeFrame.sprite = frame;
        });
        #endregion
        
        //Enable textual sections that describe the pack
        if(display.card.Title == null)
        {
            this.starObj.SetActive(false);
            this.limitedFrame.enabled = false;
        }
        else
        {
            this.starObj.SetActive(true);
            this.limitedFrame.enabled = true;
        }
        
        //Store the string used to find the custom sprite for goose stuff
        string spriteString = offerSpriteData.GetUnlockableSprite(display.unlockable.unlockable);

        #region Display Unlockable Sprite
        if(!string.IsNullOrEmpty(spriteString))
        {
            //Start the coroutine waterfall for the goose
            StatusBucket
            (
                UnlockableSpriteRequest
                (
                    display.unlockable.unlockable, null, spriteString, offerSpriteData
                ),
                sprite =>
                {
                    //Set the goose sprite to be active based on the filepath
                    if(string.IsNullOrEmpty(spriteString) || sprite == null)
                    {
                        // When no sprite loads, the loading display is cleared, which lets
                        // SelectCard and UnSelect act on the card again.
                        SetLoadingObj(false);
                        return;
                    }

                    //Enable the sprite display area and store the unlockable data for later
                    this.spriteObj.SetActive(true);
                    this.packSprite.sprite = sprite;
    
                    //Switch the display sprite of the goose
                    this.SwitchUnlockableSprite(display.unlockable.unlockable.type, display.unlockable.unlockable);
                }
            );
        }
        else
        {
            //No sprite to load, so clear the loading display
            SetLoadingObj(false);
        }
        #endregion
        
        #region Guaranteed Pull Display
        // All guaranteed pulls share one image, so the callback that arrives last decides the
        // sprite shown. Inputs in other formats are ignored.
        if(display.card.GuaranteedPulls.Length > 0)
        {
            //Cycle through each guaranteed pull
            foreach (OfferCardInput input in display.card.GuaranteedPulls)
            {
                OfferCardInputFormat inputFormat = input.GetOfferCardInputFormat();
                if(inputFormat == OfferCardInputFormat.OfferUnlockable)
                {
                    //Load a listed offer unlockable
                    guaranteedPullObj.SetActive(true);
                    StatusBucket(OfferUnlockableRequest
                    (
                        input.OfferUnlockableInput, false, offerSpriteData
                    ), offer =>
                    {
                        //Set the guaranteed offer card sprite
                        this.guaranteedPull.sprite = offer.cardSprite;
                    });
                }
            }
        }
        #endregion
        
        #region Card Text
        // All three texts must be present. The star is then hidden when its text is exactly "0",
        // which overrides the earlier activation.
        if(display.card.Title != null && display.card.Star != null && display.card.Limited != null)
        {
            this.limitedText.text = display.card.Limited;
            this.starText.text = display.card.Star;
            this.starObj.SetActive(display.card.Star != "0");
        }
        #endregion
    }

    /// <summary>
    /// Enable or disable card highlight when hovering and actionable or not
    /// </summary>
    /// <param name="enable">Should the card be displayed</param>
    public void EnableCanvasGroup(bool enable)
    {
        // Alpha is always forced to 1, so this only toggles input. Raycast blocking and
        // interactability always move together.
        this.cv.alpha = 1.0f;

        this.cv.blocksRaycasts = this.cv.interactable = enable;
    }

    #region Reveals
    /// <summary>
    /// Reveals a duplicate dust foreground sprite
    /// </summary>
    /// <param name="revealTime">
    /// The time to reveal the sprite
    /// </param>
    public void RevealDuplicateDust(float revealTime = 0.2f)
    {
        // The previous dust shrink is cancelled before a new one starts, so two coroutines never
        // write the same scale.
        this.StopRevealDuplicateDust();

        //Reset the reveal coroutine if needed
        this.ResetRevealDuplicateDust();

        //Start the reveal coroutine
        this.duplicateRevealCoroutine
        = this.StartCoroutine(this.C_RevealDuplicateDust(revealTime));

    }
    
    /// <summary>
    /// Completes the reveal if it is ongoing
    /// </summary>
    private void StopRevealDuplicateDust()
    {
        //Complete if there is a reveal process happening
        if(duplicateRevealCoroutine is object)
        {
            this.StopCoroutine(duplicateRevealCoroutine);
            this.duplicateRevealCoroutine = null;  
        }  
    }
    
    /// <summary>
    /// Completes the reveal coroutine if it isn't null and
    /// doesn't match the current instance of the coroutine
    /// </summary>
    private void ResetRevealDuplicateDust()
    {
        //Complete if the instance of the coroutine doesn't match what we own
        if(this.duplicateRevealCoroutine is object)
        {
            this.StopCoroutine(duplicateRevealCoroutine);
            this.duplicateRevealCoroutine = null;  
        }  
    }
    
    /// <summary>
    /// Reveals the duplicate dust foreground sprite
    /// </summary>
    /// <param name="revealTime">
    /// The time to reveal the sprite
    /// </param>
    /// <returns>An enumerator that waits for the reveal time</returns>
    private IEnumerator C_RevealDuplicateDust(float revealTime)
    {
        //Enable the dust amount display
        this.duplicateDustObj.SetActive(true);
        // The scale restarts at 1 each time, so a repeated reveal shrinks again from full size.
        this.duplicateDustCanvasGroup.transform.localScale = Vector3.one;

        float time = Time.time, startTime = time;

        //Wait until the full reveal time has expired
        while(time < startTime + revealTime)
        {
            //Shrink the canvas group emphasizing the cosmetic
            this.duplicateDustCanvasGroup.transform.localScale
            = Vector3.Lerp(Vector3.one, Vector3.one * 0.8f,
                           ((Time.time + 0.01f) - startTime) / revealTime);
    
            //Wait until next frame
            yield return null; time = Time.time;
        }
    }
    
    /// <summary>
    /// Reveals a guaranteed dust foreground sprite/text
    /// </summary>
    /// <param name="revealTime">
    /// The time to reveal the sprite
    /// </param>
    public void RevealGuaranteedDust(float revealTime = 0.2f)
    {
        // The previous text shrink is cancelled before a new one starts, so two coroutines never
        // write the same scale.
        this.StopRevealGuaranteedDust();

        //Reset the reveal coroutine if needed
        this.ResetRevealGuaranteedDust();

        //Start the reveal coroutine
        this.guaranteedDustRevealCoroutine
        = this.StartCoroutine(this.C_RevealGuaranteedDust(revealTime));

    }
    
    /// <summary>
    /// Completes the reveal if it is ongoing
    /// </summary>
    private void StopRevealGuaranteedDust()
    {
        //Complete if there is a reveal process happening
        if(guaranteedDustRevealCoroutine is object)
        {
            this.StopCoroutine(guaranteedDustRevealCoroutine);
            this.guaranteedDustRevealCoroutine = null;
        }  
    }
    
    /// <summary>
    /// Completes the reveal coroutine if it isn't null and
    /// doesn't match the current instance of the coroutine
    /// </summary>
    private void ResetRevealGuaranteedDust()
    {
        //Complete if the instance of the coroutine doesn't match what we own
        if(this.guaranteedDustRevealCoroutine is object)
        {
            this.StopCoroutine(guaranteedDustRevealCoroutine);
            this.guaranteedDustRevealCoroutine = null;
        }  
    }
    
    /// <summary>
    /// Reveals the guaranteed dust foreground sprite/text
    /// </summary>
    /// <param name="revealTime">
    /// The time to reveal the sprite
    /// </param>
    /// <returns>An enumerator that waits for the reveal time</returns>
    private IEnumerator C_RevealGuaranteedDust(float revealTime)
    {
        //Enable the dust amount display
        this.guaranteedDustObj.SetActive(true);
        // The scale restarts at 1 each time, so a repeated reveal shrinks the text again from full
        // size.
        this.guaranteedDustText.rectTransform.localScale = Vector3.one;

        float time = Time.time, startTime = time;

        //Wait until the full reveal time has expired
        while(time < startTime + revealTime)
        {
            //Shrink the text emphasizing the value
            this.guaranteedDustText.rectTransform.localScale
            = Vector3.Lerp(Vector3.one, Vector3.one * 0.8f,
                           ((Time.time + 0.01f) - startTime) / revealTime);
    
            //Wait until next frame
            yield return null; time = Time.time;
        }
    }

    /// <summary>
    /// Activates card reveal VFX
    /// </summary>
    public void RevealCard()
    {
        // Restarting cancels any reveal still in progress. The cancel step also turns the VFX on
        // and locks interaction, so every reveal starts that way.
        this.StopRevealCard();

        //Start the reveal coroutine
        this.revealCoroutine = this.StartCoroutine(this.C_RevealCard());
    }

    /// <summary>
    /// Completes the reveal if it is ongoing
    /// </summary>
    private void StopRevealCard()
    {
        //Complete if there is a reveal process happening
        if(revealCoroutine is object)
        {
            this.StopCoroutine(revealCoroutine);
            this.revealCoroutine = null;
        }  

        //Activate a burst of VFX
        this.cardAnimation.SetActive(true);
        // These bursts stay active until C_RevealCard turns them off after its delay. Stopping the
        // coroutine early leaves them on.
        this.poofAnimation.SetActive(true);

        //Disable specific elements to lock card interactivity
        this.cv.interactable = false;
    }
    
    /// <summary>
    /// Reveals the card from within the coroutine
    /// </summary>
    /// <returns>An enumerator that reveals the card</returns>
    private IEnumerator C_RevealCard()
    {
        //Wait one and a half seconds before revealing the card
        float time = Time.time, startTime = time;
        // The 1.5 seconds are counted with Time.deltaTime, so they follow the game's time scale.
        while(time < startTime + 1.5f)
            { time += Time.deltaTime; yield return null; }
        
        //Toggle the card reveal visibility
        this.card.gameObject.SetActive(false);
        // From here on the face frame replaces the card back. Card interaction is restored only at
        // the end of this method.
        this.frame.gameObject.SetActive(true);
        this.cardAnimation.SetActive(false);
        this.poofAnimation.SetActive(false);

        #region Granted Resets
        this.DisableAllAnimationSprites();
        #endregion

        //Make the card interactable
        this.cv.interactable = true;
    }
    #endregion

    #region Animation
    /// <summary>
    /// Toggles the animation objects to be disabled
    /// </summary>
    private void DisableAllAnimationSprites()
    {
        //Disable all animation sprites
        for (int i = 0; i < this.animationObjs.Length; i++)
            this.animationObjs[i].AnimationSprite.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Gets the animation object associated with the key,
    /// which in most cases is just the type of unlockable
    /// </summary>
    /// <param name="type">The string key for a card animation</param>
    /// <returns>The animation object to preview the card animation</returns>
    private ClawMachinePanelHandler.ClawMachinePrizeAnimation
        GetClawMachinePrizeAnimation(string type)
    {
        #region Stip Garbled Keys
        // animationObjs must hold at least one entry, because index 0 is the fallback for empty or
        // unmatched keys.
        if(string.IsNullOrEmpty(type))
        {
            //Default to the default animation object
            return this.animationObjs[0];
        }
        else if(type.Split(new char[] { '_' }, System.StringSplitOptions.RemoveEmptyEntries)
                .Length > 1)
        {
            //Switch the string to match the backend naming scheme
            type = type.Split(new char[] { '_' }, System.StringSplitOptions.RemoveEmptyEntries)[1];
            if(string.IsNullOrEmpty(type))
            {
                //Show the default animation object
                return this.animationObjs[0];
            }
        }
        #endregion
        
        //Cycle through each animation object to find the match
        for(int i = 0; i < this.animationObjs.Length; i++)
        {
            // The match is a prefix test against the enum name, so the first entry whose name
            // starts the key wins. The order of animationObjs decides ties between names that
            // share a prefix.
            if(type.StartsWith(this.animationObjs[i].id))
            {
                //Get the animation object that matches the unlockable type
                return this.animationObjs[i];
            }
        }

        //Show the default animation object
        return this.animationObjs[0];
    }
    #endregion

    #region Card Control
    /// <summary>
    /// Toggles the card to highlight and not be rotating
    /// </summary>
    /// <param name="playSound">Should a selection sound be played</param>
    public void SelectCard(bool playSound)
    {
        //Complete if the card is already selected or cannot be selected
        if(this.selectCoroutine is object || !this.canSelect)
            return;

        //Check to see if this card is able to be interacted with
        if(this.loadingObj.activeSelf)
            return;
        
        //Update offer buttons to show they can be interacted with
        if(this.shopHandler is object)
            this.shopHandler.OnCardChange(this);

        // The handle is kept so that UnSelect can stop this endless selection loop, and so that
        // repeated SelectCard calls return early.
        this.selectCoroutine = StartCoroutine(this.C_RotateCard(true));
    }
    
    /// <summary>
    /// Rotates the card back to its unselected state
    /// </summary>
    /// <param name="instant">Should the card immediately adjust</param>
    public void UnSelect(bool instant)
    {
        #region Actions
        // The card back is restored before the loading check, so even a card that is still loading
        // flips its face down.
        System.Action action = () =>
        {
            this.frame.gameObject.SetActive(false);
            this.card.gameObject.SetActive(true);
        };
        #endregion
        
        //Show the card back when the frame is not kept on selection
        if(!this.showFrameWhenSelected)
            action();
        
        //Check to see if this card is able to be interacted with
        if(this.loadingObj.activeSelf)
            return;
        
        //Stop the card from flipping horizontally
        this.StopSelectCard();

        //Either instantly set the card back to its default state or roll it back
        if(instant)
        {
            // An instant unselect skips the coroutine entirely. Any running rotation has already
            // been stopped just above.
            this.gameObject.transform.localRotation
            = Quaternion.Euler(this.unselectedRotation);
            this.gameObject.transform.localScale = this.unselectedScale;
        }
        else this.selectCoroutine = this.StartCoroutine(this.C_RotateCard(false));
    }
    
    /// <summary>
    /// Stops the ongoing coroutine process that rotates the card
    /// </summary>
    private void StopSelectCard()
    {
        //Complete if there is a card flipping currently
        if(selectCoroutine is object)
        {
            this.StopCoroutine(selectCoroutine);
            this.selectCoroutine = null;
        }
    }
    
    /// <summary>
    /// Rotates the card to its selected or unselected state.
    /// This includes an unlockable preview and can be stopped
    /// with a click or when the selection state is switched
    /// </summary>
    /// <param name="select">Is this to rotate for selection</param>
    /// <returns>An enumerator that rotates the card</returns>
    private IEnumerator C_RotateCard(bool select)
    {
        //Find the goose unlockable that was set up earlier
        Objects.UnlockableInfo unlockable = this.goose.GetComponent<BaseUnlockablePrefabHandler>().unlockableInfo;

        //Determine if the card can move and has a selection frame
        if(!this.isRotationStatic && this.showFrameWhenSelected)
        {
            //Throbber should run if the goose is being hovered
            if(unlockable is Unlockables.GooseData goose)
            {
                // The throbber is forced to run only for a rotating card that shows its frame when
                // selected. Any other card clears that force run on the goose.
                goose.Container.AddForceRun(Assets.Scripts.Objects.BehaviorTaskAIGoose.ForceRun.Throbber);
            }
        }
        else if(unlockable is Unlockables.GooseData goose)
        {
            goose.Container.ResetForceRun(Assets.Scripts.Objects.BehaviorTaskAIGoose.ForceRun.Throbber);
        }
        
        #region Selected
        // The selected loop never ends on its own. selectCoroutine stays non-null, so SelectCard
        // returns early until UnSelect stops this coroutine.
        if(select)
        {
            //Repeat the quick flip action demonstrating a selection
            while(true)
            {
                //Start the card at its current scale instead of being instant
                this.gameObject.transform.localScale
                = Vector3.Lerp(this.gameObject.transform.localScale,
                              this.selectedScale, 10 * Time.deltaTime / this.cardRotateTime);

                //Because the card also has a self-rotation, don't run the flip loop
                //shouldn't run flip loop when it has a self-rotation or when it's a goose card
                if(!this.isRotationStatic)
                {
                    //Rotate the card to finish the selection
                    this.gameObject.transform.localRotation
                    = Quaternion.Lerp(this.gameObject.transform.localRotation,
                                      Quaternion.Euler(this.selectedRotation),
                                      10 * Time.deltaTime / this.cardRotateTime);
                }

                //Check if the card has finished its selection
                if(this.showFrameWhenSelected)
                {
                    // The frame replaces the card back only once the rotation compares equal to
                    // the selected rotation. Unity's Quaternion == uses a small tolerance, so the
                    // exponential approach eventually satisfies it.
                    this.frame.gameObject.SetActive(
                        this.gameObject.transform.localRotation
                        == Quaternion.Euler(this.selectedRotation)
                    );
                    this.card.gameObject.SetActive(
                        this.gameObject.transform.localRotation
                        != Quaternion.Euler(this.selectedRotation)
                    );
                }
                
                //Wait until the next frame to check the flip again
                yield return null;
            }
        }
        #endregion

        #region Unselected
        else
        {
            // A static card stops when both rotation and scale reach their unselected values,
            // compared with Unity's approximate Vector3 and Quaternion equality. If it is already
            // there, the coroutine clears its handle after one frame and exits.
            if(this.isRotationStatic)
            {
                //Determine if the card is not self-rotating that it is unselected
                if(this.gameObject.transform.localRotation
                   == Quaternion.Euler(this.unselectedRotation)
                   && this.gameObject.transform.localScale == this.unselectedScale)
                {
                    yield return null;
                    this.selectCoroutine = null;
                    yield break;
                }

                //Demonstrate an unselected card that is not able to flip
                while(true)
                {
                    //Start the card at its current scale instead of being instant
                    this.gameObject.transform.localScale
                    = Vector3.Lerp(this.gameObject.transform.localScale,
                                  this.unselectedScale,
                                  10 * Time.deltaTime / this.cardRotateTime);
                    
                    //Rotate the card if it doesn't. If it does, the card will
                    //handle its own unselection
                    this.gameObject.transform.localRotation
                    = Quaternion.Lerp(this.gameObject.transform.localRotation,
                                      Quaternion.Euler(this.unselectedRotation),
                                      10 * Time.deltaTime / this.cardRotateTime);
                    
                    //Check to see if the card has completed its rotation
                    //and scaling
                    if(this.gameObject.transform.localRotation
                       == Quaternion.Euler(this.unselectedRotation)
                       && this.gameObject.transform.localScale == this.unselectedScale)
                        break;
                    
                    //Wait until the next frame to check the rotation again
                    yield return null;
                }
            }
            else
            {
                //Repeat the quick flip action demonstrating an unselection
                while(true)
                {
                    //Start the card at its current scale instead of being instant
                    this.gameObject.transform.localScale
                    = Vector3.Lerp(this.gameObject.transform.localScale,
                                  this.unselectedScale,
                                  10 * Time.deltaTime / this.cardRotateTime);

                    //Because the card also has a self-rotation, don't run the flip loop
                    //shouldn't run flip loop when it has a self-rotation or when it's a goose card
                    if(!this.isRotationStatic)
                    {
                        //Rotate the card to finish the selection
                        this.gameObject.transform.localRotation
                        = Quaternion.Lerp(this.gameObject.transform.localRotation,
                        Quaternion.Euler(this.unselectedRotation),
                        10 * Time.deltaTime / this.cardRotateTime);
                    }

                    //Check if the card has finished its selection
                    if(!this.showFrameWhenSelected)
                    {
                        // Without a frame on selection, the frame stays visible while the card
                        // rotates away. The card back returns only when the unselected rotation is
                        // reached.
                        this.frame.gameObject.SetActive(
                            this.gameObject.transform.localRotation
                            != Quaternion.Euler(this.unselectedRotation)
                        );
                        this.card.gameObject.SetActive(
                            this.gameObject.transform.localRotation
                            == Quaternion.Euler(this.unselectedRotation)
                        );
                    }

                    //Determine the card is self-rotating that it is unselected
                    //Other rotation types is deal with a different way
                    if(!this.isRotationStatic
                       && this.gameObject.transform.localScale == this.unselectedScale)
                        break;
                    
                    //Wait until the next frame to check the flip again
                    yield return null;
                }
            }
        }
        #endregion
        
        //Reset the coroutine back to null if it can
        if(this.selectCoroutine is object)
            this.selectCoroutine = null;
    }
    #endregion

    /// <summary>
    /// Resets the card back to its starting form while removing
    /// unique visuals.
    /// Does not handle the selection state or coroutines that rotate the card
    /// </summary>
    /// <param name="resetScale">Does the card reset its scale</param>
    public void ResetCard(bool resetScale = true)
    {
        #region Card Reveal Settings
        //Disable the animation and poof object that plays before
        //the card is revealed
        this.cardAnimation.SetActive(false);
        this.poofAnimation.SetActive(false);

        //Show the prize card's poof animation based on the unlockable
        ClawMachinePanelHandler.ClawMachinePrizeAnimation clawMachinePrizeAnimation
        = this.GetClawMachinePrizeAnimation(this.cachedUnlockable.unlockable.type.ToString());
        // The poof shows the prize sprite chosen from the cached unlockable's type.
        this.poofAnimation.GetComponent<Image>().sprite
        = clawMachinePrizeAnimation.PrizeAnimation;
        
        //Reset the different animation objects
        clawMachinePrizeAnimation.VFXColorObject
        = this.cardRevealVFXDefaultColor;
        // The reveal colors are restored to their defaults so that a tint from an earlier reveal
        // does not carry over.
        clawMachinePrizeAnimation.CardColorObject
        = this.cardRevealDefaultColor;
        #endregion

        #region Frame Visual
        if(this.showFrameWhenSelected)
        {
            // The highlight sprite depends on rarity, type and the xlCosmetic flag of the cached
            // unlockable. It is set in a callback, so it can arrive later.
            StatusBucket(RarityFrameSpriteRequest(this.cachedUnlockable.unlockable.rarity,
                                                                              this.cachedUnlockable.unlockable.type,
                                                                              this.cachedUnlockable.unlockable.xlCosmetic), frame =>
            {
                this.selectedFrameHighlight.sprite = frame;
            });
        }
        #endregion

        #region Hide Card UI Visual
        //Reset back to defaults
        this.limitedFrame.enabled = false;
        this.packSprite.sprite = null;
        this.packSprite.gameObject.SetActive(false);
        this.frame.sprite = defaultCard;
        this.card.sprite = defaultCard;
        this.starObj.SetActive(false);

        #region Reset Texts
        this.spriteText.text = string.Empty;
        this.currencyValueText.text = string.Empty;
        this.currencyTypeText.text = string.Empty;
        this.currencyDescriptionText.text = string.Empty;
        this.duplicateDustText.text = string.Empty;
        this.guaranteedDustText.text = string.Empty;
        #endregion
        #endregion

        #region Reset Cosmetic Visual Settings
        //Disable the loading visual
        this.loadingObj.SetActive(false);
        
        //Disable the goose container
        this.gooseObj.SetActive(false);
        
        //Disable the goose's fart container
        this.fartObj.SetActive(false);
        
        //Disable the pet container
        this.petObj.SetActive(false);
        
        //Disable the banner container
        this.bannerObj.SetActive(false);
        
        //Disable the player card container
        this.playerCardObj.SetActive(false);

        //Reset cosmetic type data
        this.cosmeticTitle.text = string.Empty;
        this.cosmeticTypeFrame.sprite = null;
        this.cosmeticTypeSprite.sprite = null;
        this.cosmeticTypeOutlineSprite.sprite = null;

        //Disable special extras containers
        this.duplicateDustObj.SetActive(false);
        this.guaranteedDustObj.SetActive(false);

        //Disable the sprite container object
        this.spriteObj.SetActive(false);
        this.packSprite.sprite = null;

        //Disable the sub text object
        this.spriteTextObj.SetActive(false);

        //Disable the currency text container
        this.currencyTextObj.SetActive(false);

        //Disable the currency type and amount container
        this.currencyDescriptionObj.SetActive(false);

        //Disable the mystery background container
        this.mysteryObj.SetActive(false);

        //Disable the guaranteed pull array display
        this.guaranteedPull.sprite = null;
        this.guaranteedPullObj.SetActive(false);
        #endregion

        // When resetScale is false, the transform and the visibility of the frame and card are
        // left untouched. This lets a card stay in its current pose while its contents are
        // replaced.
        if(!resetScale)
            return;
        
        //Reset the scale back to default
        this.gameObject.transform.localRotation
        = Quaternion.Euler(this.unselectedRotation);
        this.gameObject.transform.localScale = this.unselectedScale;
        // These lines restore the face-down state, with the card back showing and the frame
        // hidden.
        this.frame.gameObject.SetActive(false);
        this.card.gameObject.SetActive(true);
    }
}
