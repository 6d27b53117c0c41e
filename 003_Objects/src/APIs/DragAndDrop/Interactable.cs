/*
 * Makes an object usable when the player is near it. Awake gathers the Proximity components and
 * the GlowEffect renderer. Update checks each frame whether any proximity is in range, then either
 * shows the glow or, while Use is held and the shuttle rules allow, runs that proximity's action.
 * Update and GlowStatus set glowColor, and FixedUpdate fades it and writes it to the renderer. The
 * static disableAllInteractables flag turns off use and glow for every instance.
 */
using System.Collections.Generic;
using Photon.Pun;
using Velnodex;
using Handlers.GameHandlers.PlayerHandlers.ProximityHandlers;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace APIs.DragAndDrop{
    public partial class Interactable : MonoBehaviour{

        private const float FADE_SPEED = 0.05f;
        public static bool disableAllInteractables = false;

        public bool interactable = false;
        public bool alsoInteractableToGhosts;
        public bool protectedOnShuttleLeft;
        public bool protectedOnShuttleRight;

        public bool hasUseButtonSpriteOverride;
        public Sprite useButtonSpriteOverride;
        public bool useImageColor;

        public UnityEvent onClick;
        
        

        private Proximity[] proximities;

        private Collider2D interactableCollider;
        private SpriteRenderer glowEffect;
        private Color glowColor;
        private bool fadeOut;
        private bool fadeIn;
        private bool glowStatus;
        


        private void Awake()
        {
            // Lookup order: a Proximity on this object or its children is used alone, and only the
            // first one found counts. Otherwise every Proximity, inactive ones too, is taken from
            // the object matched by the parent PhotonView's ViewID. Failing that, every Proximity
            // under the root is used.
            if(GetComponentInChildren<Proximity>())
            {
                List<Proximity> tempProximities = new List<Proximity>();
                tempProximities.Add(GetComponentInChildren<Proximity>());
                proximities = tempProximities.ToArray();
            } else if(GetComponentInParent<PhotonView>() != null && PhotonView.Find(GetComponentInParent<PhotonView>().ViewID) != null)
            {
                proximities = PhotonView.Find(GetComponentInParent<PhotonView>().ViewID).GetComponentsInChildren<Proximity>(true);
            } else
            {
                proximities = transform.root.GetComponentsInChildren<Proximity>(true);
            }

            interactableCollider = GetComponent<Collider2D>();
            // Requires a direct child named GlowEffect that carries a SpriteRenderer; without one
            // this line throws.
            glowEffect = transform.Find("GlowEffect").GetComponent<SpriteRenderer>();
            glowColor = GlowMouse.DEFAULT_COLOR;
            fadeIn = false;
            fadeOut = false;
            glowStatus = false;
        }

        private void Update()
        {
            if (!isActiveAndEnabled) return;
            // Clearing interactable turns the glow off once, and glowStatus stops later frames
            // from resetting the colour again.
            if (!interactable){ if(glowStatus) GlowStatus(false); glowStatus = false; return; }
            
            if (TryGetCurrentProximity(out Proximity foundProximity) && !disableAllInteractables){
                // GetButton stays true for every frame the button is held, so the action repeats
                // each frame. Only listeners assigned in the inspector count as persistent, so a
                // listener added only at runtime does not trigger the action.
                if(Input.GetButton("Use") && CheckShuttleConditions()){
                    if(onClick.GetPersistentEventCount() > 0){
                        foundProximity.Action(this, foundProximity);
                        CanvasHandler.instance.playerActionsUI.SetActive(false);
                    }
                    
                    // Clearing glowStatus means the first frame in range without Use switches the
                    // glow back on.
                    glowColor = new Color(1f, 1f, 1f, 0.8f);
                    glowStatus = false;
                    fadeIn = false;
                    return;
                }
                if(!glowStatus){
                    glowStatus = true;
                    GlowStatus(true);
                }
            } else if(glowStatus){
                glowStatus = false;
                GlowStatus(false);
            }
        }

        private void FixedUpdate()
        {
            if(fadeIn){
                // Each fade step changes alpha by FADE_SPEED and stops once 0.6 is reached or
                // passed, so an alpha of 0.58 fades in to 0.63, not 0.6. The colour is rewritten
                // on every step either way.
                glowColor = new Color(0.5f, 0.5f, 0.5f, glowColor.a < 0.6f ? glowColor.a + FADE_SPEED : 0.6f);
                if(glowColor.a >= 0.6f) fadeIn = false;
            }
            if(fadeOut) {
                glowColor = new Color(1f, 1f, 1f, glowColor.a > 0.6f ? glowColor.a - FADE_SPEED : 0.6f);
                if(glowColor.a <= 0.6f) fadeOut = false;
            }
            glowEffect.color = glowColor;
        }
        
        /// <summary>
        /// Sets the glow effect on or off
        /// </summary>
        /// <param name="condition">On / Off</param>
        public void GlowStatus(bool condition){
            if (!condition){
                glowColor = GlowMouse.DEFAULT_COLOR;
            } else{
                glowColor = new Color(1f,1f,1f,1f);
            }
        }

        public bool CheckShuttleConditions(){
            // In the five listed scenes, use is allowed only for objects protected on either
            // shuttle side, and only while ShuttleFade's alpha is not exactly 1. Every other scene
            // allows use.
            if (SceneManager.GetActiveScene().name == SceneProgression.PRIDEVEL || SceneManager.GetActiveScene().name == SceneProgression.ZALNEVIK || SceneManager.GetActiveScene().name == SceneProgression.GALRERIO || SceneManager.GetActiveScene().name == SceneProgression.SYTELIX || SceneManager.GetActiveScene().name == SceneProgression.IXREREN)
            {
                if ((protectedOnShuttleLeft || protectedOnShuttleRight) && ShuttleFade.instance.GetAlpha() != 1) return true;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Use this to set the outline sprite to different sprites
        /// </summary>
        /// <param name="sprite"></param>
        public void SetGlowEffectSprite(Sprite sprite)
        {
            glowEffect.sprite = sprite;
        }

        public bool TryGetCurrentProximity(out Proximity proximity){
            // Array order decides which in-range proximity is returned; an empty array yields
            // false and null.
            foreach(var prox in proximities){
                if(prox.IsInProximity()){
                    proximity = prox;
                    return true;
                }
            }
            proximity = null;
            return false;
        }

        public Proximity[] GetProximities(){
            // Returns the stored array itself, so changes made by a caller alter this component's
            // list.
            return proximities;
        }
    }
}
