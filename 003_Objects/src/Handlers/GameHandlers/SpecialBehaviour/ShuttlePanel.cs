/*
 * Runs a shuttle control panel: each frame it slides the panel visual between leftPosition and
 * rightPosition, carries the local player across while the shared ShuttleMapFeature is active, and
 * pins the panel and player to a landing spot according to its LandingStatus. The component and
 * ShuttleMapFeature share state through IsActive, IsCountingDown, IsLanded, LandingStatus and the
 * decontamination timer, and this class writes most of them. OpenPanel picks the side the player
 * stands on and opens the animator, ButtonPressed animates the button and plays its sound,
 * TriggerMove sets IsMoving, and ClosePanel undoes a landing once the player stands on ToPosition.
 * The pressed button sprite springs back in Update after buttonDownDuration seconds.
 */
using Assets.Scripts;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Handlers.GameHandlers.SpecialBehaviour
{
    public class ShuttlePanel : MonoBehaviour
    {
        [SerializeField] private ShuttleMapFeature shuttleMapFeature;
        [SerializeField] private Animator panelAnimator;
        /// <summary>
        /// Local positions for the panel and the player at each dock; IsInShuttleDock, OpenPanel
        /// and Update all compare against these two values.
        /// </summary>
        [SerializeField] public Vector2 leftPosition;
        [SerializeField] public Vector2 rightPosition;
        [SerializeField] private Image button;
        /// <summary>
        /// Used by index: 0 is the resting sprite, 1 is set on landing and 2 while the button is
        /// held down, so the array needs at least three entries.
        /// </summary>
        [SerializeField] private Sprite[] buttonImages;
        [SerializeField] private AudioSource audioSource;
        [SerializeField] private float buttonDownDuration;
        [SerializeField] private TextMeshProUGUI shuttleStatus;

        [NonSerialized] public bool IsOnLeftSide;
        [NonSerialized] public bool IsMoving;
        /// <summary>
        /// Cooldown in seconds: a landing sets it to 5, and Update counts it down only while the
        /// button is not held, so LandingStatus cannot be rewritten until it reaches zero.
        /// </summary>
        [NonSerialized] public float landingTimer = 0;
        public PanelType currentPanel = PanelType.LeftPanel;

        /// <summary>
        /// The two sides always differ: with IsOnLeftSide true, FromPosition is leftPosition and
        /// ToPosition is rightPosition, and the reverse when false.
        /// </summary>
        public Vector2 FromPosition => IsOnLeftSide ? leftPosition : rightPosition;
        public Vector2 ToPosition => !IsOnLeftSide ? leftPosition : rightPosition;

        #region SpringButtonVariables
        /// <summary>
        /// Time.timeSinceLevelLoad at the last press, read by the spring check at the end of
        /// Update.
        /// </summary>
        private float buttonSpringStartTime;
        private bool buttonDown;
        #endregion

        /// <summary>
        /// Places the panel on its current side each time the component is enabled, before any
        /// sliding starts.
        /// </summary>
        private void OnEnable()
        {
            panelAnimator.gameObject.transform.localPosition = FromPosition;
        }

        private void Update()
        {
            // Returning here also skips the button spring and the landingTimer countdown for this
            // frame.
            if (shuttleMapFeature == null || panelAnimator == null || button == null || buttonImages == null)
                return;

            // Eases the panel toward the far side at 4 units per second; the cast drops z so only
            // x and y are compared.
            if ((Vector2)panelAnimator.gameObject.transform.localPosition != ToPosition)
            {
                panelAnimator.gameObject.transform.localPosition = Vector2.MoveTowards(panelAnimator.gameObject.transform.localPosition, ToPosition, 4f * Time.deltaTime);
            }

            // Status 2 or 1 overrides the slide above and pins the panel to that side, and setting
            // IsOnLeftSide also flips ToPosition; only status 0 leaves the panel free to move.
            switch (shuttleMapFeature.LandingStatus)
            {
                case 2:
                    panelAnimator.gameObject.transform.localPosition = rightPosition;
                    IsOnLeftSide = false;
                    break;
                case 1:
                    panelAnimator.gameObject.transform.localPosition = leftPosition;
                    IsOnLeftSide = true;
                    break;
            }

            // Travel branch: runs while the feature is active and IsMoving is false, and ends
            // itself on arrival by clearing IsActive.
            if (shuttleMapFeature.IsActive && !IsMoving)
            {
                // With no local player the frame ends here, before the landing snap and the button
                // spring.
                var pc = CachedArrays.LocalPlayer?.PlayerControl;
                if (pc == null)
                {
                    return;
                }

                // Control and collisions are restored each frame of travel; the arrival block
                // below switches them off again.
                pc.moveable = true;
                pc.petting = false;
                pc.Collider.enabled = true;

                pc.PlayerPhysics.inputHandler.isMobileJoystickEnable = false;
                pc.PlayerPhysics.inputHandler.enabled = true;
                pc.PlayerPhysics.ghostInput.isMobileJoystickEnable = false;
                pc.PlayerPhysics.ghostInput.enabled = true;

                var shuttleDecontaminationTimerText = shuttleMapFeature.Hud.ShuttleDecontaminationTimerText;
                // Reads the world position but writes localPosition, moving the player toward
                // ToPosition at 7 units per second.
                Vector2 pcTransform = pc.gameObject.transform.position;
                if (pcTransform != ToPosition)
                {
                    pc.gameObject.transform.localPosition = Vector2.MoveTowards(pcTransform, ToPosition, 7f * Time.deltaTime);
                }
                shuttleMapFeature.IsCountingDown = true;
                shuttleDecontaminationTimerText.gameObject.SetActive(true);

                var shuttleDoor = shuttleMapFeature.ShuttleDoor;
                if (shuttleDoor != null)
                {
                    var doorScale = shuttleDoor.transform.localScale;
                    // Shrinks the door's x scale toward zero; Mathf.Lerp clamps t, so at 60 fps (t
                    // = 0.5) the width halves each frame, and at 30 fps or slower (t >= 1) it
                    // reaches 0 in one frame.
                    doorScale.x = Mathf.Lerp(doorScale.x, 0.0f, 30f * Time.deltaTime);
                    shuttleDoor.transform.localScale = doorScale;
                }

                // Arrival within 0.05 units: the panel and player snap exactly onto ToPosition,
                // the player is frozen with input off, and the feature is marked landed with the
                // countdown stopped.
                if (VectorFunctions.InRange(pc.gameObject.transform, ToPosition, 0.05f))
                {
                    var arrow = shuttleMapFeature.Hud.ArrowsContainer;
                    if (arrow != null)
                    {
                        arrow.gameObject.SetActive(false);
                    }

                    panelAnimator.gameObject.transform.localPosition = ToPosition;
                    Rigidbody2D body = pc.gameObject.GetComponent<Rigidbody2D>();
                    if (body != null)
                    {
                        body.MovePosition(ToPosition);
                    }

                    // The player is locked here and stays locked until ClosePanel turns the
                    // collider and both input handlers back on.
                    pc.moveable = false;
                    pc.transform.localPosition = ToPosition;
                    pc.Collider.enabled = false;
                    pc.PlayerPhysics.inputHandler.isMobileJoystickEnable = false;
                    pc.PlayerPhysics.inputHandler.enabled = false;
                    pc.PlayerPhysics.ghostInput.isMobileJoystickEnable = false;
                    pc.PlayerPhysics.ghostInput.enabled = false;
                    if (shuttleMapFeature.SkeldDeck != null)
                    {
                        shuttleMapFeature.SkeldDeck.SetActive(false);
                    }

                    IsMoving = false;
                    button.sprite = buttonImages[1];
                    if (audioSource && !audioSource.isPlaying)
                    {
                        audioSource.Play();
                    }

                    // Clearing IsActive ends the travel branch from the next frame on, so this
                    // arrival block runs once per trip.
                    shuttleMapFeature.IsLanded = true;
                    shuttleMapFeature.IsCountingDown = false;
                    shuttleMapFeature.CurrentDecontaminationTime = 0;
                    shuttleDecontaminationTimerText.gameObject.SetActive(false);
                    shuttleMapFeature.IsActive = false;
                    this.shuttleStatus.text = "<size=28><color=#FF0000>>LANDED</color></size>";
                    if (shuttleMapFeature.SkeldDeck != null)
                    {
                        shuttleMapFeature.SkeldDeck.SetActive(false);
                    }

                    // LandingStatus is written only once the cooldown has expired, then the 5
                    // second cooldown restarts; a panel of type ShuttlePanel leaves the status
                    // unchanged.
                    if (landingTimer <= 0f)
                    {
                        landingTimer = 5f;

                        if (currentPanel == PanelType.LeftPanel)
                        {
                            shuttleMapFeature.LandingStatus = 1;
                        }
                        else if (currentPanel == PanelType.RightPanel)
                        {
                            shuttleMapFeature.LandingStatus = 2;
                        }
                    }
                }
            }
            else
            {
                // When not travelling, a living player is held at the landing spot every frame.
                // The button spring below then runs for every landing status.
                if (CachedArrays.LocalPlayer.PlayerControl == null || CachedArrays.LocalPlayer.PlayerControl.Data.IsDead)
                {
                    return;
                }

                // Status 1 and 2 hold the player on the LeftLanding or RightLanding local
                // position; status 0 leaves the player free.
                switch (shuttleMapFeature.LandingStatus)
                {
                    case 1:
                        CachedArrays.LocalPlayer.PlayerControl.transform.localPosition = shuttleMapFeature.LeftLanding.transform.localPosition;
                        break;

                    case 2:
                        CachedArrays.LocalPlayer.PlayerControl.transform.localPosition = shuttleMapFeature.RightLanding.transform.localPosition;
                        break;
                    default:
                        break;
                }
            }

            // Button spring: with buttonDownDuration 0.3 and a press at 10.0 s, the first frame
            // after 10.3 s restores sprite 0 and clears buttonDown.
            if (buttonDown)
            {
                if (Time.timeSinceLevelLoad - buttonSpringStartTime > buttonDownDuration)
                {
                    buttonDown = false;
                    button.sprite = buttonImages[0];
                    return;
                }
            }
            else if (landingTimer > 0)
            {
                // The cooldown counts down only on frames where the button is not held.
                landingTimer -= Time.deltaTime;
            }
        }

        /// <summary>
        /// The int maps onto PanelType (0 left, 1 shuttle, 2 right). Each side panel checks its own
        /// dock first; when the player is within 0.05 units of neither dock, IsOnLeftSide keeps its
        /// old value, and type 1 skips the check.
        /// </summary>
        public void OpenPanel(int type)
        {
            currentPanel = (PanelType)type;
            if (currentPanel == PanelType.LeftPanel)
            {
                if (VectorFunctions.InRange(CachedArrays.LocalPlayer.PlayerControl.transform, leftPosition, 0.05f))
                {
                    IsOnLeftSide = true;
                }
                else if (VectorFunctions.InRange(CachedArrays.LocalPlayer.PlayerControl.transform, rightPosition, 0.05f))
                {
                    IsOnLeftSide = false;
                }
            }
            else if (currentPanel == PanelType.RightPanel)
            {
                if (VectorFunctions.InRange(CachedArrays.LocalPlayer.PlayerControl.transform, rightPosition, 0.05f))
                {
                    IsOnLeftSide = false;
                }
                else if (VectorFunctions.InRange(CachedArrays.LocalPlayer.PlayerControl.transform, leftPosition, 0.05f))
                {
                    IsOnLeftSide = true;
                }
            }

            panelAnimator.SetBool("Open", true);
        }

        /// <summary>
        /// Shows the pressed sprite, stamps the spring time and plays the sound; it does not start
        /// travel itself.
        /// </summary>
        public void ButtonPressed()
        {
            // A player standing on a dock while not moving, with status 1 or 2, gets no press
            // effect at all.
            if (IsInShuttleDock(new Vector2(CachedArrays.LocalPlayer.PlayerControl.transform.localPosition.x, CachedArrays.LocalPlayer.PlayerControl.transform.localPosition.y)) && !IsMoving)
            {
                if (shuttleMapFeature.LandingStatus == 1)
                {
                    return;
                }

                if (shuttleMapFeature.LandingStatus == 2)
                    return;
            }

            button.sprite = buttonImages[2];
            buttonSpringStartTime = Time.timeSinceLevelLoad;
            buttonDown = true;
            if (audioSource != null)
            {
                audioSource.Play();
            }
        }

        /// <summary>
        /// Only sets the flag; Update reads it to skip the travel branch.
        /// </summary>
        public void TriggerMove()
        {
            IsMoving = true;
        }

        /// <summary>
        /// Does nothing unless the player stands within 0.05 units of ToPosition; otherwise it
        /// clears the landing, shows the deck and arrows, closes the animator and gives back
        /// collisions and input.
        /// </summary>
        public void ClosePanel()
        {
            if (VectorFunctions.InRange(CachedArrays.LocalPlayer.PlayerControl.transform, ToPosition, 0.05f))
            {
                button.sprite = buttonImages[2];
                buttonSpringStartTime = Time.timeSinceLevelLoad;
                buttonDown = true;
                // Status 0 stops Update from pinning the panel and the player to a landing spot.
                shuttleMapFeature.LandingStatus = 0;
                shuttleMapFeature.IsLanded = false;
                if (shuttleMapFeature.SkeldDeck != null)
                {
                    shuttleMapFeature.SkeldDeck.SetActive(true);
                }

                IsMoving = false;
                panelAnimator.SetBool("Open", false);
                if (audioSource != null)
                {
                    audioSource.Stop();
                }

                var arrow = shuttleMapFeature.Hud.ArrowsContainer;
                if (arrow != null)
                    arrow.gameObject.SetActive(true);

                // Null-conditional reads let the unlock steps below be skipped one by one when the
                // player or a part of it is absent.
                var Collider = CachedArrays.LocalPlayer.PlayerControl?.Collider;
                var inputHandler = CachedArrays.LocalPlayer.PlayerControl?.PlayerPhysics.inputHandler;
                var ghostInput = CachedArrays.LocalPlayer.PlayerControl?.PlayerPhysics.ghostInput;
                if (Collider != null)
                    Collider.enabled = true;

                if (inputHandler != null)
                {
                    inputHandler.isMobileJoystickEnable = false;
                    inputHandler.enabled = true;
                }
                if (ghostInput != null)
                {
                    ghostInput.isMobileJoystickEnable = false;
                    ghostInput.enabled = true;
                }
            }
        }

        /// <summary>
        /// Exact dock check: Unity's Vector2 equality tolerates only a tiny difference, so a player
        /// just 0.01 units off a dock does not count.
        /// </summary>
        public bool IsInShuttleDock(Vector2 pos)
        {
            return pos == leftPosition || pos == rightPosition;
        }

        /// <summary>
        /// Looser check than IsInShuttleDock: true within 5 units of either dock, with exactly 5
        /// included.
        /// </summary>
        public bool IsCloseToShuttleInDock(Vector2 pos)
        {
            return Vector2.Distance(pos, leftPosition) <= 5f || Vector2.Distance(pos, rightPosition) <= 5f;
        }

        /// <summary>
        /// Stored as a byte; the member order sets the values 0, 1 and 2 that OpenPanel casts from
        /// its int argument.
        /// </summary>
        public enum PanelType : byte
        {
            LeftPanel,
            ShuttlePanel,
            RightPanel
        }
    }

    /// <summary>
    /// Reports every pair of RaycastInfo values as equal by returning 0.
    /// </summary>
    struct RaycastInfoComparer : IComparer<RaycastInfo>
    {
        public int Compare(RaycastInfo a, RaycastInfo b)
        {
            return 0;
        }
    }
}
