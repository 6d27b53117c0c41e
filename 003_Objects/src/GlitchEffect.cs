/*
 * Drives a glitch effect on one UI Image. Awake gives the Image its own material copy and a 64x64
 * noise texture bound to _NoiseTex. OnEnable starts a coroutine and OnDisable stops it. Each frame
 * the coroutine samples animationCurve over normalized time into intensity and pushes it to
 * _Intensity, and it rebuilds the noise every delayToRefresh seconds. The stored coroutine handle
 * is what blocks a second start. Stopping sets intensity to zero, pushes it once more and clears
 * the handle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using Random = UnityEngine.Random;

public partial class GlitchEffect : MonoBehaviour 
{
    #region VARIABLES
#pragma warning disable
    [Separator("Refs")]
    [SerializeField] Image imageToApplyEffect;

    [Separator("Settings")]
    [SerializeField, PositiveValueOnly] float duration;
    [SerializeField, PositiveValueOnly] float delayToRefresh;
    [SerializeField] AnimationCurve animationCurve;
    [SerializeField] bool autoDisable;

    float intensity;
    Texture2D noiseTexture;
    Coroutine effectCoroutine;
#pragma warning restore
    #endregion

    #region UNITY CALLBACKS
    void Awake()
    {
        // Copying the material keeps _Intensity and _NoiseTex changes on this Image instead of on
        // every Image that shares the original material.
        imageToApplyEffect.material = new Material(imageToApplyEffect.material);
        noiseTexture = new Texture2D(64, 64);
        // Point filtering keeps each noise texel a hard-edged block when the shader samples it.
        noiseTexture.filterMode = FilterMode.Point;
        noiseTexture.wrapMode = TextureWrapMode.Clamp;
        imageToApplyEffect.material.SetTexture("_NoiseTex", noiseTexture);
    }

    void OnEnable()
    {
        Play();
    }

    void OnDisable()
    {
        Stop();  
    }
    #endregion

    #region PUBLIC METHODS
    [ContextMenu("PLAY")]
    public void Play()
    {
        // Returns when the object is inactive or a run is already going, so repeated Play calls
        // during an effect do not restart it.
        if (!gameObject.activeSelf || effectCoroutine != null) 
            return;

        effectCoroutine = StartCoroutine(C_GlitchEffect());
    }

    [ContextMenu("STOP")]
    public void Stop()
    {
        StopEffect();
    }
    #endregion

    #region PRIVATE METHODS    
    void StopEffect()
    {
        // Stop also runs while the object is inactive, since OnDisable runs after deactivation and
        // the coroutine field must be cleared so a later Play can start again.
        if (imageToApplyEffect == null || effectCoroutine == null) 
            return;  
        StopCoroutine(effectCoroutine);
        intensity = 0.0f;
        UpdateImage();
        effectCoroutine = null;

    }

    IEnumerator C_GlitchEffect()
    {   

        // Time.time is scaled time, so the effect slows, stretches or pauses with Time.timeScale.
        float startTime = Time.time;
        float lastRefreshTime = Time.time;

        while (Time.time - startTime < duration)
        {
            if (Time.time - lastRefreshTime >= delayToRefresh)
            {
                UpdateNoiseTexture();
                lastRefreshTime = Time.time;
            }            

            float elapsedTime = Time.time - startTime;
            // The curve input runs from 0 toward 1: with duration 2 and 0.5 seconds elapsed, the
            // curve is read at 0.25.
            intensity = animationCurve.Evaluate(elapsedTime / duration);
            UpdateImage();

            yield return null;
        }

        // The natural end takes the same path as Stop, so intensity finishes at 0 and the handle
        // is cleared for the next Play.
        StopEffect();
    }
    
    void InitNoiseTexture()
    {
        for (int y = 0; y < noiseTexture.height; y++)
        {
            for (int x = 0; x < noiseTexture.width; x++)
            {
                noiseTexture.SetPixel(x, y, RandomColor());
            }
        }
        noiseTexture.Apply();
    }

    /// <summary>
    /// Rebuilds the noise in two steps. It first fills the whole texture with random colors, then
    /// draws h horizontal streaks, each on a random row, that brighten the red channel and write it
    /// back as grey.
    /// </summary>
    void UpdateNoiseTexture()
    {
        float ra, rb, rc, t;
        int x;
        int y;

        int w = noiseTexture.width;
        int h = noiseTexture.height;

        InitNoiseTexture();

        for (int i = 0; i < h; i++)
        {
            // rb is the streak start in [0, w). rc adds up to a quarter width to rb, and the loop
            // count is rc itself, so a streak that starts further right also runs longer.
            rb = Random.value * w;
            rc = rb + Random.value * w * 0.25f;
            // ra lies in [0.01, 0.09) and is the brightness added along this streak.
            ra = Random.value * 0.08f + 0.01f;
            rc  = Mathf.Floor(rc);
            rb  = Mathf.Floor(rb);
            y   = (int)(Random.value * h);

            for (int n = 0; n < (int)rc; n++)
            {
                x = (int)rb + n;

                if (x >= w)
                {
                    // Columns past the right edge are shifted back by one texture width.
                    x -= w;
                }

                t   = noiseTexture.GetPixel(x, y).r + ra;

                // Brightness wraps instead of clamping: a red value of 0.95 plus 0.08 gives 1.03,
                // which is stored as 0.03.
                if (t > 1)
                {
                    t -= 1;
                }

                Color color = new Color(t, t, t);
                noiseTexture.SetPixel(x, y, color);
            }
        }


        // Apply uploads all the SetPixel changes to the GPU in one step.
        noiseTexture.Apply();
    }

    void UpdateImage()
    {
        if (imageToApplyEffect == null || imageToApplyEffect.material == null)
            return;

        imageToApplyEffect.material.SetFloat("_Intensity", intensity);  

        // With autoDisable on, any frame whose intensity is about zero deactivates the object,
        // which then runs OnDisable. This includes the final zero written by StopEffect.
        if(autoDisable && Mathf.Approximately(0, intensity)){
            imageToApplyEffect.material.SetFloat("_Intensity", 0);
            gameObject.SetActive(false);
        }

    }        

    #endregion

    #region HELPER FUNCTIONS
    static Color RandomColor()
    {
        float r = Random.Range(0f, 1f);
        float g = Random.Range(0f, 1f);
        float b = Random.Range(0f, 1f);
        return new Color(r, g, b);
    }
    #endregion
}
