/*
 * Shows a short-lived chat toast for one message. Initialize fills the sender's name and cosmetic
 * images from the current lobby, cuts the text to MessageHandler.CST_MAX_MESSAGE_LENGTH
 * characters, shows the translation badges, detaches the fill transform and starts the removal
 * coroutine. DestroyObject is the early path. It puts the fill transform back under the parent's
 * first child and restarts the coroutine with shorter times. The coroutine fades and shrinks the
 * message, then destroys the message, the fill and finally the toast. All timing is measured from
 * the fill's MessageHandler.spawnTime.
 */
using System;
using System.Collections;
using Managers;
using Objects;
using UnityEngine;
using UnityEngine.UI;

public partial class ChatToastHandler : MonoBehaviour
{
    [Header("Player Icon")] [SerializeField]
    private TMPro.TMP_Text playerNameText;

    [SerializeField] private Image bits, clothes, hat, eyes;

    [SerializeField] private Image cardBorder;
    [SerializeField] private Image card;
    [SerializeField] private Color defaultCardBorderColor;

    [Header("Message")] [SerializeField] private TMPro.TMP_Text messageText;
    [SerializeField] private RectTransform fillTransform, messageTransform;
    [SerializeField] private CanvasGroup canvasGroup;

    [Header("Live Translations")]
    [SerializeField]
    private GameObject translatedImage;

    [SerializeField] private GameObject failedToTranslateImage;

    /// <summary>
    /// Passed as showTime and timeToDestroy in Initialize. DestroyObject passes 1 and 0.25 instead.
    /// </summary>
    private const float CST_MAX_SHOW_TIME = 2f;
    private const float CST_MAX_LIFETIME = 1f;

    private PlayableEntityInfo playerInfo;

    /// <summary>
    /// Kept so DestroyObject can stop the running fade before starting a new one.
    /// </summary>
    private Coroutine destroyCoroutine;

    public void Initialize(string userId, string message, ChatManager.ChatTranslationType translationType)
    {
        translatedImage.SetActive(false);
        failedToTranslateImage.SetActive(false);

        // Senders not in the current lobby get a blank name, and the cosmetic images keep whatever
        // they already show.
        if (MatchmakingHandler._CurrentLobby.Players.ContainsKey(userId))
        {
            var player = MatchmakingHandler._CurrentLobby.Players[userId];
            player.GetData(out playerInfo);

            playerNameText.text = player.userName;

            // "none" skips that layer. The card is always checked, whatever its id.
            if (playerInfo.clothesId != "none") CheckClothesSprite(playerInfo.clothesId);
            
            if (playerInfo.hatId != "none") CheckHatSprite(playerInfo.hatId);

            if (playerInfo.eyesId != "none") CheckEyesSprite(playerInfo.eyesId);
            
            CheckCardSprite(playerInfo.cardId, player.featherColor);
        }
        else
        {
            playerNameText.text = "";
        }

        var sb = "";
        // Copies at most CST_MAX_MESSAGE_LENGTH characters. A longer message is cut there, and a
        // shorter one is copied whole.
        for (var i = 0; i < message.Length; i++)
        {
            if (i.Equals(MessageHandler.CST_MAX_MESSAGE_LENGTH)) break;

            sb += message[i];
        }

        messageText.text = $"{sb}";

        if (translationType == ChatManager.ChatTranslationType.Success)
        {
            translatedImage.SetActive(true);
        }
        else if (translationType == ChatManager.ChatTranslationType.Error)
        {
            failedToTranslateImage.SetActive(true);
        }

        // Detached so the fill can outlive and be placed apart from the message layout until
        // DestroyObject re-parents it.
        fillTransform.SetParent(null);
        destroyCoroutine = StartCoroutine(C_DestroyObject(CST_MAX_SHOW_TIME, CST_MAX_LIFETIME));
    }

    /// <summary>
    /// Sets the fill from how long the toast has lived, clamped to CST_MAX_SHOW_TIME. Example: 1 s
    /// of 2 gives fillScale 0.5, so the height is -(7 + 2.5 × max length). It then re-parents the
    /// fill as the last child of the parent's first child.
    /// </summary>
    public void DestroyObject()
    {
        float fillScale;
        float currentTime;

        float length;

        // When the game is paused with timeScale 0, unscaled time is used so the toast can still
        // run out.
        currentTime = Time.timeScale.Equals(0) ? Time.unscaledTime : Time.time;
        length = currentTime - fillTransform.GetComponent<MessageHandler>().spawnTime;

        fillScale = Mathf.Clamp(length, 0, CST_MAX_SHOW_TIME) / CST_MAX_SHOW_TIME;

        fillTransform.sizeDelta = new Vector2(0,
            -(5 + (MessageHandler.CST_MAX_MESSAGE_LENGTH * 2) + 2 +
              (fillScale * MessageHandler.CST_MAX_MESSAGE_LENGTH)));
        fillTransform.SetParent(transform.parent.GetChild(0));
        fillTransform.SetAsLastSibling();

        if (destroyCoroutine != null) StopCoroutine(destroyCoroutine);

        destroyCoroutine = StartCoroutine(C_DestroyObject(1, 0.25f));
    }

    /// <summary>
    /// timeToLive is showTime minus the time since spawn, and destroyTime is half the remaining
    /// fraction. Example: showTime 2 at spawn gives fillScale 1 and destroyTime 0.5. A toast older
    /// than showTime gets destroyTime 0, skips the loop and is destroyed at once.
    /// </summary>
    private IEnumerator C_DestroyObject(float showTime, float timeToDestroy)
    {
        float length;
        float destroyTime;

        var currentTime = Time.timeScale.Equals(0) ? Time.unscaledTime : Time.time;

        var timeSpawned = fillTransform.GetComponent<MessageHandler>().spawnTime;
        var timeToLive = showTime - (currentTime - timeSpawned);

        var fillScale = Mathf.Clamp(timeToLive, 0, showTime) / showTime;
        destroyTime = fillScale * 0.5f;

        fillTransform.sizeDelta = new Vector2(0,
            -(5 + (MessageHandler.CST_MAX_MESSAGE_LENGTH * 2) + 2 +
              (fillScale * MessageHandler.CST_MAX_MESSAGE_LENGTH)));
        // Runs until the time since spawn reaches destroyTime. Example: destroyTime 0.5,
        // timeToDestroy 1, at 0.25 s gives length 0.25, fillScale 1 − 0.5 = 0.5, so alpha and
        // scale are 0.5.
        while (destroyTime > 0.0f)
        {
            currentTime = Time.timeScale.Equals(0) ? Time.unscaledTime : Time.time;
            length = currentTime - fillTransform.GetComponent<MessageHandler>().spawnTime;
            length = destroyTime - length;

            if (length <= 0) break;

            fillScale = Mathf.Clamp(length, 0, destroyTime) / destroyTime;
            fillScale = 1 - fillScale;
            fillScale *= timeToDestroy;

            canvasGroup.alpha = 1 - fillScale;
            messageTransform.localScale = new Vector3(1 - fillScale, 1 - fillScale, 1 - fillScale);

            yield return null;
        }

        Destroy(messageTransform.gameObject);
        Destroy(fillTransform.gameObject);

        // The toast itself is removed a frame later than its message and fill.
        yield return new WaitForEndOfFrame();

        Destroy(gameObject);
    }

    /// <summary>
    /// If the shop lookup finds a sprite for a non-empty id, the image shows
    /// UnlockersGlobalManager.GetSprite for that id and takes its display mode from the shop data,
    /// with previewMode 3 keeping aspect and 2 tiling.
    /// </summary>
    private void CheckClothesSprite(string overrideClothesId)
    {
        var clothesSprite = ShopClothesHandler.GetClothesSprite(overrideClothesId, out var globalData);

        if (!string.IsNullOrEmpty(overrideClothesId) && clothesSprite != null)
        {
            clothesSprite = UnlockersGlobalManager.GetSprite(overrideClothesId);
            
            clothes.overrideSprite = clothesSprite;
            clothes.preserveAspect = globalData.previewMode == 3;
            clothes.type = globalData.previewMode switch
            {
                2 => Image.Type.Tiled,
                _ => Image.Type.Simple
            };
            clothes.gameObject.SetActive(true);
            return;
        }

        // Otherwise it falls back to category 1's sprite table, keyed by the local player's
        // equipped "clothes" id, or 0 if none is stored. This path neither sets the image type nor
        // activates the image.
        var unlockableData = UnlockersGlobalManager.GetUnlockableDataSprite(1);
        if (unlockableData == null) return;

        unlockableData.TryGetValue(
            FirebaseDBManager.playerDataData.equippableSkins.TryGetValue("clothes", out var clothesIdDefault)
                ? clothesIdDefault
                : 0, out clothesSprite);

        var clothesDefaultGlobalData = UnlockersGlobalManager.GetSpriteUnlockerData(1, 1);
        
        clothes.overrideSprite = clothesSprite;
        clothes.preserveAspect =
            clothesDefaultGlobalData.previewMode == 3;
    }

    private void CheckHatSprite(string overrideHatId)
    {
        // Same two paths as clothes. The fallback uses category 0 and the equipped "hats" id.
        var hatSprite = ShopHatsHandler.GetHatSprite(overrideHatId, out var globalData);

        if (!string.IsNullOrEmpty(overrideHatId) && hatSprite != null)
        {
            hatSprite = UnlockersGlobalManager.GetSprite(overrideHatId);
            
            hat.overrideSprite =
                hatSprite;
            hat.preserveAspect = globalData.previewMode == 3;
            hat.type = globalData.previewMode switch
            {
                2 => Image.Type.Tiled,
                _ => Image.Type.Simple
            };
            hat.gameObject.SetActive(true);
            return;
        }

        var unlockableData = UnlockersGlobalManager.GetUnlockableDataSprite(0);
        if (unlockableData == null) return;

        unlockableData.TryGetValue(
            FirebaseDBManager.playerDataData.equippableSkins.TryGetValue("hats", out var hatIdDefault)
                ? hatIdDefault
                : 0, out hatSprite);

        var hatDefaultGlobalData = UnlockersGlobalManager.GetSpriteUnlockerData(0, 0);
        
        hat.overrideSprite = hatSprite;
        hat.preserveAspect = hatDefaultGlobalData.previewMode == 3;
    }

    private void CheckEyesSprite(string overrideEyesId)
    {
        // Same two paths as clothes. The fallback uses category 2 and the equipped "eyes" id.
        var eyesSprite = ShopEyesHandler.GetEyesSprite(overrideEyesId, out var globalData);

        if (!string.IsNullOrEmpty(overrideEyesId) && eyesSprite != null)
        {
            eyesSprite = UnlockersGlobalManager.GetSprite(overrideEyesId);
            
            eyes.overrideSprite =
                eyesSprite;
            eyes.preserveAspect = globalData.previewMode == 3;
            eyes.type = globalData.previewMode switch
            {
                2 => Image.Type.Tiled,
                _ => Image.Type.Simple
            };
            eyes.gameObject.SetActive(true);
            return;
        }

        var unlockableData = UnlockersGlobalManager.GetUnlockableDataSprite(2);
        if (unlockableData == null) return;

        unlockableData.TryGetValue(
            FirebaseDBManager.playerDataData.equippableSkins.TryGetValue("eyes", out var eyesIdDefault)
                ? eyesIdDefault
                : 0, out eyesSprite);

        var eyesDefaultGlobalData = UnlockersGlobalManager.GetSpriteUnlockerData(2, 2);
        
        eyes.overrideSprite = eyesSprite;
        eyes.preserveAspect = eyesDefaultGlobalData.previewMode == 3;
    }

    /// <summary>
    /// The card is tinted white when featherColor is 0 and black otherwise, on both paths.
    /// </summary>
    private void CheckCardSprite(string overrideCardId, int featherColor)
    {
        var cardSprite = ShopCardHandler.GetCardSprite(overrideCardId, out var globalData);

        if (!string.IsNullOrEmpty(overrideCardId) && cardSprite != null)
        {
            cardSprite = UnlockersGlobalManager.GetSprite(overrideCardId);
            
            card.overrideSprite = cardSprite;
            card.color = featherColor == 0 ? Color.white : Color.black;
            card.preserveAspect = globalData.previewMode == 3;

            cardBorder.gameObject.SetActive(false);
            // Expects the id to start with a decimal number before its first underscore. That
            // number picks the border color, so "6_x" gives the case 6 color. Values 3 and above 9
            // keep the previous border color.
            ushort c = Convert.ToUInt16(overrideCardId.Split('_')[0]);
            switch (c)
            {
                case 0:
                    cardBorder.color = new Color32(184, 248, 149, 255);
                    break;

                case 1:
                    cardBorder.color = new Color32(28, 74, 239, 255);
                    break;

                case 2:
                    cardBorder.color = new Color32(255, 255, 255, 255);
                    break;

                case 4:
                    cardBorder.color = new Color32(255, 255, 255, 255);
                    break;

                case 5:
                    cardBorder.color = new Color32(255, 255, 255, 255);
                    break;

                case 6:
                    cardBorder.color = new Color32(238, 205, 26, 255);
                    break;

                case 7:
                    cardBorder.color = new Color32(232, 0, 4, 255);
                    break;

                case 8:
                    cardBorder.color = new Color32(0, 255, 255, 255);
                    break;

                case 9:
                    cardBorder.color = new Color32(255, 0, 190, 255);
                    break;
            }

            cardBorder.gameObject.SetActive(true);
            return;
        }
        // The fallback uses category 7 and the equipped "cards" id, and leaves the border hidden.
        var unlockableData = UnlockersGlobalManager.GetUnlockableDataSprite(7);
        if (unlockableData == null) return;

        unlockableData.TryGetValue(
            FirebaseDBManager.playerDataData.equippableSkins.TryGetValue("cards", out var cardIdDefault)
                ? cardIdDefault
                : 0, out cardSprite);

        var cardDefaultGlobalData =
            UnlockersGlobalManager.GetSpriteUnlockerData(7, 7);

        card.overrideSprite = cardSprite;
        card.color = featherColor == 0 ? Color.white : Color.black;
        card.preserveAspect = cardDefaultGlobalData.previewMode == 3;

        cardBorder.gameObject.SetActive(false);
    }

    private void SwitchUnlockableSprite(BaseUnlockablePrefabHandler.UnlockableType type, UnlockableInfo unlockable)
    {
        switch (type)
        {
        }
    }
}
