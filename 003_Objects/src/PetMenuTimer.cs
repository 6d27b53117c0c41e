using ClawMachine;
using Handlers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pet Menu Timer. Checks the time of current pet offer and shows the next pet available to craft.
/// </summary>
public class PetMenuTimer : MainMenuTimer
{
    public override void Load()
    {
        base.Load();

        var timerRoot = border.transform;
        // Walks up to the named template root, or to the top of the hierarchy if neither name is
        // found.
        while (timerRoot.parent != null && (timerRoot.name != "interactionTimersTemplate" && timerRoot.name != "interactionTimer"))
            timerRoot = timerRoot.parent.transform;
        
        var activePet = PetBuilder.GetActivePete();
        
        // Loop though and pick the first available pet
        var petHandler = PetBuilder.Instance.petOfTheWeekHandler;
        // Only the first pet of the week that is available and in its date window sets the sprite
        // and timer.
        if (petHandler.pets != null) foreach (var pet in petHandler.pets)
        {
            // Valid Pet?
            if (pet.petOfTheWeek != true
                || pet.state > (int) PetState.Available)
                continue;
            
            // Check the date is valid, otherwise continue to end so nothing is available
            if (TutorialsHelper.Instance.IsDateValid(pet.startDate, pet.endDate) == false)
                continue;
            
            // Refresh Menu Pet Sprite
            var spriteDownload = SpriteDownload.GetSpriteDownload(pet.btnTexturePath + ".png");
            if (spriteDownload.data != null)
                RefreshMenuPetSprite(spriteDownload);
            else
                spriteDownload.completed += (sprite, s) => RefreshMenuPetSprite(spriteDownload);
            
            // Run the expiry timer
            var dateFromOffer = TutorialsHelper.Instance.GetDateFromOffer(PetOfTheWeek.GetExpiry(petOfTheWeek: pet));
            StopTimer(false);
            // One day of 86400 seconds is added to the expiry stamp; on expiry the whole template
            // root hides, not just this badge.
            RunTimer(TutorialsHelper.Instance.OffsetToNoCountCut(dateFromOffer, 86400), () =>
            {
                timerRoot.gameObject.SetActive(false);
                gameObject.SetActive(false);
            });

            break;
        }

        // The pet name notice is set whenever an active pet exists, and SetNotice also stops the
        // timer started above.
        if (!string.IsNullOrEmpty(activePet))
            SetNotice(false, PetOfTheWeek.GetPetOfTheWeek().iceCreamVariants[0].name);
    }

    /// <summary>
    /// After sprite is downloaded for thumbnail, refresh the sprite and move it to the center of the sprite so it doesn't look off centered
    /// </summary>
    /// <param name="sprite"></param>
    private void RefreshMenuPetSprite(SpriteDownload sprite)
    {
        icon.sprite = sprite;

        // The first child of the icon takes the fixed offset that re-centres the thumbnail.
        var iconRectTransform = icon.transform.GetChild(0).GetComponent<RectTransform>();
        iconRectTransform.localScale = new Vector3(1, 1, 1);
        iconRectTransform.anchoredPosition = new Vector2(-3.5f, -7.5f);
    }

    public override bool CanShow()
    {
        if (!LiveOpsHandler.Instance.gettingPetsComplete)
            return false;
        
        var activePet = PetBuilder.GetActivePete();
        // Any non-null active pet hides the badge, including an empty string.
        if (activePet != null)
            return false;
        
        var baseValid = base.CanShow();
        if (!baseValid)
            return false;

        if (DataHandler.externalData == null || DataHandler.externalData.petOfTheWeek == null || DataHandler.externalData.petOfTheWeek.Count == 0)
            return false;
        
        // Loop though and pick the first available pet
        var petHandler = PetBuilder.Instance.petOfTheWeekHandler;
        if (petHandler.pets != null) foreach (var pet in petHandler.pets)
        {
            // Valid Pet?
            if (pet.petOfTheWeek != true)
                continue;
            
            if (pet.state > (int) PetState.Available)
                continue;
            
            // Check the date is valid
            return TutorialsHelper.Instance.IsDateValid(pet.startDate, pet.endDate);
        }

        return false;
    }
}
