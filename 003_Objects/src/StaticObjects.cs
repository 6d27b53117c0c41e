using System;
using System.Collections;
using Assets.Scripts.Objects;
using Objects;
using UnityEngine;

/// <summary>
/// The offer cards' picture requests: each loads a picture over a frame, and StatusBucket runs one and hands
/// its result on.
/// </summary>
public static class StaticObjects
{
    /// <summary>
    /// A request under way: the routine that loads, and what it loaded once done.
    /// </summary>
    public class StatusRequest<T>
    {
        public T Result;
        public IEnumerator Routine;
    }

    /// <summary>
    /// What an offer unlockable's card shows.
    /// </summary>
    public class OfferUnlockableVisual
    {
        public Sprite cardSprite;
    }

    public const string FramesFolder = "Sprites/UI/Frames/";

    /// <summary>Runs the request, then hands its result to done.</summary>
    public static Coroutine StatusBucket<T>(StatusRequest<T> request, Action<T> done = null) =>
        Services.CoroutineService.RunCoroutine(Run(request, done));

    private static IEnumerator Run<T>(StatusRequest<T> request, Action<T> done)
    {
        yield return request.Routine;
        done?.Invoke(request.Result);
    }

    /// <summary>A request whose result load makes (over one frame).</summary>
    public static StatusRequest<T> Load<T>(Func<T> load)
    {
        var request = new StatusRequest<T>();
        request.Routine = LoadRoutine(request, load);
        return request;
    }

    private static IEnumerator LoadRoutine<T>(StatusRequest<T> request, Func<T> load)
    {
        yield return null;
        request.Result = load();
    }

    /// <summary>The frame of the unlockable's kind.</summary>
    public static StatusRequest<Sprite> UnlockableFrameSpriteRequest(UnlockableInfo unlockable) =>
        Load(() => unlockable == null ? null : Resources.Load<Sprite>(FramesFolder + unlockable.type));

    /// <summary>The unlockable's picture: the offers' picture of the name, else the fallback.</summary>
    public static StatusRequest<Sprite> UnlockableSpriteRequest(UnlockableInfo unlockable, Sprite fallback, string spriteName, OfferSpriteData data) =>
        Load(() => data.GetCosmeticSprite(spriteName) ?? fallback);

    /// <summary>The card of an offer unlockable (its picture in the offers' data).</summary>
    public static StatusRequest<OfferUnlockableVisual> OfferUnlockableRequest(OfferUnlockable unlockable, bool outline, OfferSpriteData data) =>
        Load(() => new OfferUnlockableVisual { cardSprite = outline ? data.GetCosmeticOutlineSprite(unlockable.id) : data.GetCosmeticSprite(unlockable.id) });

    /// <summary>The selection frame of the rarity and kind (its XL version for an XL cosmetic).</summary>
    public static StatusRequest<Sprite> RarityFrameSpriteRequest(EUnlockableTier rarity, BaseUnlockablePrefabHandler.UnlockableType type, bool xlCosmetic) =>
        Load(() => Resources.Load<Sprite>($"{FramesFolder}{rarity}_{type}{(xlCosmetic ? "_XL" : string.Empty)}"));
}
