/*
 * Animates a ripple on a material by writing shader parameters each frame from a list of droplets.
 * Play starts a coroutine that resets every droplet's clock, advances the active droplets by
 * unscaled frame time for about duration seconds, and then writes a reset state.
 * UpdateShaderParameters finds the material, taking it from the Image when none is assigned, and
 * turns the droplets into aspect-corrected centers and radii. Stop deactivates the object, which
 * also ends the coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class RippleEffect : MonoBehaviour
{
    /// <summary>
    /// Holds one drop's position and its own clock; only droplets flagged active accumulate time.
    /// </summary>
    [System.Serializable]
    private class Droplet
    {
        [SerializeField] private bool isActive; 
        public Vector2 position = new Vector2(0, 0);
        public float delay = 0;
        private float time;

        public void Reset()
        {
            time = 0;
        }

        public void Update(float elapsedTime)
        {
            time += isActive ? elapsedTime : 0;
        }

        public Vector4 MakeShaderParameter(float aspect)
        {
            Vector4 result = new Vector4();
            // Stretches the longer axis by the aspect ratio. At 16:9 (about 1.78), a position of
            // (0.5, 0.5) becomes (0.89, 0.5); at an aspect of 0.5 it becomes (0.5, 1.0).
            result.x = position.x * (aspect > 1.0f ? aspect : 1.0f);
            result.y = position.y * (aspect > 1.0f ? 1.0f : 1.0f / aspect);
            // z carries the droplet's elapsed time, and w stays 0.
            result.z = time;

            return result;
        }

        public Vector4 BlankShaderParameter()
        {
            return new Vector4(0.5f, 0.5f, 0.0f, 0.0f);
        }

        public bool IsActive()
        {
            return isActive;
        }
    }

    #region EDITOR_VARIABLES

    [SerializeField] private AnimationCurve waveform = null;
    [SerializeField] private Image image = null;
    [SerializeField] private Material material = null;

    private enum EResolution
    {
        x128,
        x256,
        x512,
        x1024,
        x2048
    }
    [SerializeField] private EResolution resolution = EResolution.x256;

    // Animation Time (unscaled)
    [Space]
    [SerializeField] private float duration = 1.0f;

    // Visual Parameters
    [Space]
    [SerializeField, Range(0.01f, 1.0f)] private float refractionStrength = 0.1f;    
    [SerializeField] private Color reflectionColor = new Color(1, 1, 1, 1);
    [SerializeField, Range(0.01f, 1.0f)] private float reflectionStrength = 0.3f;
    [SerializeField, Range(1.0f, 3.0f)] private float waveSpeed = 1.5f;

    // Drop Config
    [SerializeField] private Droplet[] droplets;

    private Texture2D gradTexture;

    #endregion // EDITOR_VARIABLES

    #region UNITY_CALLBACK_METHODS

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    #endregion

    #region PUBLIC_METHODS

    public void Play()
    {
        // Each call starts another coroutine, and Play does not stop one that is already running.
        StartCoroutine(C_RippleEffect_Update(0.0f));
    }

    public void Stop()
    {
        gameObject.SetActive(false);
    }

    private IEnumerator C_RippleEffect_Update(float _duration)
    {
        float elapsedTime = 0.0f;

        for(int i=0; i< droplets.Length; ++i)
        {
            droplets[i].Reset();

            if (droplets[i].delay <= 0.0f)
            {
                droplets[i].Update(0.0f);
            }
        }

        UpdateShaderParameters(false);
        // The first frame only shows the reset clocks; timing starts on the next frame.
        yield return null;

        // Two clocks bound the loop, both compared with duration: elapsedTime runs on unscaled
        // time and _duration on scaled time. When Time.timeScale is 0, only the unscaled clock
        // grows, so the loop still ends after about duration real seconds.
        while (elapsedTime <= duration && _duration <= duration)
        {
            for (int i = 0; i < droplets.Length; ++i)
            {
                droplets[i].Update(Time.unscaledDeltaTime);
            }

            UpdateShaderParameters(false);

            // Wait One Frame
            elapsedTime += Time.unscaledDeltaTime;
            _duration += Time.deltaTime;
            yield return null;
        }

        // The final pass clears the textures and writes the default center and radius.
        UpdateShaderParameters(true);
        // Wait One Frame
        yield return null;
    }

    private void UpdateShaderParameters(bool _reset)
    {
        if(image != null)
        {
            if (material == null)
            {
                // The Image's material is taken once and cached, so later calls keep using it.
                material = image.material;
            }            
        }

        if (material == null)
            return;

        // A null droplet array also takes the reset path, so the loop below never sees null.
        if (_reset || droplets == null)
        {
            material.SetTexture("_MainTex", null);
            material.SetTexture("_RefractionTexture", null);
            material.SetTexture("_ReflectionTexture", null);
            material.SetVector("_ColliderCenter", new Vector4(0.5f, 0.5f, 0.0f, 0.0f));
            material.SetVector("_ColliderRadius", new Vector4(0.5f, 0.5f, 0.0f, 0.0f));
            material.SetTexture("_Gradients", gradTexture);
            material.SetFloat("_Progress", duration);

            return;
        }

        material.SetColor("_ReflectionColor", reflectionColor);        
        material.SetFloat("_ReflectionStrength", reflectionStrength);
        material.SetFloat("_RefractionStrength", refractionStrength);
        material.SetFloat("_WaveSpeed", waveSpeed);

        // Reset the collider centers and radius
        Vector4[] centers = new Vector4[5];
        Vector4[] radius = new Vector4[5];

        // Falls back to 16:9 when there is no RectTransform. Otherwise the aspect is xMax / yMax,
        // which equals width over height for a centred pivot: a 1920 by 1080 rect gives 960 / 540.
        float aspect = 16.0f / 9.0f;
        RectTransform rt = transform.GetComponent<RectTransform>();
        if (rt)
            aspect = rt.rect.xMax / rt.rect.yMax;

        // Activate Valid Drop Using Waveform
        {
            int iCounter = 0;
            foreach (Droplet drop in droplets)
            {
                // Calculate The Shader Parameter
                centers[iCounter] = drop.MakeShaderParameter (aspect);
                // Active drops get the radius (1, 1, curve value), with the curve read at this
                // frame's unscaled delta time; inactive drops get (0.5, 0.5, 0, 0).
                radius[iCounter] = drop.IsActive() ? new Vector4(1, 1, waveform.Evaluate(Time.unscaledDeltaTime), 0.0f) : new Vector4(0.5f, 0.5f, 0.0f, 0.0f);
                iCounter += 1;
                // Jump Out Since We Have Maxed The Available Drops That Can Play Simultaneously
                if (iCounter >= centers.Length)
                    break;
            }
        }

        // Only element 0 of each array is passed to the material.
        material.SetVector("_ColliderCenter", centers[0]);
        material.SetVector("_ColliderRadius", radius[0]);
        material.SetTexture("_Gradients", gradTexture);
        material.SetFloat("_Progress", duration); // Don't Need To Evaluate The Wave Based Curve
    }

    /// <summary>
    /// Writes straight to the cached material, so material must already be set, either in the
    /// inspector or by an earlier UpdateShaderParameters call.
    /// </summary>
    public void SetSaturation(float newSaturation)
    {
        material.SetFloat("_SatMultiplier", newSaturation);
    }

    #endregion // PUBLIC_METHODS

    #region PRIVATE_METHODS

    #endregion // PRIVATE_METHODS
}
