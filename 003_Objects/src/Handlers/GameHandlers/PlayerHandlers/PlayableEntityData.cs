/*
 * Groups the sprites, prefabs, animator controller, layer masks, timing curves and audio clips
 * that playable entities use (default look, lobby status icons, cosmetic swapping, ghost, thrall,
 * astral spirit, cuckoo, mirror player, movement, effects and footsteps) into one class of public
 * fields. It holds data only: it has no methods, and nothing here sets, checks or uses these
 * values.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Handlers.GameHandlers.PlayerHandlers
{
    public class PlayableEntityData : RaldeTra
    {
        [Separator("Defaults", true)]
        public Sprite defaultBody;
        public Sprite defaultBits;
        public Sprite defaultEyes;

        [Separator("Default Prefabs", true)]
        public PlayerNameTextRefs defaultPlayerTextPrefab;
        public GameObject fartPrefab;
        public GameObject petPrefab;

        [Separator("Lobby Sprites", true)]
        public Sprite spectateIcon;
        public Sprite readyIcon;
        public Sprite notReadyIcon;

        [Separator("Cosmetic Swapping", true)]
        public float swappingCosmeticsDuration;
        public AnimationCurve swappingCosmeticsCurveIn;
        public AnimationCurve swappingCosmeticsCurveOut;

        [Separator("Ghost", true)]
        public Sprite ghostBody;
        public Sprite ghostBits;

        [Separator("Thrall", true)]
        public Sprite thrallHat;

        [Separator("Astral Spirit", true)]
        public GameObject astralSpiritPrefab;
        public LayerMask astralMovingConfinerMask;

        [Separator("Cuckoo", true)]
        public RuntimeAnimatorController cuckooAnimatorController;

        [Separator("Mirror Player", true)]
        public GameObject mirrorPlayerPrefab;

        [Separator("Player Movement", true)]
        public LayerMask draggingLayerMask;

        [Separator("Effect Prefabs", true)]
        public GameObject speedBoostPrefab;
        public GameObject poofPrefab;

        [Separator("Footsteps", true)]
        public AudioClip[] footSteps;
    }
}
