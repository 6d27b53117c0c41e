/*
 * Runs a drag-and-drop panel in which the player lifts a battery and drops it on a target, using
 * mouse, touch or a gamepad cursor. Update turns the pointer into canvas units in posX and posY
 * and, while draggingBattery is set, places the battery there; the gamepad path steps a
 * GamepadCursor and carries the battery with it. Ending a drag returns the battery to its anchor
 * and tweens an object upward to be destroyed. A trigger hit by the correctly named collider
 * completes the task, flashes the lid and, after 2.5 s, moves the frame under targetAnchor.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using Photon.Pun;
using Prefabs.UI.Task_Panels.Common;
using Data;
using Objects;
using TouchPhase = UnityEngine.TouchPhase;

namespace Prefabs.UI.Task_Panels
{
    public class GetBattery_IO : TaskPanel, GamepadCursor.IGamepadCursor, GamepadCursor.IGamepadCursorUpdate
    {
        [SerializeField] private GameObject lid;
        /// <summary>
        /// Tinted green and back by c_SuccessFlash.
        /// </summary>
        [SerializeField] private Image lidSprite;
        private Animator lidAnim;

        /// <summary>
        /// Its localScale.x converts between screen pixels and canvas units in Update and
        /// ClampedDrag.
        /// </summary>
        [SerializeField] private Canvas canvas;
        /// <summary>
        /// Inset subtracted from half of mainFrame's width to form ClampedDrag's top bound.
        /// </summary>
        [SerializeField] private float padding = 20f;

        [SerializeField] private RectTransform mainFrame;

        /// <summary>
        /// Pointer position in canvas units relative to mainFrame; Update refreshes it only outside
        /// press frames.
        /// </summary>
        private float posX, posY;
        
        /// <summary>
        /// Set by PickUpBattery and cleared by ReleaseBattery; while it is set, Update moves the
        /// battery every frame.
        /// </summary>
        private bool draggingBattery;
        
        private RectTransform dragItemRct;

        [SerializeField] private GameObject battery;
        /// <summary>
        /// Destroyed on a target hit; Unity then treats it as null, which blocks the pick-up checks
        /// that test it.
        /// </summary>
        private Rigidbody2D batteryBody;
        
        [SerializeField] private GameObject pouchBlack;
        [SerializeField] private GameObject pouch;
        private EdgeCollider2D pouchCollider;
        
        /// <summary>
        /// Parent the battery returns to on release; the gamepad cursor starts 100 units above it.
        /// </summary>
        [SerializeField] private GameObject batteryAnchor;
        /// <summary>
        /// ParentChange moves mainFrame under this and halves its scale.
        /// </summary>
        [SerializeField] private Transform targetAnchor;

        [SerializeField] private GamepadCursor gamepadCursor;
        
        private Vector2 homePos;
        
        /// <summary>
        /// Set by ParentChange and reset in OnEnable; while it is set, Update counts mainFrame's
        /// anchored offset at half.
        /// </summary>
        private bool parentSwitched;

        /// <summary>Whether the panel may be closed (cleared when the lid is shut).</summary>
        private bool canClose = true;
        
        protected override void Awake()
        {
            base.Awake();
            
            lidAnim = lid.GetComponent<Animator>();
            batteryBody = battery.GetComponent<Rigidbody2D>();
            pouchCollider = pouch.GetComponent<EdgeCollider2D>();
            pouchCollider.enabled = false;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            
            // The parent object is destroyed 300 s after each enable, whether or not the task is
            // done, and each enable schedules another destruction.
            Destroy(transform.parent.gameObject, 5f * 60f);
            
            // A finished task reopens with the lid open and the battery pushed away from the
            // pointer's side: on a 1920-pixel screen a pointer at x = 1000 is right of 960 and
            // gets velocity (-1, -0.25).
            bool chk = _task.IsComplete;
            lidAnim.SetBool("LidOpened", chk);

            if (chk)
            {
                // Mouse
                if (SystemInfo.deviceType != DeviceType.Handheld)
                {
                    if (Input.mousePosition.x > Screen.width / 2)
                    {
                        batteryBody.velocity = new Vector2(-1f, -0.25f);
                    }
                    else
                    {
                        batteryBody.velocity = new Vector2(1f, -0.25f);
                    }
                }
                // Touch
                else
                {
                    if (Input.mousePosition.x > Screen.width / 2)
                    {
                        batteryBody.velocity = new Vector2(-1f, -0.25f);
                    }
                    else
                    {
                        batteryBody.velocity = new Vector2(1f, -0.25f);
                    }
                }
                
                // The first child of pouchBlack is raised to childCount × 50 and moved last, so
                // with three children it goes to y = 150; as the last sibling it draws above the
                // others, and each such opening moves the next child to the end.
                pouchBlack.transform.GetChild(0).transform.localPosition = new Vector3(0f, pouchBlack.transform.childCount * 50f, 0f);
                pouchBlack.transform.GetChild(0).SetAsLastSibling();
                pouchBlack.SetActive(true);
            }
            
            homePos = mainFrame.anchoredPosition;
            // The frame starts unswitched on each opening, so Update uses the full anchored
            // offset.
            parentSwitched = false;
            
            
            // Gamepad
            if (Gamepad.all.Count > 0)
            {
                // With a gamepad already present, the cursor is set up at once instead of waiting
                // for MiniGameController's connect event.
                OnGamepadConnected();
            }
        }

        private void OnDisable()
        {
            // Removing a handler that was never added leaves the event unchanged, so no gamepad
            // check is needed here.
            MiniGameController.GamepadConnected -= OnGamepadConnected;
            MiniGameController.GamepadDisconnected -= OnGamepadDisconnected;
            MiniGameController.GamepadUpdate -= OnGamepadUpdate;
        }

        private void Update()
        {
            // Pointer input is read only while the task is open. The mouse branch serves
            // non-handheld devices, and handheld ones in hold mode with a gamepad; the touch
            // branch serves the rest.
            if (!_task.IsComplete)
            {
                // Mouse
                if (SystemInfo.deviceType != DeviceType.Handheld || (GameSettings.HoldMode && Gamepad.all.Count > 0))
                {
                    // Mouse down
                    if (Input.GetMouseButtonDown(0) && batteryBody)
                    {
                        // Only a press over UI is tested: every UI hit at the mouse is gathered
                        // and the first on layer 9 is picked up. The analytics call below runs on
                        // every press, hit or not.
                        if (EventSystem.current.IsPointerOverGameObject())
                        {
                            PointerEventData pointerData = new PointerEventData(EventSystem.current)
                            {
                                pointerId = -1
                            };

                            pointerData.position = Input.mousePosition;

                            List<RaycastResult> results = new List<RaycastResult>();
                            EventSystem.current.RaycastAll(pointerData, results);

                            for (int n = 0; n < results.Count; n++)
                            {
                                if (results[n].gameObject.layer != 9)
                                {
                                    continue;
                                }

                                PickUpBattery(results[n].gameObject);
                                break;
                            }
                        }
                        
                        GameAnalyticsManager.Instance.Track_Task_Minigame("oxygenCanister", "engineering");
                    }
                    else
                    {
                        if (!parentSwitched)
                        {
                            // Screen pixels to canvas units relative to mainFrame: with mouse x =
                            // 800, anchored x = 100 and scale 2, posX = (800 − 200) / 2 = 300. The
                            // x scale serves both axes.
                            posX = (Input.mousePosition.x - mainFrame.anchoredPosition.x * canvas.transform.localScale.x) * (1 / canvas.transform.localScale.x);
                            posY = (Input.mousePosition.y - mainFrame.anchoredPosition.y * canvas.transform.localScale.x) * (1 / canvas.transform.localScale.x);
                        }
                        else
                        {
                            // After ParentChange the anchored offset counts at half, so the same
                            // numbers give (800 − 100) / 2 = 350.
                            posX = (Input.mousePosition.x - mainFrame.anchoredPosition.x / 2f * canvas.transform.localScale.x) * (1 / canvas.transform.localScale.x);
                            posY = (Input.mousePosition.y - mainFrame.anchoredPosition.y / 2f * canvas.transform.localScale.x) * (1 / canvas.transform.localScale.x);
                        }
                    }
                }
                // Touch
                else
                {
                    Touch t;
                    
                    // Any touch that is neither Began nor Ended sets this, and an Ended touch sets
                    // it only when an earlier touch from index 1 up began this frame; posX and
                    // posY are refreshed only when it stays false.
                    bool touched = false;
                    for (int i = 0; i < Input.touchCount; i++) {
                        // Touch down
                        t = Input.GetTouch(i);
                        
                        if (t.phase == TouchPhase.Began)
                        {
                            // As with the mouse, only a touch that begins over UI is tested, using
                            // its finger id and position.
                            if (EventSystem.current.IsPointerOverGameObject(t.fingerId))
                            {
                                PointerEventData pointerData = new PointerEventData(EventSystem.current)
                                {
                                    pointerId = t.fingerId
                                };

                                pointerData.position = Input.GetTouch (i).position;

                                List<RaycastResult> results = new List<RaycastResult>();
                                EventSystem.current.RaycastAll(pointerData, results);
                                Debug.Log("Hello!");
                                for (int n = 0; n < results.Count; n++)
                                {
                                    if (results[n].gameObject.layer != 9)
                                    {
                                        continue;
                                    }

                                    Debug.Log("Hello 2!");
                                    PickUpBattery(results[n].gameObject);
                                    break;
                                }
                            }
                            
                            GameAnalyticsManager.Instance.Track_Task_Minigame("oxygenCanister", "engineering");
                        }
                        // Touch up
                        else if (t.phase == TouchPhase.Ended)
                        {
                            // Error for less than 0d (values i < 0) so added the function which automatically skips when i = 0
                            for (int j = i - 1; j > 0; j--)
                            {
                                if (Input.GetTouch(j).phase == TouchPhase.Began)
                                {
                                    t = Input.GetTouch(j);
                                    touched = true;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            touched = true;
                        }
                    }
                    
                    // These positions come from Input.mousePosition, not from any touch.
                    if (!touched)
                    {
                        if (!parentSwitched)
                        {
                            posX = (Input.mousePosition.x - mainFrame.anchoredPosition.x * canvas.transform.localScale.x) * (1 / canvas.transform.localScale.x);
                            posY = (Input.mousePosition.y - mainFrame.anchoredPosition.y * canvas.transform.localScale.x) * (1 / canvas.transform.localScale.x);
                        }
                        else
                        {
                            posX = (Input.mousePosition.x - mainFrame.anchoredPosition.x / 2f * canvas.transform.localScale.x) * (1 / canvas.transform.localScale.x);
                            posY = (Input.mousePosition.y - mainFrame.anchoredPosition.y / 2f * canvas.transform.localScale.x) * (1 / canvas.transform.localScale.x);
                        }
                    }
                }

                // In hold mode with a gamepad the battery follows the cursor; otherwise it is
                // placed at posX, posY with its velocity zeroed, so the Rigidbody2D does not carry
                // it between frames.
                if (draggingBattery)
                {
                    if (GameSettings.HoldMode && Gamepad.all.Count > 0)
                    {
                        batteryBody.transform.position = gamepadCursor.transform.position;    
                    }
                    else
                    {
                        batteryBody.transform.position = new Vector3(posX, posY, 0f);
                        batteryBody.velocity = new Vector2(0f, 0f);
                    }
                }
            }
            else if (Gamepad.all.Count > 0)
            {
                // Once the task is done, Update drives the gamepad cursor itself on each frame and
                // ends any drag as soon as button 0 is let go.
                if (!GameSettings.Instance.IsHolding(0))
                {
                    ReleaseBattery(null);
                    gamepadCursor.OnRelease();
                }
                OnGamepadUpdate();
            }
        }

        public void OnClickLid()
        {
            // Clicking a lid that is already closed does nothing.
            if (lidAnim.GetBool("LidOpened"))
            {
                lidAnim.SetBool("LidOpened", false);
                canClose = false;
            }
        }

        /// <summary>
        /// Keeps a position inside the frame's outline. y is clamped first; then the corners top
        /// right, bottom right, bottom left and top left act in turn on the running result. Inside
        /// a corner's band the point moves only when its offset from the corner origin is longer
        /// than dist; outside the band, x is capped at the corner's edge.
        /// </summary>
        private Vector2 ClampedDrag(Vector3 pos)
        {
            Vector2 newPos = pos;
            
            // With mainFrame 1200 wide, padding 20 and scale 1, y is kept within −173 to 580, and
            // the top corners' band starts at 580 − 438 = 142.
            newPos.y = Mathf.Clamp(newPos.y, -173f, (mainFrame.rect.width * 0.5f - padding) * canvas.transform.localScale.x);
            
            // Top Right
            if (newPos.x >= 22f && newPos.y >= (mainFrame.rect.width * 0.5f - padding - 438f) * canvas.transform.localScale.x)
            {
                Vector2 pointDif = new Vector2(newPos.x - 22f, newPos.y - (mainFrame.rect.width * 0.5f - padding - 438f) * canvas.transform.localScale.x);
                Vector2 dist = new Vector2(224f, 438f);

                float theta = Mathf.Atan2(pointDif.y, pointDif.x);
                float height = dist.y * (Mathf.Cos(theta) * dist.y / dist.x);
                
                if (pointDif.magnitude > dist.magnitude)
                {
                    newPos.x = 22f + dist.y * Mathf.Cos(theta) * (dist.x / height);
                    newPos.y = (mainFrame.rect.width * 0.5f - padding - 438f) * canvas.transform.localScale.x + height;
                }
            }
            else if (newPos.x >= 22f)
            {
                // Trace with those numbers: (30, 0) is below the top band, so x is capped at 22;
                // the bottom-right else branch then caps any x of −80 or more at −80, giving (−80,
                // 0).
                newPos.x = 22f;
            }
            
            // Bottom Right
            if (newPos.x >= -80f && newPos.y <= -173f + 35f * canvas.transform.localScale.x)
            {
                Vector2 pointDif = new Vector2(newPos.x + 80f, newPos.y + 35f);
                Vector2 dist = new Vector2(102f, 208f);

                float theta = Mathf.Atan2(pointDif.y, pointDif.x);
                float height = dist.y / (Mathf.Cos(theta) * dist.y / dist.x);
                
                if (pointDif.magnitude > dist.magnitude)
                {
                    newPos.x = -80f + dist.y * Mathf.Cos(theta) * (dist.x / height);
                    newPos.y = -173f + 35f * canvas.transform.localScale.x + height;
                }
            }
            else if (newPos.x >= -80f)
            {
                newPos.x = -80f;
            }
            
            // Bottom Left
            if (newPos.x <= -868f && newPos.y <= -173f + 35f * canvas.transform.localScale.x)
            {
                Vector2 pointDif = new Vector2(newPos.x + 868f, newPos.y + 35f);
                Vector2 dist = new Vector2(-229f, 233f);

                float theta = Mathf.Atan2(pointDif.y, pointDif.x);
                float height = dist.y / (Mathf.Cos(theta) * dist.y / dist.x);
                
                if (pointDif.magnitude > dist.magnitude)
                {
                    newPos.x = -868f + dist.y * Mathf.Cos(theta) * (dist.x / height);
                    newPos.y = -173f + 35f * canvas.transform.localScale.x + height;
                }
            }
            else if (newPos.x <= -868f)
            {
                // The left corners work the same way around x = −868, with a negative dist.x.
                newPos.x = -868f;
            }
            
            // Top Left
            if (newPos.x <= -868f && newPos.y >= (mainFrame.rect.width * 0.5f - padding - 438f) * canvas.transform.localScale.x)
            {
                Vector2 pointDif = new Vector2(newPos.x + 868f, newPos.y - (mainFrame.rect.width * 0.5f - padding - 438f) * canvas.transform.localScale.x);
                Vector2 dist = new Vector2(-229f, 438f);

                float theta = Mathf.Atan2(pointDif.y, pointDif.x);
                float height = dist.y / (Mathf.Cos(theta) * dist.y / dist.x);
                
                if (pointDif.magnitude > dist.magnitude)
                {
                    newPos.x = -868f + dist.y * Mathf.Cos(theta) * (dist.x / height);
                    newPos.y = (mainFrame.rect.width * 0.5f - padding - 438f) * canvas.transform.localScale.x + height;
                }
            }
            else if (newPos.x <= -868f)
            {
                newPos.x = -868f;
            }
            
            return newPos;
        }

        /// <summary>
        /// Reparents the hit layer-9 object under mainFrame and starts the drag; Update then moves
        /// batteryBody, not the argument.
        /// </summary>
        public void PickUpBattery(GameObject item)
        {
            item.transform.SetParent(mainFrame);
            dragItemRct = item.GetComponent<RectTransform>();
            
            draggingBattery = true;
        }

        /// <summary>
        /// Does nothing unless a drag is running. Each release that ends one sends an object 400
        /// units up over 1 s after a 0.5 s delay and then destroys it through Cleanup: the panel's
        /// grandparent in Unlimited mode, otherwise the battery.
        /// </summary>
        public void ReleaseBattery(GameObject item)
        {
            if (draggingBattery)
            {
                batteryBody.transform.SetParent(batteryAnchor.transform);
                draggingBattery = false;
                
                GameObject unUsed;
    
                if (GameSettings.MultipleProps == GameSettings.MultipleObjectMode.Unlimited)
                {
                    unUsed = transform.parent.parent.gameObject;
                }
                else
                {
                    unUsed = batteryBody.gameObject;
                }
                
                // iTween calls Cleanup by name on this object with unUsed as its argument, so
                // renaming Cleanup stops the removal.
                iTween.MoveTo(unUsed, iTween.Hash("delay", 0.5f, "y", batteryBody.transform.position.y + 400f, "easetype", iTween.EaseType.easeOutQuint, 
                    "looptype", iTween.LoopType.none, "time", 1f, "oncomplete", "Cleanup", "oncompletetarget", gameObject, 
                    "oncompleteparams", unUsed));
            }
        }

        public void HitTarget()
        {
            StartCoroutine(c_SuccessFlash());
        }

        private void OnTriggerEnter2D(Collider2D collider)
        {
            string nameChk = "";

            // The target name follows GetSabotage() for the local player, so each state matches
            // only its own collider.
            if (PhotonNetwork.LocalPlayer.GetSabotage())
            {
                nameChk = "BlackBattery";
            }
            else
            {
                nameChk = "BatteryPlus";
            }

            if (collider.gameObject.name == nameChk)
            {
                // Destroy takes effect at the end of the frame, so ReleaseBattery below can still
                // read batteryBody's transform; after that batteryBody counts as null and the
                // mouse and gamepad can no longer pick the battery up.
                Destroy(batteryBody);
                battery.GetComponent<ParticleSystem>().Play();
                battery.transform.GetChild(0).gameObject.SetActive(true);

                CompleteAndClose();
                HitTarget();
                ReleaseBattery(null);
                
                // Skipped once ParentChange has finished.
                if (!parentSwitched)
                {
                    StartCoroutine(ParentChange());
                }
            }
        }

        /// <summary>The lid flashes green three times for a success.</summary>
        private IEnumerator c_SuccessFlash()
        {
            // Each pass takes 0.2 s, so the flash lasts 0.6 s and ends on white.
            for (int i = 0; i < 3; i++)
            {
                lidSprite.color = Color.green;
                yield return new WaitForSeconds(0.1f);
                lidSprite.color = Color.white;
                yield return new WaitForSeconds(0.1f);
            }
        }

        /// <summary>The tween that carried the used object away ended: the object is removed.</summary>
        private void Cleanup(GameObject unUsed) => Destroy(unUsed);

        private IEnumerator ParentChange()
        {
            // SetParent keeps mainFrame's world position, and halving the anchor's scale (1
            // becomes 0.5) then shrinks the frame toward the anchor; Update afterwards uses the
            // halved anchored offset.
            yield return new WaitForSeconds(2.5f);
            mainFrame.SetParent(targetAnchor);
            targetAnchor.localScale /= 2f;

            parentSwitched = true;
            
            StopCoroutine(ParentChange());
        }
        
        // Gamepad
        public void OnGamepadConnected()
        {
            MiniGameController.GamepadConnected -= OnGamepadConnected;
            MiniGameController.GamepadDisconnected += OnGamepadDisconnected;
            MiniGameController.GamepadUpdate += OnGamepadUpdate;
                
            gamepadCursor.gameObject.SetActive(true);
            gamepadCursor.RetrieveTarget(transform);
                
            // Ending the drag goes through ReleaseBattery, which also tweens an object away.
            if (draggingBattery)
            {
                ReleaseBattery(null);
            }
                
            gamepadCursor.currCanvas = canvas;
            gamepadCursor.MoveCursor(this);
                
            gamepadCursor.SetPosition(gamepadCursor.GetTargetPosition(batteryAnchor.GetComponent<RectTransform>())
                + new Vector2(0f, 100f));
                
            gamepadCursor.FreeCursor();
        }

        public void OnGamepadDisconnected(bool closingPanel)
        {
            // The coroutine runs on this panel, so it stops if the panel is deactivated.
            StartCoroutine(MiniGameController.c_GamepadFix());
            // Re-arming the connect handler lets a reconnect run OnGamepadConnected again.
            MiniGameController.GamepadConnected += OnGamepadConnected;
            MiniGameController.GamepadDisconnected -= OnGamepadDisconnected;
            MiniGameController.GamepadUpdate -= OnGamepadUpdate;
                
            gamepadCursor.gameObject.SetActive(false);
            gamepadCursor.BackCursor(mainFrame);
        }

        /// <summary>
        /// Raycasts the UI at the cursor. While button 0 is held, it picks up the first layer-9 hit
        /// that is among the cursor's targets, provided the battery body still exists; with nothing
        /// held it does nothing.
        /// </summary>
        public void OnGamepadUpdate()
        {
            PointerEventData cursor = new PointerEventData(EventSystem.current);
            List<RaycastResult> objectsHit = new List<RaycastResult>();
                
            // Retrieve cursor
            cursor.position = gamepadCursor.transform.position;
                
            // Raycast to store data into objectsHit
            EventSystem.current.RaycastAll(cursor, objectsHit);
                
            if (GameSettings.Instance.IsHolding(0))
            {
                bool resChk = false;
                
                    
                // Keyboard
                for (int i = 0; i < objectsHit.Count; i++)
                {
                    if (objectsHit[i].gameObject.layer != 9)
                    {
                        continue;
                    }
                        
                    // While the button is held, this pick-up repeats on every call and reparents
                    // the hit object each time.
                    if (gamepadCursor.targets.Contains(objectsHit[i].gameObject) && batteryBody)
                    {
                        PickUpBattery(objectsHit[i].gameObject);
                        resChk = true;
                        break;
                    }
                }
                    
                // Holding button 0 with no target under the cursor releases the cursor and ends
                // any drag, which tweens an object away.
                if (!resChk)
                {
                    gamepadCursor.OnRelease();
                    ReleaseBattery(null);
                }
                    
                // Slide cursor
                if (GameSettings.Instance.IsHolding(0) && draggingBattery)
                {
                    // Each stick axis moves the cursor a fixed 3 units by its sign alone, so a
                    // slight push up and right gives (3, 3) per call.
                    Vector2 newPos = new Vector2();
                        
                    // Up
                    if (MenuController.Instance.GamepadInputActions.Gameplay.MoveY.ReadValue<float>() > 0f)
                    {
                        newPos.y = 3f;
                    }
                    // Down
                    else if (MenuController.Instance.GamepadInputActions.Gameplay.MoveY.ReadValue<float>() < 0f)
                    {
                        newPos.y = -3f;
                    }
                        
                    // Right
                    if (MenuController.Instance.GamepadInputActions.Gameplay.MoveX.ReadValue<float>() > 0f)
                    {
                        newPos.x = 3f;
                    }
                    // Left
                    else if (MenuController.Instance.GamepadInputActions.Gameplay.MoveX.ReadValue<float>() < 0f)
                    {
                        newPos.x = -3f;
                    }
                        
                    gamepadCursor.transform.position += (Vector3) newPos;
                        
                    // The cursor snaps to GetTargetPosition of its own rect, and the battery is
                    // placed at the result.
                    gamepadCursor.SetPosition(gamepadCursor.GetTargetPosition((RectTransform) gamepadCursor.transform));
                    batteryBody.transform.position = gamepadCursor.transform.position;  
                }
            }
        }
    }
}
