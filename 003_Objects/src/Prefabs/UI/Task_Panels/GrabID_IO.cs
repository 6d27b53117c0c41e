/*
 * Runs a drag-and-drop panel in which an ID card is dragged by mouse, touch or gamepad cursor
 * until this object's trigger meets a collider named for the local player's sabotage state. Update
 * converts the pointer to mainFrame-local units in posX and posY and, while draggingIDCard is set,
 * moves the card to mainFrame.TransformPoint of them. The gamepad path steps a GamepadCursor by 3
 * units and carries the card. On a match the card is released, an object is tweened upward and
 * destroyed through Cleanup, and the task completes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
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
    public class GrabID_IO : TaskPanel, GamepadCursor.IGamepadCursor, GamepadCursor.IGamepadCursorUpdate
    {
        /// <summary>
        /// Its localScale.x turns screen pixels into canvas units in Update and scales every limit
        /// in ClampedDrag.
        /// </summary>
        [SerializeField] private Canvas canvas;
        [SerializeField] private float padding = 20f;

        [SerializeField] private RectTransform mainFrame;

        /// <summary>
        /// Pointer position in mainFrame's local units; Update refreshes it outside press frames,
        /// and on touch only when no touch counted as held.
        /// </summary>
        private float posX, posY;
        
        /// <summary>
        /// Set by PickUpCard and cleared by ReleaseCard; while it is set, Update moves _IDCard
        /// every frame.
        /// </summary>
        private bool draggingIDCard;
        
        private RectTransform dragItemRct;

        /// <summary>
        /// Reparented under _IDCard whenever a drag ends; outside Unlimited mode it is the object
        /// tweened away on a match.
        /// </summary>
        [SerializeField] private GameObject goose;
        [SerializeField] private GameObject _IDCard;
        /// <summary>
        /// Parent that PickUpCard gives the picked object, and the gamepad cursor's start position.
        /// </summary>
        [SerializeField] private GameObject _IDAnchor;

        [SerializeField] private GamepadCursor gamepadCursor;
        
        private Vector2 homePos;
        private Vector2 originalScale;
        
        protected override void Awake()
        {
            base.Awake();
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            // The parent object is destroyed 300 s after each enable, whether or not the task is
            // done.
            Destroy(transform.parent.gameObject, 5f * 60f);
            
            bool chk = _task.IsComplete;
            
            // With a gamepad already present, the cursor is set up now instead of waiting for the
            // connect event.
            if (Gamepad.all.Count > 0)
            {
                OnGamepadConnected();
            }
        }

        private void OnDisable()
        {
            // Removing a handler that was never added leaves the event as it was, so no check for
            // a connected gamepad is needed.
            MiniGameController.GamepadConnected -= OnGamepadConnected;
            MiniGameController.GamepadDisconnected -= OnGamepadDisconnected;
            MiniGameController.GamepadUpdate -= OnGamepadUpdate;
        }
        
        private void Update()
        {
            // Mouse
            if (!_task.IsComplete)
            {
                // Mouse input serves non-handheld devices, and handheld ones in hold mode with a
                // gamepad; the touch branch serves the rest. None of this runs once the task is
                // complete.
                if (SystemInfo.deviceType != DeviceType.Handheld || (GameSettings.HoldMode && Gamepad.all.Count > 0))
                {
                    if (Input.GetMouseButtonDown(0) && _IDCard)
                    {
                        // Only a press over UI is tested, and the first layer-9 hit is picked up;
                        // the analytics call below runs on every press, hit or not.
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

                                PickUpCard(results[n].gameObject);
                                break;
                            }
                        }
                        
                        GameAnalyticsManager.Instance.Track_Task_Minigame("keyCard", "medbay");
                    }
                    else
                    {
                        // Offsets the mouse by mainFrame's scaled anchored position and divides by
                        // the canvas scale: mouse (700, 500), anchored (100, 50) and scale 2 give
                        // (250, 200).
                        posX = (Input.mousePosition.x - mainFrame.anchoredPosition.x * canvas.transform.localScale.x) * (1 / canvas.transform.localScale.x);
                        posY = (Input.mousePosition.y - mainFrame.anchoredPosition.y * canvas.transform.localScale.x) * (1 / canvas.transform.localScale.x);
                    }
                }
                else // Touch
                {
                    Touch t;
                    
                    // Any touch that is neither Began nor Ended sets this, and an Ended touch sets
                    // it only when an earlier touch from index 1 up began this frame.
                    bool touched = false;
                    for (int i = 0; i < Input.touchCount; i++) {
                        // Touch down
                        t = Input.GetTouch(i);
                        
                        if (t.phase == TouchPhase.Began)
                        {
                            // Only a touch that begins over UI is tested, using its finger id and
                            // position.
                            if (EventSystem.current.IsPointerOverGameObject(t.fingerId))
                            {
                                PointerEventData pointerData = new PointerEventData(EventSystem.current)
                                {
                                    pointerId = t.fingerId
                                };

                                pointerData.position = Input.GetTouch (i).position;

                                List<RaycastResult> results = new List<RaycastResult>();
                                EventSystem.current.RaycastAll(pointerData, results);

                                for (int n = 0; n < results.Count; n++)
                                {
                                    if (results[n].gameObject.layer != 9)
                                    {
                                        continue;
                                    }

                                    PickUpCard(results[n].gameObject);
                                    break;
                                }
                            }
                            
                            GameAnalyticsManager.Instance.Track_Task_Minigame("keyCard", "medbay");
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
                    
                    // Positions here come from Input.mousePosition, not from any touch.
                    if (!touched)
                    {
                        posX = (Input.mousePosition.x - mainFrame.anchoredPosition.x * canvas.transform.localScale.x) * (1 / canvas.transform.localScale.x);
                        posY = (Input.mousePosition.y - mainFrame.anchoredPosition.y * canvas.transform.localScale.x) * (1 / canvas.transform.localScale.x);
                    }
                }
                
                if (draggingIDCard)
                {
                    // In hold mode with a gamepad the card follows the cursor instead of the
                    // pointer.
                    if (GameSettings.HoldMode && Gamepad.all.Count > 0)
                    {
                        _IDCard.transform.position = gamepadCursor.transform.position;    
                    }
                    else
                    {
                        // TransformPoint turns the mainFrame-local posX and posY into the world
                        // position the card needs.
                        _IDCard.transform.position = mainFrame.TransformPoint(new Vector3(posX, posY, 0f));
                    }
                }
            }
            else if (Gamepad.all.Count > 0)
            {
                // After completion, Update drives the gamepad cursor itself on each frame and ends
                // a drag once button 0 is let go.
                if (!GameSettings.Instance.IsHolding(0))
                {
                    ReleaseCard(null);
                    gamepadCursor.OnRelease();
                }
                OnGamepadUpdate();
            }
        }

        /// <summary>
        /// Keeps a position inside the frame's outline. y is clamped first; then the corners top
        /// right, bottom right, bottom left and top left act in turn on the running result. Inside
        /// a corner's band the point moves only when its offset from the corner origin is longer
        /// than dist; outside it, x is capped at the corner's edge. Every limit is scaled by the
        /// canvas.
        /// </summary>
        private Vector2 ClampedDrag(Vector3 pos)
        {
            Vector2 newPos = pos;
            
            // With width 1200, padding 20 and scale 1, y stays within −204 to 580, and the top
            // band starts at 580 − 378 = 202.
            newPos.y = Mathf.Clamp(newPos.y, -204f * canvas.transform.localScale.x, (mainFrame.rect.width * 0.5f - padding) * canvas.transform.localScale.x);
            
            // Top Right
            if (newPos.x >= 476f * canvas.transform.localScale.x && newPos.y >= (mainFrame.rect.width * 0.5f - padding - 378) * canvas.transform.localScale.x)
            {
                Vector2 pointDif = new Vector2(newPos.x - 476f * canvas.transform.localScale.x, newPos.y - (mainFrame.rect.width * 0.5f - padding - 378) * canvas.transform.localScale.x);
                Vector2 dist = new Vector2(270f * canvas.transform.localScale.x, 378f * canvas.transform.localScale.x);

                float theta = Mathf.Atan2(pointDif.y, pointDif.x);
                float height = dist.y * (Mathf.Cos(theta) * dist.y / dist.x);
                
                if (pointDif.magnitude > dist.magnitude)
                {
                    newPos.x = 476f * canvas.transform.localScale.x + dist.y * Mathf.Cos(theta) * (dist.x / height);
                    newPos.y = (mainFrame.rect.width * 0.5f - padding - 378) * canvas.transform.localScale.x + height;
                }
            }
            else if (newPos.x >= 476f * canvas.transform.localScale.x)
            {
                newPos.x = 476f * canvas.transform.localScale.x;
            }
            
            // Bottom Right
            if (newPos.x >= -134f * canvas.transform.localScale.x && 
                newPos.y <= -204f * canvas.transform.localScale.x + 55f * canvas.transform.localScale.x)
            {
                Vector2 pointDif = new Vector2(newPos.x + 134f * canvas.transform.localScale.x, 
                    newPos.y + 55f * canvas.transform.localScale.x);
                Vector2 dist = new Vector2(114f * canvas.transform.localScale.x, 149f * canvas.transform.localScale.x);

                float theta = Mathf.Atan2(pointDif.y, pointDif.x);
                float height = dist.y / (Mathf.Cos(theta) * dist.y / dist.x);
                
                if (pointDif.magnitude > dist.magnitude)
                {
                    newPos.x = -134f * canvas.transform.localScale.x + dist.y * Mathf.Cos(theta) * (dist.x / height);
                    newPos.y = -204f * canvas.transform.localScale.x + 55f * canvas.transform.localScale.x + height;
                }
            }
            else if (newPos.x >= -134f * canvas.transform.localScale.x)
            {
                // Trace with those numbers: (500, 300) is in the top-right band with offset (24,
                // 98), shorter than dist (270, 378), so it stays; this cap then sets x to −134,
                // giving (−134, 300).
                newPos.x = -134f * canvas.transform.localScale.x;
            }
            
            // Bottom Left
            if (newPos.x <= -690f * canvas.transform.localScale.x && 
                newPos.y <= -204f * canvas.transform.localScale.x + 28f * canvas.transform.localScale.x)
            {
                Vector2 pointDif = new Vector2(newPos.x + 690f * canvas.transform.localScale.x, 
                    newPos.y + 55f * canvas.transform.localScale.x);
                Vector2 dist = new Vector2(329f * canvas.transform.localScale.x, 152f * canvas.transform.localScale.x);

                float theta = Mathf.Atan2(pointDif.y, pointDif.x);
                float height = dist.y / (Mathf.Cos(theta) * dist.y / dist.x);
                
                if (pointDif.magnitude > dist.magnitude)
                {
                    newPos.x = -690f * canvas.transform.localScale.x + dist.y * Mathf.Cos(theta) * (dist.x / height);
                    newPos.y = -204f * canvas.transform.localScale.x + 55f * canvas.transform.localScale.x + height;
                }
            }
            else if (newPos.x <= -690f * canvas.transform.localScale.x)
            {
                newPos.x = -690f * canvas.transform.localScale.x;
            }
            
            // Top Left
            if (newPos.x <= -690f * canvas.transform.localScale.x && 
                newPos.y >= (mainFrame.rect.width * 0.5f - padding - 378f) * canvas.transform.localScale.x)
            {
                Vector2 pointDif = new Vector2(newPos.x + 690f * canvas.transform.localScale.x, 
                    newPos.y - (mainFrame.rect.width * 0.5f - padding - 378f) * canvas.transform.localScale.x);
                Vector2 dist = new Vector2(329f * canvas.transform.localScale.x, 378f * canvas.transform.localScale.x);

                float theta = Mathf.Atan2(pointDif.y, pointDif.x);
                float height = dist.y / (Mathf.Cos(theta) * dist.y / dist.x);
                
                if (pointDif.magnitude > dist.magnitude)
                {
                    newPos.x = -690f * canvas.transform.localScale.x + dist.y * Mathf.Cos(theta) * (dist.x / height);
                    newPos.y = (mainFrame.rect.width * 0.5f - padding - 378f) * canvas.transform.localScale.x + height;
                }
            }
            else if (newPos.x <= -690f * canvas.transform.localScale.x)
            {
                newPos.x = -690f * canvas.transform.localScale.x;
            }
            
            return newPos;
        }

        /// <summary>
        /// Reparents the hit layer-9 object under _IDAnchor and starts the drag; Update then moves
        /// _IDCard, not the argument.
        /// </summary>
        public void PickUpCard(GameObject item)
        {
            item.transform.SetParent(_IDAnchor.transform);
            dragItemRct = item.GetComponent<RectTransform>();
            draggingIDCard = true;
        }

        /// <summary>
        /// Ends a running drag by putting goose under _IDCard, and with a gamepad present re-runs
        /// OnGamepadConnected. draggingIDCard is cleared first, so OnGamepadConnected's own drag
        /// check does not call back into this method.
        /// </summary>
        public void ReleaseCard(GameObject item)
        {
            if (draggingIDCard)
            {
                goose.transform.SetParent(_IDCard.transform);
                draggingIDCard = false;

                if (Gamepad.all.Count > 0)
                {
                    OnGamepadConnected();    
                }
            }
        }

        /// <summary>The tween that carried the used object away ended: the object is removed.</summary>
        private void Cleanup(GameObject unUsed) => Destroy(unUsed);

        private void OnTriggerEnter2D(Collider2D collider)
        {
            // The expected name follows GetSabotage() for the local player.
            string nameChk = null;
            
            if (PhotonNetwork.LocalPlayer.GetSabotage())
            {
                nameChk = "GooseBlack";
            }
            else
            {
                nameChk = "GoosePlus";
            }
            
            if (collider.gameObject.name == nameChk)
            {
                // The drag is released first. Then, after a 0.5 s delay, an object rises to 500
                // units above the collider over 1 s and is destroyed by Cleanup: the panel's
                // grandparent in Unlimited mode, otherwise goose.
                ReleaseCard(null);
                
                GameObject unUsed;
                
                if (GameSettings.MultipleProps == GameSettings.MultipleObjectMode.Unlimited)
                {
                    unUsed = transform.parent.parent.gameObject;
                }
                else
                {
                    unUsed = goose;
                }
                
                // iTween finds Cleanup by name on this object, so renaming it stops the removal.
                iTween.MoveTo(unUsed, iTween.Hash("delay", 0.5f, "y", collider.gameObject.transform.position.y + 500f, 
                    "easetype", iTween.EaseType.easeOutQuint, 
                    "looptype", iTween.LoopType.none, "time", 1f, "oncomplete", "Cleanup", "oncompletetarget", gameObject, 
                    "oncompleteparams", unUsed));

                CompleteAndClose();
            }
        }

        // Gamepad
        public void OnGamepadConnected()
        {
            MiniGameController.GamepadConnected -= OnGamepadConnected;
            MiniGameController.GamepadDisconnected -= OnGamepadDisconnected;
            MiniGameController.GamepadDisconnected += OnGamepadDisconnected;
            MiniGameController.GamepadUpdate -= OnGamepadUpdate;
            MiniGameController.GamepadUpdate += OnGamepadUpdate;
                
            gamepadCursor.gameObject.SetActive(true);
            gamepadCursor.RetrieveTarget(transform);
                
            if (draggingIDCard)
            {
                ReleaseCard(null);
            }
                
            gamepadCursor.currCanvas = canvas;
            gamepadCursor.MoveCursor(this);
                
            gamepadCursor.SetPosition(gamepadCursor.GetTargetPosition(_IDAnchor.GetComponent<RectTransform>()));
                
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
        /// among the cursor's targets, or ends the drag when there is none; with nothing held it
        /// does nothing.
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
                
                for (int i = 0; i < objectsHit.Count; i++)
                {
                    if (objectsHit[i].gameObject.layer != 9)
                    {
                        continue;
                    }
                        
                    // While the button is held, this pick-up repeats on every call and reparents
                    // the hit object under _IDAnchor each time.
                    if (gamepadCursor.targets.Contains(objectsHit[i].gameObject))
                    {
                        PickUpCard(objectsHit[i].gameObject);
                        resChk = true;
                        break;
                    }
                }
                    
                // Holding with no target under the cursor releases the cursor and ends the drag,
                // and ReleaseCard then re-runs OnGamepadConnected.
                if (!resChk)
                {
                    gamepadCursor.OnRelease();
                    ReleaseCard(null);
                }
                    
                // Slide cursor
                if (GameSettings.Instance.IsHolding(0) && draggingIDCard)
                {
                    // Each stick axis moves the cursor a fixed 3 units by its sign alone, so a
                    // push up and left gives (−3, 3) per call.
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
                        
                    // The cursor snaps to GetTargetPosition of its own rect, and the card is
                    // placed at the result.
                    gamepadCursor.SetPosition(gamepadCursor.GetTargetPosition((RectTransform) gamepadCursor.transform));
                    _IDCard.transform.position = gamepadCursor.transform.position;  
                }
            }
        }
    }
}
