/*
 * Fades a win or intro screen in and out and lays out player figures inside it. Awake,
 * AddPlayerToChildren and RemovePlayerFromChildren rebuild the lists of child sprites and texts,
 * and record each renderer's starting alpha in originalAlphas. FixedUpdate later scales those
 * alphas as _currentAlpha moves toward _targetAlpha. _currentAlpha runs opposite to opacity: 0
 * shows each renderer at its recorded alpha and 1 hides it. PlayIntro and PlayEnding spawn player
 * objects under transitionPlayerContainer and send them through the same layout pass, while
 * HideScreen and ShowScreen only set the fade target and, when instant, the current value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

public class CardGameWinScreen : MonoBehaviour
{
    [Header("Players")]
    public Transform transitionPlayerContainer;
    public Transform playerPositionAnchors;

    public CardGameTransitionPlayerHandler playerPrefab;

    public TextMeshPro winText;

    /// <summary>
    /// Every SpriteRenderer under this object, inactive ones included, except one on this
    /// GameObject itself; the list is rebuilt whenever players are added or removed.
    /// </summary>
    private List<SpriteRenderer> sprites;
    private List<TextMeshPro> texts;
    /// <summary>
    /// Holds the first alpha seen for each sprite or text, keyed by the component. FixedUpdate
    /// multiplies it by (1 - _currentAlpha), so it must be recorded before the renderer is zeroed.
    /// </summary>
    private Dictionary<Component, float> originalAlphas;

    /// <summary>
    /// Fade position from 0 (fully shown) to 1 (fully hidden), stepped toward _targetAlpha in
    /// FixedUpdate.
    /// </summary>
    private float _currentAlpha;
    private float _targetAlpha;

    /// <summary>
    /// Countdown in seconds that calls ShowScreen when it crosses zero; HideScreen clears it.
    /// </summary>
    private float _timeUntilHide;
    public bool isGone => false;

    private void Awake()
    {
        // The parameterless GetComponentsInChildren skips inactive objects, so only active player
        // handlers get this layout; the sprite and text scans below pass true and include inactive
        // ones.
        var playerHandlers = transitionPlayerContainer.GetComponentsInChildren<CardGameTransitionPlayerHandler>();

        foreach (var p in playerHandlers)
        {
            p.cachedTransform = p.transform;
            var stars = p.GetComponentsInChildren<SpriteRenderer>();

            // When a player has two or more sprites, the first one is lowered by 0.03 local units.
            if (stars.Length > 1)
                stars[0].transform.localPosition = new Vector3(0, stars[0].transform.localPosition.y - 0.03f);

            foreach (var st in stars)
            {
                console.print((st.transform.name.Contains("star1") && p.idle).ToString());
                // A sprite stays enabled only if its name contains "star1" and its player is idle;
                // every other sprite under the player is turned off.
                st.enabled = st.transform.name.Contains("star1") && p.idle;
            }

            // A player is placed by the anchor named after it with "_index" appended. Without that
            // anchor its GameObject is destroyed, which Destroy defers to the end of the frame.
            if (playerPositionAnchors.Find(p.cachedTransform.name + "_index") != null)
            {
                // Position is the anchor's local position offset by the player's current
                // rotationOrigin, read before the OnionAnchor branch may overwrite it.
                p.cachedTransform.localPosition = playerPositionAnchors.Find(p.cachedTransform.name + "_index")
                    .localPosition + p.bones.rotationOrigin;
                var ac = p.cachedTransform.gameObject.GetComponentInChildren<OnionAnchor>();

                if (ac != null)
                {
                    Vector3 localPosition = ac.transform.localPosition;
                    // The OnionAnchor's anchoredPosition x and y become the player's scale, with z
                    // fixed at 1.
                    p.cachedTransform.localScale = new Vector3(ac.anchoredPosition.x, ac.anchoredPosition.y, 1);

                    // rotationOrigin becomes (anchor + onion local position) / onion local
                    // position on each axis, e.g. anchor (2, 1) and onion (0.5, 0.25) give (5, 5,
                    // 0); it feeds the position offset the next time this layout runs.
                    Vector3 v = new(
                        (playerPositionAnchors.Find(p.cachedTransform.name + "_index").localPosition.x +
                         localPosition.x) / localPosition.x, 
                        (playerPositionAnchors.Find(p.cachedTransform.name + "_index").localPosition.y +
                         localPosition.y) / localPosition.y, 0);

                    p.bones.rotationOrigin = v;
                }
            }
            else
            {
                Destroy(p.cachedTransform.gameObject);
            }
        }

        texts = new List<TextMeshPro>();
        foreach (var t in GetComponentsInChildren<TextMeshPro>(true))
        {
            texts.Add(t);
        }

        sprites = new List<SpriteRenderer>();
        foreach (var t in GetComponentsInChildren<SpriteRenderer>(true))
        {
            if (t.gameObject != this.gameObject)
                sprites.Add(t);
        }


        // Add works here because the dictionary is new; the later rebuilds use TryAdd because
        // those keys already exist and the alphas have been zeroed by then.
        originalAlphas = new Dictionary<Component, float>();

        foreach (var s in sprites)
        {
            originalAlphas.Add(s, s.color.a);
            // Every renderer starts at alpha 0. With _currentAlpha equal to _targetAlpha,
            // FixedUpdate leaves them that way until a fade target changes.
            s.color = ChangeColorAlpha(s.color, 0);
        }


        foreach (var t in texts)
        {
            originalAlphas.Add(t, t.color.a);
            t.color = ChangeColorAlpha(t.color, 0);
        }

        _currentAlpha = 0;
        _targetAlpha = 0;
    }


    /// <summary>
    /// Reparents a spawned player under the container and repeats Awake's layout for every active
    /// handler there. Earlier players are laid out again, so their first sprite drops another 0.03
    /// on each call.
    /// </summary>
    private void AddPlayerToChildren(GameObject player)
    {
        player.transform.SetParent(transitionPlayerContainer);

        var playerHandlers = transitionPlayerContainer.GetComponentsInChildren<CardGameTransitionPlayerHandler>();

        foreach (var ph in playerHandlers)
        {
            ph.cachedTransform = ph.transform;
            var stars = ph.GetComponentsInChildren<SpriteRenderer>();

            if (stars.Length > 1)
                stars[0].transform.localPosition = new Vector3(0, stars[0].transform.localPosition.y - 0.03f);

            foreach (var st in stars)
            {
                st.enabled = st.transform.name.Contains("star1") && ph.idle;
            }

            if (playerPositionAnchors.Find(ph.cachedTransform.name + "_index") != null)
            {
                ph.cachedTransform.localPosition = playerPositionAnchors.Find(ph.cachedTransform.name + "_index")
                    .localPosition + ph.bones.rotationOrigin;
                var ac = ph.cachedTransform.gameObject.GetComponentInChildren<OnionAnchor>();

                if (ac != null)
                {
                    Vector3 localPosition = ac.transform.localPosition;
                    ph.cachedTransform.localScale = new Vector3(ac.anchoredPosition.x, ac.anchoredPosition.y, 1);

                    Vector3 v = new(
                        (playerPositionAnchors.Find(ph.cachedTransform.name + "_index").localPosition.x +
                         localPosition.x) / localPosition.x, 
                        (playerPositionAnchors.Find(ph.cachedTransform.name + "_index").localPosition.y +
                         localPosition.y) / localPosition.y, 0);

                    ph.bones.rotationOrigin = v;
                }
            }
            else
            {
                Destroy(ph.cachedTransform.gameObject);
            }
        }

        // Get new Sprites & TextMeshPro's
        texts = new List<TextMeshPro>();
        foreach (var t in GetComponentsInChildren<TextMeshPro>(true))
        {
            texts.Add(t);
        }

        sprites = new List<SpriteRenderer>();
        foreach (var t in GetComponentsInChildren<SpriteRenderer>(true))
        {
            if (t.gameObject != this.gameObject)
                sprites.Add(t);
        }

        // TryAdd keeps the alpha recorded on first sight; a renderer already in the dictionary now
        // has alpha 0, so reading it again would lose its real value.
        foreach (var s in sprites)
        {
            originalAlphas.TryAdd(s, s.color.a);
            s.color = ChangeColorAlpha(s.color, 0);
        }


        foreach (var t in texts)
        {
            originalAlphas.TryAdd(t, t.color.a);
            t.color = ChangeColorAlpha(t.color, 0);
        }

        // Resets the fade to shown with nothing moving, so renderers stay at the alpha 0 just
        // written.
        _currentAlpha = 0;
        _targetAlpha = 0;
    }

    /// <summary>
    /// Unparents and deactivates a player, then rebuilds the lists; its renderers keep their
    /// entries in originalAlphas, and the fade values are left unchanged.
    /// </summary>
    private void RemovePlayerFromChildren(GameObject player)
    {
        player.transform.SetParent(null);
        player.SetActive(false);

        // Remove Sprite & TextMeshPro's
        texts = new List<TextMeshPro>();
        foreach (var t in GetComponentsInChildren<TextMeshPro>(true))
        {
            texts.Add(t);
        }

        sprites = new List<SpriteRenderer>();
        foreach (var t in GetComponentsInChildren<SpriteRenderer>(true))
        {
            if (t.gameObject != this.gameObject)
                sprites.Add(t);
        }

        foreach (var s in sprites)
        {
            originalAlphas.TryAdd(s, s.color.a);
            s.color = ChangeColorAlpha(s.color, 0);
        }


        foreach (var t in texts)
        {
            originalAlphas.TryAdd(t, t.color.a);
            t.color = ChangeColorAlpha(t.color, 0);
        }
    }

    private void FixedUpdate()
    {
        foreach (var t in texts)
        {
            // Empty text or the literal "EMPTY" disables the text component; this check runs every
            // step, even when no fade is moving.
            if (t.text == "" || t.text == "EMPTY")
            {
                t.enabled = false;
            }
            else
            {
                t.enabled = true;
            }
        }

        // When no fade is in progress, the alpha writes, the deactivation pass and the timer below
        // are all skipped.
        if (_targetAlpha == _currentAlpha)
            return;

        // Moves at most 7.5 per second, so a full fade from 0 to 1 takes about 0.13 s.
        _currentAlpha = Mathf.MoveTowards(_currentAlpha, _targetAlpha, 7.5f * Time.fixedDeltaTime);

        foreach (var s in sprites)
        {
            // The original alpha is scaled by (1 - current), so a fully hidden renderer reaches 0.
            s.color = ChangeColorAlpha(s.color,
                originalAlphas[s] * (1 - Mathf.Clamp01(_currentAlpha)));
        }

        foreach (var t in texts)
        {
            t.color = ChangeColorAlpha(t.color,
                originalAlphas[t] * (1 - Mathf.Clamp01(_currentAlpha)));
        }


        // Deactivate On Hide
        if (_currentAlpha == _targetAlpha && _targetAlpha != 0)
        {
            // Reached only on the step where a hide fade lands on its nonzero target. At a target
            // of 1, each renderer's alpha is its original times 0, so each is given alpha 1 and
            // its GameObject is deactivated until ShowScreen turns it back on.
            sprites.ForEach(s =>
            {
                if (s.color.a <= 0)
                {
                    s.color = ChangeColorAlpha(s.color, 1);
                    s.gameObject.SetActive(false);
                }
            });
            texts.ForEach(t =>
            {
                if (t.color.a <= 0)
                {
                    t.color = ChangeColorAlpha(t.color, 1);
                    t.gameObject.SetActive(false);
                }
            });
        }

        // Inside FixedUpdate, Time.deltaTime returns the fixed step. Because this sits after the
        // early return, the countdown only advances while a fade is running.
        if (_timeUntilHide > 0)
        {
            _timeUntilHide -= Time.deltaTime;
            if (_timeUntilHide <= 0)
            {
                ShowScreen(false);
            }
        }
    }

    /// <summary>
    /// Spawns a single player at the container's origin, named duckId, so the layout pass looks for
    /// an anchor named duckId + "_index".
    /// </summary>
    public void PlayIntro(string duckId)
    {
        winText.text = "";

        transitionPlayerContainer.gameObject.SetActive(true);
        DestroyOldPlayers();

        // Create the new player game objects
        var player = Instantiate(playerPrefab, transitionPlayerContainer);
        player.transform.localPosition = new Vector3(0, 0, 0);
        player.gameObject.name = duckId;
        var go = player.gameObject;
        go.SetActive(false);

        player.UpdateModels(false, duckId, new List<int> { 18, 0, 2, 15 }, null, false);

        AddPlayerToChildren(go);
    }

    /// <summary>
    /// Sets the round result text and spawns one player per winner id, in array order.
    /// </summary>
    public void PlayEnding(string[] winnerIds, bool duckWon)
    {
        winText.text = duckWon ? "End of Round!\nThe Ducks Win!<bounce>" : "End of Round!\nThe<br=80%> Geese Win!<bounce>";

        DestroyOldPlayers();

        // Create the new player game objects
        for (var i = 0; i < winnerIds.Length; i++)
        {
            var player = Instantiate(playerPrefab, transitionPlayerContainer);
            // Winner i starts at the anchor named i + "_index", e.g. "0_index" for the first, so
            // each winner needs such an anchor.
            player.transform.localPosition = playerPositionAnchors.Find(i + "_index").localPosition;
            player.gameObject.name = winnerIds[i];
            // An id containing "Stand" marks a non-idle player, and "Stand_" is stripped before
            // the id reaches UpdateModels; e.g. "Stand_abc" passes "abc" with the first flag true.
            player.idle = !winnerIds[i].Contains("Stand");
            var go = player.gameObject;
            go.SetActive(false);

            player.UpdateModels(winnerIds[i].Contains("Stand"), winnerIds[i].Replace("Stand_", ""), null, null,
                duckWon);

            AddPlayerToChildren(go);
        }

        transitionPlayerContainer.gameObject.SetActive(true);
        transform.Find("Win_Background").gameObject.SetActive(true);
    }

    private void DestroyOldPlayers()
    {
    }

    public void HideScreen(bool instant)
    {
        _targetAlpha = 1;
        _timeUntilHide = 0;

        // An instant hide jumps the fade to 1 and zeroes the alphas directly. Because current now
        // equals target, FixedUpdate's deactivation pass does not run, and the objects stay active
        // at alpha 0.
        if (instant)
        {
            _currentAlpha = 1;
            sprites.ForEach(s => s.color = ChangeColorAlpha(s.color, 0));
            texts.ForEach(t => t.color = ChangeColorAlpha(t.color, 0));
        }
    }

    /// <summary>
    /// Reactivates every listed text and sprite and aims the fade at shown; within this class it is
    /// reached only from the FixedUpdate countdown.
    /// </summary>
    private void ShowScreen(bool instant)
    {
        _targetAlpha = 0;

        texts.ForEach(t => { t.gameObject.SetActive(true); });

        sprites.ForEach(s =>
        {
            s.gameObject.SetActive(true);

            // Inside a player (a grandchild of the container), only sprites named
            // "Winner_Background" are zeroed; elsewhere, only sprites not so named are zeroed. The
            // rest keep their current alpha.
            if (s.transform.parent.parent == transitionPlayerContainer && !s.name.Contains("Winner_Background"))
                return;

            if (s.transform.parent.parent != transitionPlayerContainer && s.name.Contains("Winner_Background"))
                return;

            s.color = ChangeColorAlpha(s.color, 0);
        });

        // With instant set, current equals target at once, so FixedUpdate skips the fade and any
        // zeroed sprites stay at alpha 0.
        if (instant)
            _currentAlpha = 0;
    }


    /// <summary>
    /// Color is a struct, so this returns a new value with only the alpha replaced, and callers
    /// must assign it back.
    /// </summary>
    private Color ChangeColorAlpha(Color color, float alpha)
    {
        return new Color(color.r, color.g, color.b, alpha);
    }
}
