/*
 * Plays a kill splash that fades in, then out, by comparing Time.time with startTime in Update.
 * StartDeathStinger sets up the names and turns the object on, and StartFadeIn starts the clock.
 * Near the end of the fade-in the DeathStinger message state is set and the fade-out restarts the
 * clock, then the object hides itself. StopCurrentDeathStinger ends it at once, zeroing every
 * alpha.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Handlers.LobbyHandlers;

public class DeathStingerSplash : MonoBehaviour
{
    [SerializeField]
    GameObject backDrop;

    [SerializeField]
    TextMeshPro killerName;
    [SerializeField]
    TextMeshPro victimName;

    [SerializeField]
    AudioSource audioSource;

    [SerializeField]
    Animator animator;
    [SerializeField]
    SpriteRenderer[] animationParts;

    [SerializeField]
    AudioClip[] sfx;

    /// <summary>
    /// Fade timings derive from this: with 3 seconds, text and backdrop fade over 2.5 seconds and
    /// parts over 2 seconds, fade-out starts at 2.75 seconds and hiding comes at 3.
    /// </summary>
    [SerializeField]
    float duration = 3; //In seconds

    float startTime;

    bool fadingIn;
    bool fadingOut;

    /// <summary>
    /// Also runs inside StartDeathStinger's SetActive(true) when the object was inactive. It clears
    /// the alpha just given by the colours, so the fade starts transparent with the chosen hues.
    /// </summary>
    void OnEnable()
    {
        killerName.color = new Color(killerName.color.r, killerName.color.g, killerName.color.b, 0);
        victimName.color = new Color(victimName.color.r, victimName.color.g, victimName.color.b, 0);

        SetAlphaOfAnimationParts(0f);
    }

    void Update()
    {
        if (fadingIn)
        {
            // Mathf.Lerp clamps its factor, so each value stops at 1 once its own span has passed.
            backDrop.GetComponent<SpriteRenderer>().material.SetFloat("_Alpha", Mathf.Lerp(0f, 1f, (Time.time - startTime) / (duration-0.5f)));

            // Speed climbs from 0.2 to 0.2 plus 1 / 1.25, which is 1.0, over duration minus 1
            // seconds.
            animator.speed = 0.2f + (Mathf.Lerp(0f, 1f, (Time.time - startTime) / (duration - 1)) / 1.25f);

            SetAlphaOfAnimationParts((Mathf.Lerp(0f, 1f, (Time.time - startTime) / (duration - 1))));

            killerName.color = new Color(killerName.color.r, killerName.color.g, killerName.color.b, Mathf.Lerp(0f, 1f, (Time.time - startTime) / (duration-0.5f)));
            victimName.color = new Color(victimName.color.r, victimName.color.g, victimName.color.b, Mathf.Lerp(0f, 1f, (Time.time - startTime) / (duration-0.5f)));

            // Fade-out starts a quarter second before duration, resetting startTime, so the
            // fade-in never reaches its full span.
            if (Time.time - startTime >= duration - 0.25f)
            {
                MessageManager.ChangeMessageState(Message.GameState.DeathStinger, true);
                StartFadeOut();
            }

            return;
        }

        if (fadingOut)
        {
            backDrop.GetComponent<SpriteRenderer>().material.SetFloat("_Alpha", Mathf.Lerp(1f, 0f, (Time.time - startTime) / (duration - 0.5f)));

            // Speed rises from 1.45 to 2.25 over the same span. The animation parts are not faded
            // here; they keep their alpha until OnEnable or a stop clears it.
            animator.speed = 1.45f + (Mathf.Lerp(0f, 1f, (Time.time - startTime) / (duration - 1)) / 1.25f);

            killerName.color = new Color(killerName.color.r, killerName.color.g, killerName.color.b, Mathf.Lerp(1f, 0f, (Time.time - startTime) / (duration - 0.5f)));
            victimName.color = new Color(victimName.color.r, victimName.color.g, victimName.color.b, Mathf.Lerp(1f, 0f, (Time.time - startTime) / (duration - 0.5f)));

            if (Time.time - startTime >= duration)
            {
                gameObject.SetActive(false);
            }

            return;
        }
    }

    private void SetAlphaOfAnimationParts(float alpha)
    {
        foreach (SpriteRenderer part in animationParts)
            if (part != null)
                part.color = new Color(part.color.r, part.color.g, part.color.b, alpha);
    }

    public void StartFadeIn()
    {
        startTime = Time.time;

        fadingIn = true;
    }

    public void StartFadeOut()
    {
        startTime = Time.time;

        fadingIn = false;

        fadingOut = true;
    }

    /// <summary>
    /// stingerId is not read. The killer line shows the corrected name of the resolved team rather
    /// than killName itself. When neither parse succeeds, killerTeam keeps TeamColor's default
    /// value.
    /// </summary>
    public void StartDeathStinger(int stingerId, Color killerColor, Color victimColor, string killName, string victName)
    {
        // A killName that is a TeamColor name is that team; a player's name is looked up among the
        // lobby's members below.
        System.Enum.TryParse(killName, out TeamColor killerTeam);

        foreach (LobbyMemberInfo info in LobbyHandler.instance.GetInfoFromMembers())
        {
            if (string.IsNullOrWhiteSpace(info.name))
                continue;

            // The first lobby member whose name matches decides the team (one that plays for none
            // keeps the first); blank names are skipped.
            if (info.name == killName)
            {
                if (System.Enum.TryParse(info.team, out TeamColor team))
                    killerTeam = team;
                break;
            }
        }

        GlobalVariables.localHoverDescriptionsHandler.SetUpHoverPopup(false, false, 1);
        BetterUIElements.UISubCanvasGroup canvasGroup = GlobalVariables.localHoverDescriptionsHandler.descriptionPanel.GetComponent<BetterUIElements.UISubCanvasGroup>();
        if (canvasGroup)
        {
            canvasGroup.SetParentCanvasGroup(GetComponentInParent<Canvas>().GetComponent<CanvasGroup>());
        }
        
        // The name objects stay hidden for the run and only StopCurrentDeathStinger turns them
        // back on.
        killerName.gameObject.SetActive(false);
        victimName.gameObject.SetActive(false);
        killerName.fontStyle = FontStyles.Italic | FontStyles.Bold;
        victimName.fontStyle = FontStyles.Italic | FontStyles.Bold;
        killerName.fontSize = 40;
        victimName.fontSize = 40;
        killerName.verticalAlignment = VerticalAlignmentOptions.Bottom;
        victimName.verticalAlignment = VerticalAlignmentOptions.Bottom;
        killerName.color = killerColor;
        victimName.color = victimColor;
        killerName.lineSpacing = -40;
        victimName.lineSpacing = -40;
        killerName.text = GlobalVariables.GetCorrectedTeamName(killerTeam);
        victimName.text = victName;

        gameObject.SetActive(true);
        StartFadeIn();
    }

    /// <summary>The stinger's background sound: its sound effect of that index plays (none for an index it has no sound at).</summary>
    public void PlayBGSound(int x)
    {
        if (x < 0 || x >= sfx.Length || sfx[x] == null)
            return;
        audioSource.clip = sfx[x];
        audioSource.Play();
    }

    /// <summary>The sequence closes: the stinger stops and hides.</summary>
    public void CloseThisShitSequence()
    {
        StopCurrentDeathStinger();
    }

    /// <summary>
    /// Waits the given seconds of scaled time, then closes the sequence.
    /// </summary>
    IEnumerator DelayAndClose(float time)
    {
        yield return new WaitForSeconds(time);
        CloseThisShitSequence();
        yield break;
    }

    public void StopCurrentDeathStinger()
    {
        // Music drops to -60 dB during the clean-up and goes back to 0 dB before the object hides.
        GlobalVariables.ChangeMusicVolumeInDB(-60);

        backDrop.GetComponent<SpriteRenderer>().material.SetFloat("_Alpha", 0);

        SetAlphaOfAnimationParts(0f);

        killerName.color = new Color(killerName.color.r, killerName.color.g, killerName.color.b, 0);
        victimName.color = new Color(victimName.color.r, victimName.color.g, victimName.color.b, 0);

        audioSource.Stop();

        
        // Every clip except the four listed by name is removed from sfx, so later PlayBGSound
        // calls at those indices play nothing.
        for (int j = 0; j < sfx.Length; j++)
        {
            if (sfx[j] != null)
            {
                if (sfx[j].name != "SONG - Subject Loop" && sfx[j].name != "VO_Goose Goose Duck" &&
                    sfx[j].name != "Boss_Announce_PA" &&
                    sfx[j].name != "Goose.SFX.Sleep")
                {
                    sfx[j] = null;
                    audioSource.PlayOneShot(sfx[j]);
                }
            }
            
        }

        GlobalVariables.ChangeMusicVolumeInDB(0);

        killerName.gameObject.SetActive(true);
        victimName.gameObject.SetActive(true);

        gameObject.SetActive(false);
        // The message state is set to true here just as at the end of the fade-in, so an early
        // stop reports the same state.
        MessageManager.ChangeMessageState(Message.GameState.DeathStinger, true);
    }
}
