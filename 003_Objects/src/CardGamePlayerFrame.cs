/*
 * Drives one player's portrait frame in the card game. It binds once to a player id, then every
 * physics tick refreshes that player's name, outfit and color from room data. It shows a status
 * glyph whose sprite, position and scale are set per waiting state and toggled with fades when the
 * player is highlighted. Clicking the frame during action choice, trading or surveillance-card
 * states marks that player as the local player's surveillance target and shows the Queued glyph.
 */
using System;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

public partial class CardGamePlayerFrame : MonoBehaviour
{
    public SpriteRenderer playerFrame;

    public SpriteRenderer talkingFrame;

    public CardGameTransitionPlayerHandler player;

    public TMPro.TextMeshPro playerName;

    public SpriteRenderer waitingGlpyh;

    /// <summary>
    /// Indexed by state: 0 Waiting, 1 the alternate toggled in SelectActionPlayer, 2 Queued, 3
    /// Complete. glyphScales uses the same indices.
    /// </summary>
    public Sprite[] glyphSprites;

    public Vector2[] glyphScales;

    private CardGame parentGame;

    /// <summary>
    /// Null until SetPlayer succeeds; FixedUpdate does nothing while it is null.
    /// </summary>
    private string playerId;

    private SpriteButton button;

    public enum WaitingState
    {
        Complete,
        Waiting,
        Queued,
        None
    }

    private void Awake()
    {
        parentGame = UnityEngine.Object.FindObjectOfType<CardGame>();
        SpriteButton spriteButton =
            GetComponent<SpriteButton>();
        spriteButton.tooltipTitle =
            "Select Player's Action";
        spriteButton.tooltipBody =
            "While you are submitting your own action or trading a card, select this player's card instead";
        spriteButton.SetColors(
            playerFrame.color,
            SpriteButton.ColorVariant.Light);
        spriteButton.SetOnClick(delegate
        {
            // Clicks count only while the local player is in ChooseAction, Trading or
            // ReceiveSurveillanceCard; any other state ignores them.
            if (parentGame.playerStates[PlayerDataBaseManager.ins.localData.playerId] != CardGame.CardGameState.ChooseAction &&
                parentGame.playerStates[PlayerDataBaseManager.ins.localData.playerId] != CardGame.CardGameState.Trading &&
                parentGame.playerStates[PlayerDataBaseManager.ins.localData.playerId] != CardGame.CardGameState.ReceiveSurveillanceCard)
                return;
            foreach (var t in parentGame.players)
            {
                var player = t;
                if (!player.playerId
                        .Equals(PlayerDataBaseManager.ins.localData.playerId)) continue;
                // Points the local player's surveillancePlayer at the player this frame shows;
                // First throws if that id is not in parentGame.players.
                player.surveillancePlayer = parentGame.players.First(p => p.playerId == playerId);
                SetWaiting(WaitingState.Queued);
            }
        });
        button = spriteButton;
    }

    /// <summary>
    /// Runs every physics tick, so name, skin and color follow room data without explicit updates.
    /// It stops while disconnected or while the player has no database.
    /// </summary>
    private void FixedUpdate()
    {
        if (playerId == null)
            return;
        if (PlayerDataBaseManager.ins.localData.disconnected.Value) return;
        PlayableEntity playableEntity =
            RoomState.Singleton.GetPlayerInfo(playerId);
        PlayerDataBase playerDataBase =
            playableEntity?.GetPlayerDataBase;
        if (playerDataBase == null)
            return;
        playerName.text = playerDataBase.username.Value;
        player.SetupPlayer(playableEntity.Character.GetCharacterInfo);
        SpriteRenderer[] componentsInChildren =
            GetComponentsInChildren<SpriteRenderer>();
        foreach (var spriteRenderer in componentsInChildren)
        {
            // The outline and talking frame keep their own colors; every other child sprite takes
            // the player's color from parentGame.colors.
            if (spriteRenderer.Equals(playerFrame) ||
                spriteRenderer.Equals(talkingFrame)) continue;
            spriteRenderer.color =
                parentGame.colors[parentGame.GetPlayerColor(playerId)];
        }
    }

    /// <summary>
    /// Binds only once: a frame that already has a player, or a request for an inactive player, is
    /// ignored.
    /// </summary>
    public void SetPlayer(string playerId)
    {
        if (this.playerId != null) return;
        if (!RoomState.Singleton.IsPlayerActive(playerId))
            return;
        this.playerId = playerId;
        // Relies on child order: the first child SpriteRenderer becomes the frame, the second the
        // talking overlay.
        playerFrame = GetComponentsInChildren<SpriteRenderer>()[0];
        talkingFrame = GetComponentsInChildren<SpriteRenderer>()[1];
        TransitionPopup transitionPopup =
            GetComponentInParent<TransitionPopup>();
        Vector3 localScale = transform.localScale;
        // Adds 5% of the popup's scale to the frame's own. Example: frame scale 1 inside a popup
        // of scale 2 becomes 1.1.
        localScale = (transitionPopup.transform.localScale * .05f) + localScale;
        transform.localScale = localScale;
    }

    public void SetTalking(bool isOn)
    {
        // Off keeps the overlay but makes it fully transparent.
        if (isOn)
            talkingFrame.color = Color.white;
        else
            talkingFrame.color = new Color(1f, 1f, 1f, 0f);
    }

    public void SelectActionPlayer()
    {
        // Never highlights the local player's own frame, a frame with no glyph (state None), or
        // one showing the Queued sprite.
        if (PlayerDataBaseManager.ins.localData.playerId
            .Equals(playerId)) return;
        if (waitingGlpyh.sprite == null)
            return;
        if (waitingGlpyh.sprite.Equals(glyphSprites[2]))
            return;
        player.transform.localPosition =
            new Vector3(
                player.transform.localPosition.x,
                player.transform.localPosition.y,
                -0.2f);
        SoundManager.Instance.PlaySound(SoundManager.CardGameClipType.Hover.ToString());
        var spriteRenderer = waitingGlpyh;
        // Swaps between the Waiting sprite and its alternate, then shrinks the scale by the
        // difference between their stored scales. A negative x scale is flipped back to positive.
        spriteRenderer.sprite =
            spriteRenderer.sprite.Equals(glyphSprites[0])
                ? glyphSprites[1]
                : glyphSprites[0];
        Vector2 scaleDelta = glyphScales[0] - glyphScales[1];
        var glyphTransform = waitingGlpyh.transform;
        glyphTransform.localScale -= new Vector3(scaleDelta.x, scaleDelta.y, 0f);
        if (waitingGlpyh.transform.localScale.x < 0f)
        {
            Vector3 localScale = glyphTransform.localScale;
            localScale.x *= -1f;
            glyphTransform.localScale = localScale;
        }
        // A glyph at positive x is pulled to -0.41 and faded out. Otherwise it moves to -2.06,
        // stays visible for other players, and fades in and then out.
        if (waitingGlpyh.transform.localPosition.x > 0f)
        {
            Vector3 localPosition = glyphTransform.localPosition;
            localPosition.x = -0.41f;
            glyphTransform.localPosition = localPosition;
            SpriteEffects.FadeOut(waitingGlpyh.GetComponent<SpriteRenderer>(),
                1f);
            return;
        }
		Vector3 localPosition2 = glyphTransform.localPosition;
		localPosition2.x = -2.06f;
        glyphTransform.localPosition = localPosition2;
        waitingGlpyh.gameObject.SetActive(
            !PlayerDataBaseManager.ins.localData.playerId
                .Equals(playerId));
        SpriteRenderer glyph = waitingGlpyh.GetComponent<SpriteRenderer>();
        SpriteEffects.FadeIn(
            glyph,
            () =>
            {
                SpriteEffects.FadeOut(glyph);
            });
    }

    /// <summary>
    /// Each visible state sets sprite, alpha, x position and scale from the matching glyph index.
    /// Waiting is half transparent at x -2.08. None hides the glyph and clears its sprite, which
    /// also makes SelectActionPlayer skip this frame.
    /// </summary>
    public void SetWaiting(WaitingState state)
    {
        if (state == WaitingState.Complete)
        {
            waitingGlpyh.gameObject.SetActive(true);
            waitingGlpyh.sprite = glyphSprites[3];
            waitingGlpyh.color = new Color(1f, 1f, 1f, 1f);
            var glyphTransform = waitingGlpyh.transform;
            Vector3 localPosition = glyphTransform.localPosition;
            localPosition.x = -0.41f;
            glyphTransform.localPosition = localPosition;
            glyphTransform.localScale =
                new Vector3(
                    glyphScales[3].x,
                    glyphScales[3].y,
                    1f);
        }
        else if (state == WaitingState.Waiting)
        {
            waitingGlpyh.gameObject.SetActive(true);
            waitingGlpyh.sprite = glyphSprites[0];
            waitingGlpyh.color = new Color(1f, 1f, 1f, .5f);
            var localTransform = waitingGlpyh.transform;
            Vector3 localPosition = localTransform.localPosition;
            localPosition.x = -2.08f;
            localTransform.localPosition = localPosition;
            localTransform.localScale =
                new Vector3(
                    glyphScales[0].x,
                    glyphScales[0].y,
                    1f);
        }
        else if (state == WaitingState.Queued)
        {
            waitingGlpyh.gameObject.SetActive(true);
            waitingGlpyh.sprite = glyphSprites[2];
            waitingGlpyh.color = new Color(1f, 1f, 1f, 1f);
            var glyphTransform = waitingGlpyh.transform;
            Vector3 localPosition = glyphTransform.localPosition;
            localPosition.x = -0.45f;
            glyphTransform.localPosition = localPosition;
            glyphTransform.localScale =
                new Vector3(
                    glyphScales[2].x,
                    glyphScales[2].y,
                    1f);
        }
        else
        {
            waitingGlpyh.gameObject.SetActive(false);
            waitingGlpyh.sprite = null;
        }
    }

    /// <summary>
    /// Compares the first key of playerStates with the local id, not this frame's player, so the
    /// result depends on the dictionary's key order.
    /// </summary>
    public bool IsLocalPlayer()
    {
        return parentGame.playerStates.Keys.ToList()[0].Equals(PlayerDataBaseManager.ins.localData.playerId);
    }
}
