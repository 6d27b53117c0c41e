/*
 * Links a vent to its connected vents through a ring of arrow objects built at Start, one per
 * connection, each rotated to face its destination. GoToVent hides the arrows and moves the local
 * player onto the vent with a coroutine, which then fades the arrows back in and plays the open
 * animation. While the player is in a vent, Update picks one arrow, either from the pointer over
 * an arrow's circle collider or from the left stick direction, outlines it and keeps its
 * destination in selectedVent. Arrows are found again by name under "VentArrowContainer", so the
 * container must exist on the objects searched.
 */
using Assets.Scripts;
using Handlers.GameHandlers.PlayerHandlers;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Handlers.GameHandlers.VentHandlers
{
    public partial class VentHandler : MonoBehaviour
    {
        public static int ventIdCounter = 0;
        public string ventId;
        /// <summary>
        /// Each entry gets one arrow, built in array order, and EnableArrows relies on that same
        /// order when it reads children by index.
        /// </summary>
        public VentHandler[] connectedVents;
        private readonly List<VentArrowHandler> ventArrows = new List<VentArrowHandler>();
        internal Animator animator;
        /// <summary>
        /// Hashed once and shared by every vent so the animator parameter is not hashed again on
        /// each call.
        /// </summary>
        private static readonly int OpenVent = Animator.StringToHash("OpenVent");
        public string ventLocation;
        public bool forceRoomUpdateOnExit;
        [SerializeField]
        public float ventOffsetX;
        [SerializeField]
        public float ventOffsetY;

        /// <summary>
        /// Destination of the arrow that is currently outlined; the mouse branch of Update clears
        /// it every frame, while the stick branch keeps it until another arrow is chosen.
        /// </summary>
        private VentHandler selectedVent;
        private InputAction rotateAction;

        private void Start()
        {
            // Needs a child named "Transparent" carrying an Animator; PlayVentAnimation returns
            // early when that animator is null.
            Transform transparent = transform.Find("Transparent");
            this.animator = transparent.GetComponent<Animator>();

            // Wires clicks to GoToVent through a PassiveButton, or through a PolusVentButton when
            // there is none.
            if (GetComponent<PassiveButton>() != null)
            {
                PassiveButton passiveButton = GetComponent<PassiveButton>();
                PassiveButtonFixer.FixClick(passiveButton, GoToVent);
            }
            else
            {
                PolusVentButton passiveButton = GetComponent<PolusVentButton>();
                PassiveButtonFixer.FixClick(passiveButton, GoToVent);
            }

            InitializeVentArrows();
        }

        private void InitializeVentArrows()
        {
            var transform = gameObject.transform.Find("VentArrowContainer");
            for (int index = 0; index < connectedVents.Length; index++)
            {
                var connectedVent = connectedVents[index];
                // Every arrow of this vent shares one name built from ventId; they are told apart
                // by destinationVent and by child order.
                var ventArrow = new GameObject("VentArrow " + ventId);
                ventArrow.layer = 11;
                var boxCollider2D = ventArrow.AddComponent<BoxCollider2D>();
                var ventArrowHandler = ventArrow.AddComponent<VentArrowHandler>();
                boxCollider2D.isTrigger = true;
                var sprite = AssetBundles.Assets.GetSprite("VentArrow.png");
                var spriteRenderer = ventArrow.AddComponent<SpriteRenderer>();
                spriteRenderer.sprite = sprite;
                // The offset is in the container's space; parenting below keeps the world position.
                ventArrow.transform.position = transform.TransformPoint(new Vector3(ventOffsetX, ventOffsetY, -100));
                // The arrow is placed first and then parented under the container.
                ventArrowHandler.destinationVent = connectedVent;
                ventArrow.transform.parent = transform.transform;

                // The collider is two thirds of the sprite's size in world units: a 90 by 60 pixel
                // sprite at 100 pixels per unit gives a 0.6 by 0.4 box.
                float vent_width = sprite.rect.width / sprite.pixelsPerUnit;
                float vent_height = sprite.rect.height / sprite.pixelsPerUnit;
                boxCollider2D.size = new Vector2((float)(vent_width / 1.5), (float)(vent_height / 1.5));

                // set the Euler angles
                float deltaX = ventArrowHandler.destinationVent.transform.position.x - transform.position.x;
                float deltaY = ventArrowHandler.destinationVent.transform.position.y - transform.position.y;
                float angle = Mathf.Atan2(deltaY, deltaX);
                // Radians to degrees minus 90, so a destination straight above gives 0 and one
                // straight to the right gives -90; in both cases the arrow's local +Y axis faces
                // the destination. The delta is measured from the container, not from the vent
                // itself.
                float zRotation = ((angle / Mathf.PI) * 180) - 90;
                ventArrow.transform.rotation = Quaternion.Euler(0, 0, zRotation);
            }
        }

        /// <summary>
        /// The arrows are hidden before the move so they stay off until the coroutine calls back
        /// into EnableArrows; PlayVentAnimation and the 1f argument are handed to
        /// MoveOverTime.Start as well.
        /// </summary>
        public void GoToVent()
        {
            if(CachedArrays.LocalPlayer?.PlayerControl == null)
                return;

            DisableArrows();
            StartCoroutine(AnimationHandlers.MoveOverTime.Start(
            CachedArrays.LocalPlayer.PlayerControl.gameObject,
            this.gameObject,
              () => EnableArrows(),
            1f,
            PlayVentAnimation
            ));
        }

        public void EnableArrows()
        {
            // Searches under this vent's own object, while DisableArrows and Update search under
            // the local player's transform.
            var transform = gameObject.transform.Find("VentArrowContainer");
            transform.gameObject.SetActive(true);
            var i = 0;
            while (i < transform.transform.childCount)
            {
                var ventArrow = transform.transform.GetChild(i);
                ventArrow.gameObject.SetActive(true);
                ++i;
            }

            // Tweens val from 0 to 1 over 0.8 s and fades the arrows in; their colliders stay off
            // until the fade ends, so an arrow cannot be hit while half visible.
            LeanTween.value(0, 1, 0.8f).setOnUpdate(
              (float val) =>
              {
                  int j = 0;
                  // Reads children by index up to connectedVents.Length, so the container must
                  // hold at least that many children, in the order InitializeVentArrows added
                  // them.
                  while (j < connectedVents.Length)
                  {

                      var ventArrow = transform.transform.GetChild(j);
                      var spriteRenderer = ventArrow.GetComponent<SpriteRenderer>();
                      var component = ventArrow.GetComponent<BoxCollider2D>();
                      // Below 0.8 the alpha is val / 0.8, so val 0.4 gives alpha 0.5; from 0.8 on
                      // the arrow is fully opaque and clickable.
                      if (val < 0.8f)
                      {
                          spriteRenderer.color = new Color(1f, 1f, 1f, val / 0.8f);
                          component.enabled = false;
                      }
                      else
                      {
                          spriteRenderer.color = new Color(1f, 1f, 1f, 1f);
                          component.enabled = true;
                      }

                      ++j;
                  }
              });
        }

        public void DisableArrows()
        {
            // A missing local player gives a null container and nothing is hidden.
            var transform = CachedArrays.LocalPlayer?.PlayerControl.transform.Find("VentArrowContainer");
            if (transform != null)
            {
                var i = 0;
                while (i < transform.childCount)
                {
                    var ventArrow = transform.transform.GetChild(i);
                    ventArrow.gameObject.SetActive(false);
                    ++i;
                }
            }
        }

        public void PlayVentAnimation()
        {
            if (animator == null)
                return;

            animator.SetBool(OpenVent, true);
            // Clears OpenVent when Effects.Lerp reports p == 1, so the open animation flag stays
            // set for the lerp's duration.
            StartCoroutine(Effects.Lerp(1f, p =>
            {
                if (p == 1) animator.SetBool(OpenVent, false);
            }));
        }

        private void Update()
        {
            // A null player does not count as false here and passes on, but then the container
            // lookup below returns null and the method stops.
            if (CachedArrays.LocalPlayer?.PlayerControl?.InVent == false)
                return;

            var transform = CachedArrays.LocalPlayer?.PlayerControl?.transform.Find("VentArrowContainer");
            if (transform == null)
                return;

            // A client setting picks stick selection; otherwise the pointer position read from
            // rotateAction picks the arrow.
            if (CachedArrays.ClientSettings.EnableLstickVentRotation)
                LStickRotate();
            else
            {
                // Pointer selection starts from nothing every frame: the old outline is removed
                // before the arrows are tested again.
                if (this.selectedVent != null)
                {
                    HighlightArrow(FindArrowTo(transform, this.selectedVent), false);
                    this.selectedVent = null;
                }

                // Arrows without a CircleCollider2D are skipped; when the pointer lies inside
                // several circles, the last one in child order stays selected.
                var children = transform.GetComponentsInChildren<VentArrowHandler>();
                for (var i = 0; i < children.Length; ++i)
                {
                    var child_vent_handler = children[i];
                    if (child_vent_handler == null) continue;

                    var button_target = child_vent_handler.gameObject.GetComponent<CircleCollider2D>();
                    if (button_target == null) continue;

                    // Converts the pointer's screen position to world space so it can be compared
                    // with the collider's radius.
                    Vector2 worldPoint = Camera.main.ScreenToWorldPoint(this.rotateAction.ReadValue<Vector2>());
                    var our_point_dist = Vector2.Distance(worldPoint, button_target.transform.position);
                    if (our_point_dist > button_target.radius) continue;

                    this.selectedVent = child_vent_handler.destinationVent;
                    HighlightArrow(child_vent_handler, true);
                }
            }
        }

        /// <summary>
        /// Picks the arrow whose destination direction lies closest in angle to the stick
        /// direction, outlines it and turns the container to that arrow's z rotation.
        /// </summary>
        private void LStickRotate()
        {
            var transform = CachedArrays.LocalPlayer?.PlayerControl?.transform.Find("VentArrowContainer");
            // The variable names are swapped against the settings, but pointerDirection below
            // still comes out as (LStickVentAxisX, LStickVentAxisY).
            var y = CachedArrays.ClientSettings.LStickVentAxisX;
            var x = CachedArrays.ClientSettings.LStickVentAxisY;

            // With the stick centred, the outline is removed but selectedVent is kept.
            if (y == 0.0 && x == 0.0)
            {
                if (this.selectedVent != null)
                {
                    HighlightArrow(FindArrowTo(transform, this.selectedVent), false);
                }

                // Rotations are reset only when PhysicsHelpers.AnythingBetween reports an obstacle
                // between the collider's centre and the player's position on the ship-and-objects
                // mask.
                if (transform != null && PhysicsHelpers.AnythingBetween(
            CachedArrays.LocalPlayer.PlayerControl.Collider,
            CachedArrays.LocalPlayer.PlayerControl.Collider.bounds.center,
            CachedArrays.LocalPlayer.PlayerControl.transform.position,
            Constants.ShipAndObjectsMask, false))
                {
                    CachedArrays.LocalPlayer.PlayerControl.transform.localRotation = Quaternion.Euler(0, 0, 0);
                    transform.localRotation = Quaternion.Euler(0, 0, 0);
                }
            }
            else
            {
                if (transform == null) return;

                VentArrowHandler closestToPointer = null;
                var pointerDirection = new Vector2(y, x);
                var closestAngle = float.MaxValue;
                // Directions are measured from this vent to each destination; with the stick at
                // (1, 0) and destinations at 10 and 80 degrees, the 10 degree arrow wins.
                var children = transform.GetComponentsInChildren<VentArrowHandler>();
                for (var i = 0; i < children.Length; ++i)
                {
                    var child_vent_handler = children[i];
                    if (child_vent_handler == null || child_vent_handler.destinationVent == null) continue;

                    Vector2 arrowDirection = child_vent_handler.destinationVent.transform.position - this.transform.position;
                    var angle = Vector2.Angle(pointerDirection, arrowDirection);
                    // A tie keeps the earlier child, because equal angles are skipped.
                    if (angle >= closestAngle) continue;

                    closestAngle = angle;
                    closestToPointer = child_vent_handler;
                }

                if (closestToPointer != null)
                {
                    if (this.selectedVent != null)
                        HighlightArrow(FindArrowTo(transform, this.selectedVent), false);
                    HighlightArrow(closestToPointer, true);
                    this.selectedVent = closestToPointer.destinationVent;

                    // Copies the chosen arrow's z angle onto the container.
                    transform.localRotation = Quaternion.Euler(0, 0, closestToPointer.transform.localEulerAngles.z);
                }
            }
        }

        /// <summary>
        /// Returns the first arrow in the container that leads to the given vent, or null when none
        /// does; HighlightArrow accepts that null.
        /// </summary>
        private static VentArrowHandler FindArrowTo(Transform container, VentHandler destination)
        {
            foreach (var arrow in container.GetComponentsInChildren<VentArrowHandler>())
                if (arrow.destinationVent == destination) return arrow;
            return null;
        }

        private void HighlightArrow(VentArrowHandler ventArrow, bool active)
        {
            if (ventArrow == null)
                return;

            var spriteRenderer = ventArrow.gameObject.GetComponent<SpriteRenderer>();
            // Renderer.material gives this arrow its own material instance, so the outline is
            // switched on or off for this arrow only; the outline colour is always set to yellow.
            spriteRenderer.material.SetFloat("_Outline", active ? 1f : 0f);
            spriteRenderer.material.SetColor("_OutlineColor", new Color(1f, 1f, 0f));
        }
    }
}
