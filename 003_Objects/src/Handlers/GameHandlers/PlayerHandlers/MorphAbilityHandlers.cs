using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// Sits on a mummy morph: its animator and the morph data it turns the entity into.
    /// </summary>
    public class MorphMummyDataHandler : MonoBehaviour
    {
        public const string MORPH_TO_MUMMY_STATE = "MorphToMummy";

        public Objects.MorphMummyData morphMummyData = new Objects.MorphMummyData();
        public Animator animator;
    }

    /// <summary>
    /// A rabbit morph: the morph it shows and the jump it plays; CleanUp ends the jump.
    /// </summary>
    public class RabbitAbilityHandler : MonoBehaviour
    {
        public Objects.MorphData morphData;
        public Animator animator;
        public bool isJumping;

        /// <summary>
        /// Stops the jump; a full clean up also hides the morph object.
        /// </summary>
        public void CleanUp(bool full = false)
        {
            isJumping = false;
            if (animator != null)
                animator.SetBool("Jumping", false);
            if (full)
                gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The sword rabbit: a rabbit whose unmorph waits for its jump to land.
    /// </summary>
    public class SwordRabbitJumpHandler : MonoBehaviour
    {
        public Objects.MorphData morphData;
        public RabbitAbilityHandler abilityHandler;
        public float unmorphDelay = 0.5f;

        public IEnumerator unmorphAwait()
        {
            while (abilityHandler != null && abilityHandler.isJumping)
                yield return null;

            yield return new WaitForSeconds(unmorphDelay);

            if (abilityHandler != null)
                abilityHandler.CleanUp();
        }
    }

    public class CrowMorphHandler : MonoBehaviour
    {
        public Objects.MorphData morphData;
        public Animator animator;
    }

    /// <summary>
    /// A drone morph: the morph it carries, its mask (with the shown name) and CleanUp on death.
    /// </summary>
    public class DroneAbilityHandler : MonoBehaviour
    {
        public Objects.MorphData GGPlayerMorph;
        public GameObject MaskGoo;

        public void CleanUp()
        {
            if (MaskGoo != null)
                MaskGoo.SetActive(false);
        }
    }

    public class RavenAbilityHandler : MonoBehaviour
    {
        public Animator animator;
    }

    public class MagicMirrorSelfHandler : MonoBehaviour
    {
    }

    public class MonkeyMirrorSelfHandler : MonoBehaviour
    {
    }

    public static class MagicMirrorCastHandler
    {
        public const string MORPH_STATE = "MagicMirrorMorph";
    }

    public static class MonkeyMirrorCastHandler
    {
        public const string MORPH_STATE = "MonkeyMirrorMorph";
    }

    /// <summary>
    /// A winch that lowers the monkey mirror while a player stands in the safe zone.
    /// </summary>
    public class WinchDataHandler : MonoBehaviour
    {
        public Animator animator;
        public bool mirrorLowered;

        public void ControlMonkeyMirror(bool lower)
        {
            mirrorLowered = lower;
            if (animator != null)
                animator.SetBool(MonkeyMirrorCastHandler.MORPH_STATE, lower);
        }
    }

    /// <summary>
    /// The outline drawn around a player's body.
    /// </summary>
    public class HighlightHandler : MonoBehaviour
    {
        public SpriteRenderer outline;
        public bool IsOn { get; private set; }

        public void ToggleHighlight(bool isOn)
        {
            IsOn = isOn;
            if (outline != null)
                outline.enabled = isOn;
        }

        public void SetHighlightColor(Color color)
        {
            if (outline != null)
                outline.color = color;
        }
    }

    /// <summary>
    /// The pulse drawn on the proximity trigger, scaled to its radius.
    /// </summary>
    public class HighlightPulseHandler : MonoBehaviour
    {
        public float Radius { get; private set; }

        public void SetRadius(float radius)
        {
            Radius = radius;
            transform.localScale = new Vector3(radius * 2f, radius * 2f, 1f);
        }
    }

    public class TrailRendererPositionHandler : MonoBehaviour
    {
    }

    /// <summary>
    /// Fades entities killed by the environment towards a target opacity.
    /// </summary>
    public class EnvironmentKillVFXEntityFadeHandler : MonoBehaviour
    {
        public float TargetOpacity { get; private set; } = 1f;
        public float FadeSpeed { get; private set; } = 1f;

        public void SetTargetOpacity(float opacity, float speed)
        {
            TargetOpacity = opacity;
            FadeSpeed = speed;
        }
    }

    /// <summary>
    /// The shared special body parts of the local player (a body renderer and the common object the
    /// mirror hats hang on).
    /// </summary>
    public class AssetGroupSpecial : MonoBehaviour
    {
        public static AssetGroupSpecial Instance { get; private set; }

        public SpriteRenderer spriteBodyRenderer;
        public GameObject playerCommonGameObject;

        private void Awake() => Instance = this;
    }

    public static class Extensions
    {
        public static bool IsAssetGroupSpecialNull() => AssetGroupSpecial.Instance == null;
    }

    /// <summary>
    /// A spawned fart: its sound, the object shown, the emoji and particle colour it plays.
    /// </summary>
    public class FartHandler : MonoBehaviour
    {
        public AudioClip fartSound;
        public GameObject fart;
        public AudioSource audioSource;
        public SpriteRenderer emojiRenderer;
        public ParticleSystem particles;
        public Animator spriteAnimator;

        public void PlaySound(AudioClip clip, float volume)
        {
            if (audioSource != null && clip != null)
                audioSource.PlayOneShot(clip, volume);
        }

        public void SetFartEmoji(Sprite emoji)
        {
            if (emojiRenderer != null)
                emojiRenderer.sprite = emoji;
        }

        public void SetFartParticleColor(Color color)
        {
            if (particles != null)
            {
                var main = particles.main;
                main.startColor = color;
            }
        }

        public void PlaySpriteAnimation()
        {
            if (spriteAnimator != null)
                spriteAnimator.Play(0);
        }
    }

    /// <summary>
    /// Hats with an effect (helium lifts the wearer, a hat taken off by magic comes back after a
    /// while) and the ids that stand for "none" in each slot.
    /// </summary>
    public class CosmeticsHandler : MonoBehaviour
    {
        public const float HAT_MAGIC_TIME_IN_SEC = 3f;
        public const string NoPet = CosmeticsData.CST_EMPTY_PETS;
        public const string NoClothes = CosmeticsData.CST_EMPTY_CLOTHES;
        public const string DefaultEyes = CosmeticsData.CST_EMPTY_EYES;

        public static CosmeticsHandler Instance { get; private set; }

        public static bool heliumActive;

        private void Awake() => Instance = this;

        public static bool IsHeliumActive() => heliumActive;

        public static void PutActivatedHatBackToPlayer(PlayableEntity entity)
        {
            entity.CheckHatSprite(null);
        }

        /// <summary>
        /// Pets that play as an emote rather than follow the player.
        /// </summary>
        public List<string> petEmoteIds = new List<string>();

        public bool CanUsePet(PlayableEntity entity) => entity != null && entity.CanUsePet;

        public bool IsPetEmote(string petId) => petId != null && petEmoteIds.Contains(petId);

        public bool IsPetEmote(Pet pet) => pet != null && (pet.isEmote || IsPetEmote(pet.id));
    }
}

namespace Objects
{
    /// <summary>
    /// The mummy a player turns into.
    /// </summary>
    [System.Serializable]
    public class MorphMummyData
    {
        public MorphData morphData = new MorphData { morphMummy = true };

        public bool morphMummy => morphData.morphMummy;

        public static implicit operator MorphData(MorphMummyData data) => data.morphData;
    }
}
