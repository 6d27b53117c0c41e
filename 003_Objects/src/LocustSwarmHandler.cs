/*
 * Runs the locust sabotage visuals for a set of rooms, each with a swarm sprite and a fog sprite.
 * InitializeLocusts hides every room's sprites and zeroes their values. TriggerLocustsInRoom picks
 * the target room, shows swarm and fog in all rooms using the target's sprites, sets the post
 * effects and restarts the timer. FixedUpdate then ramps the shader values and the global fog over
 * maxTime seconds. CancelLocusts hides everything and pushes the timer past maxTime so the ramp
 * stops.
 */
using System;
using System.Linq;
using DG.Tweening;
using Second;
using UnityEngine;

public class LocustSwarmHandler : MonoBehaviour
{
    /// <summary>
    /// A second instance removes only its own component, not its GameObject, and the first Instance
    /// is kept.
    /// </summary>
    private void Awake()
    {
        if (LocustSwarmHandler.Instance)
        {
            UnityEngine.Object.Destroy(this);
            return;
        }
        else
		{
            LocustSwarmHandler.Instance = this;
        }
    }

    public void InitializeLocusts()
    {
        // Instance is set again here regardless of Awake, so the last handler to initialize
        // becomes Instance.
        LocustSwarmHandler.Instance = this;
        for (int i = 0; i < this.swarms.Length; i++)
        {
            this.swarms[i].fogSprite.material.SetFloat("_Alpha", 0f);
            this.swarms[i].fogSprite.gameObject.SetActive(false);
            // Color converts to a Vector4 here, giving a tint of (0.35, 0, 1, 1).
            this.swarms[i].fogSprite.material.SetVector("_Tint", new Color(0.35f, 0f, 1f, 1f));
            this.swarms[i].fogSprite.transform.localPosition = Vector2.zero;
            this.swarms[i].fogSprite.transform.eulerAngles = Vector2.zero;
            this.swarms[i].swarmSprite.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Does nothing unless a trigger has set locustStarted.
    /// </summary>
    public void CancelLocusts()
    {
        if (!this.locustStarted)
        {
            return;
        }
        PlayerLightsHandler.DisableWarlockPostLocusts();
        for (int i = 0; i < this.swarms.Length; i++)
        {
            this.swarms[i].fogSprite.gameObject.SetActive(false);
            this.swarms[i].swarmSprite.gameObject.SetActive(false);
        }
        NewMain.ChangeFogOpacity(0f);
        // float.MaxValue keeps FixedUpdate's timer check false, which freezes the ramp until a new
        // trigger sets the timer back to 0.
        this.timeSinceRoomStart = float.MaxValue;
        this.locustStarted = false;
    }

    public void TriggerLocustsInRoom(string roomName, int totalTime)
    {
        // The timer restarts even if roomName matches no entry, and FixedUpdate then ramps against
        // whatever targetRoom was set before.
        this.timeSinceRoomStart = 0f;
        this.maxTime = (float)totalTime;
        LocustSwarmHandler.LocustRoomShader locustRoomShader = Array.Find<LocustSwarmHandler.LocustRoomShader>(this.swarms, (LocustSwarmHandler.LocustRoomShader x) => x.roomName == roomName);
        if (locustRoomShader != null)
        {
            // On the space ship map with a lighting preset other than 2, no sprites are shown and
            // locustStarted stays as it was.
            if (MapRoomsHandler.Instance.spaceShipMap && ProgressionHandler.Instance.localPlayerProgression.activeLightingPreset != 2)
            {
            }
            else
            {
                this.locustStarted = true;
                DOTween.To(delegate (float x)
                {

                }, 0f, 0.824f, 1f);
                locustRoomShader.fogSprite.gameObject.SetActive(true);
                locustRoomShader.fogSprite.material.SetFloat("Vector1_0a1f27528ab84630844f77382adb77e9", 0f);
                locustRoomShader.swarmSprite.gameObject.SetActive(true);
                // totalTime / 120f is float division: totalTime 60 starts the swarm value at 0.5.
                // FixedUpdate later overwrites it with timer / 120, which begins at 0.
                locustRoomShader.swarmSprite.material.SetFloat("Vector1_0a1f27528ab84630844f77382adb77e9", totalTime / 120f);
                locustRoomShader.swarmSprite.material.SetVector("Vector2_74761c7a842b4164837c3446c7ee4f70", new Vector4(0f, 0.5f, 0f, 0f));
                this.targetRoom = locustRoomShader;
                // Every other room gets the target's swarm and fog sprites and the same starting
                // values. swarms[j] is compared by reference.
                for (int j = 0; j < this.swarms.Length; j++)
                {
                    if (this.swarms[j] != this.targetRoom)
                    {
                        this.swarms[j].fogSprite.gameObject.SetActive(true);
                        this.swarms[j].fogSprite.sprite = locustRoomShader.fogSprite.sprite;
                        this.swarms[j].fogSprite.material.SetFloat("Vector1_0a1f27528ab84630844f77382adb77e9", 0f);
                        this.swarms[j].swarmSprite.gameObject.SetActive(true);
                        this.swarms[j].swarmSprite.sprite = locustRoomShader.swarmSprite.sprite;
                        this.swarms[j].swarmSprite.material.SetFloat("Vector1_0a1f27528ab84630844f77382adb77e9", totalTime / 120f);
                        this.swarms[j].swarmSprite.material.SetVector("Vector2_74761c7a842b4164837c3446c7ee4f70", new Vector4(0f, 0.5f, 0f, 0f));
                    }
                }
            }
        }
        // These post effects are set on every call, whether or not a room matched. First throws if
        // no effect has the given id.
        EffectsManager.Instance.effect.effects.First((GlowEffect x) => x.id == "Glow").Intensity = 4f;
        EffectsManager.Instance.effect.effects.First((GlowEffect x) => x.id == "Ambient Occlusion").EffectColor = new Color32(8, 2, 15, byte.MaxValue);
        EffectsManager.Instance.effect.effects.First((GlowEffect x) => x.id == "Ambient Occlusion").OffsetFactor = 6.83f;
        EffectsManager.Instance.effect.effects.First((GlowEffect x) => x.id == "Ambient Occlusion").RadiusScale = 5f;
        EffectsManager.Instance.effect.effects.First((GlowEffect x) => x.id == "Ambient Occlusion").Intensity = 1.85f;
    }

    private void FixedUpdate()
    {
        // Example with maxTime 60 and timer 30: progress is 0.5, the swarm value 0.25 and the
        // offset y 1.0. Global and target fog alpha are 0.292, the target fog value is 0.125 and
        // the other rooms get 0.075.
        if (this.timeSinceRoomStart <= this.maxTime)
        {
            float progress = this.timeSinceRoomStart / this.maxTime;
            for (int i = 0; i < this.swarms.Length; i++)
            {
                this.swarms[i].swarmSprite.material.SetFloat("Vector1_0a1f27528ab84630844f77382adb77e9", this.timeSinceRoomStart / 120f);
                this.swarms[i].swarmSprite.material.SetVector("Vector2_74761c7a842b4164837c3446c7ee4f70", new Vector4(0f, 0.5f + progress, 0f, 0f));
                if (this.swarms[i] == this.targetRoom)
                {
                    // Only the target room drives the global fog and its own alpha. Other rooms
                    // only ramp toward the smaller 0.15 ceiling.
                    NewMain.ChangeFogOpacity(0.584f * progress);
                    this.swarms[i].fogSprite.material.SetFloat("_Alpha", 0.584f * progress);
                    this.swarms[i].fogSprite.material.SetFloat("Vector1_0a1f27528ab84630844f77382adb77e9", Mathf.Lerp(0f, 0.25f, progress));
                }
                else
                {
                    this.swarms[i].fogSprite.material.SetFloat("Vector1_0a1f27528ab84630844f77382adb77e9", Mathf.Lerp(0f, 0.15f, progress));
                }
            }
            // Inside FixedUpdate, Time.deltaTime returns the fixed step, so the timer advances
            // once per physics step.
            this.timeSinceRoomStart += Time.deltaTime;
        }
    }

    /// <summary>
    /// Stores time in seconds (for example time 30 of 60 resumes the ramp halfway) in the field that
    /// FixedUpdate reads. roomName and totalTime are not used.
    /// </summary>
    public void SetTime(string roomName, int time, int totalTime)
    {
        this.timeSinceRoomStart = (float)time;
    }

    public static LocustSwarmHandler Instance;

    [SerializeField]
    private LocustSwarmHandler.LocustRoomShader[] swarms;

    /// <summary>
    /// Seconds since the trigger, compared with maxTime on each physics step.
    /// </summary>
    private float timeSinceRoomStart;

    private float maxTime;

    /// <summary>
    /// Set by TriggerLocustsInRoom. FixedUpdate uses it to pick the one room whose fog drives the
    /// global fog.
    /// </summary>
    public LocustSwarmHandler.LocustRoomShader targetRoom;

    private const string Scale = "Vector1_0a1f27528ab84630844f77382adb77e9";
    private const string OverallScale = "Vector2_74761c7a842b4164837c3446c7ee4f70";

    private const string FogOpacity = "_Alpha";
    private const float FogOpacityValue = 0.584f;
    private const string FogTint = "_Tint";

    /// <summary>
    /// Set when a trigger shows sprites and cleared by CancelLocusts, which returns early while it
    /// is false.
    /// </summary>
    public bool locustStarted;

    [Serializable]
    public class LocustRoomShader
    {
        public string roomName;

        public SpriteRenderer swarmSprite;

        public SpriteRenderer fogSprite;
    }
}
