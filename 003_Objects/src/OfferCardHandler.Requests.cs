using Assets.Scripts.Controllers.Menus.Gacha;
using UnityEngine;
using UnityEngine.UI;
using static StaticObjects;

/// <summary>
/// The card's loading display, its pack picture and the item picture of each kind.
/// </summary>
public partial class OfferCardHandler
{
    /// <summary>Hides every kind's picture group; the loading object shows while loading.</summary>
    private void SetLoadingObj(bool loading)
    {
        this.gooseObj.SetActive(false);
        this.fartObj.SetActive(false);
        this.petObj.SetActive(false);
        this.bannerObj.SetActive(false);
        this.spriteObj.SetActive(false);
        this.playerCardObj.SetActive(false);
        this.loadingObj.SetActive(loading);
    }

    /// <summary>Loads the pack picture of the name (a resource) into the pack image, shown once loaded.</summary>
    private StatusRequest<Sprite> PackSpriteCallback(string packImage)
    {
        var request = Load(() => Resources.Load<Sprite>(packImage));
        StatusBucket(request, sprite =>
        {
            this.packSprite.sprite = sprite;
            this.packSprite.gameObject.SetActive(sprite != null);
        });
        return Load(() => request.Result);
    }

    /// <summary>Shows the item in its kind's image: its picture is fetched from its link; without one the image gets the inactive look.</summary>
    private void SwitchUnlockableSprite(BaseUnlockablePrefabHandler.UnlockableType type, Objects.UnlockableInfo unlockable)
    {
        Image target = type switch
        {
            BaseUnlockablePrefabHandler.UnlockableType.Farts => this.fart,
            BaseUnlockablePrefabHandler.UnlockableType.Pets => this.pet,
            BaseUnlockablePrefabHandler.UnlockableType.Banners => this.banner,
            BaseUnlockablePrefabHandler.UnlockableType.Cards => this.playerCard,
            BaseUnlockablePrefabHandler.UnlockableType.Hats or BaseUnlockablePrefabHandler.UnlockableType.Hat => this.hat,
            BaseUnlockablePrefabHandler.UnlockableType.Clothes => this.clothes,
            BaseUnlockablePrefabHandler.UnlockableType.Eyes => this.eyes,
            _ => this.goose.GetComponent<Image>()
        };
        if (target == null)
            return;
        if (!string.IsNullOrEmpty(unlockable?.remoteLink))
            GachaLoadingController.Instance.LoadSpriteFromFirebase(target, unlockable.remoteLink, 1f);
        else
            target.material = GachaLoadingController.Instance.DefaultInActiveMaterial;
        SetLoadingObj(false);
    }
}
