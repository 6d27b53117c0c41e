/*
 * Runs an intercom repair panel. The player drags a plug with the mouse, and letting go while a
 * socket is registered through SetSocket snaps the plug in and marks the intercom fixed. On
 * enable, a boot coroutine steps through the screen text, signs the user in and waits for a login,
 * starting a guest session if the task times out. Once the intercom is fixed and the user is
 * logged in, the broadcast button runs Broadcasting, which plays two sounds at the player, sends
 * two chat clues chosen by the current task and completes the task. Gamepad hooks swap button
 * prompts, show the cursor and highlight nearby objects.
 */
using System;
using System.Collections;
using Coffee.UIEffects;
using static GamepadCursor;
using Managers;
using Prefabs.UI.Task_Panels.Common;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels
{
    public class IntercomRepair_IO : TaskPanel, IGamepadCursor, IGamepadCursorUpdate
    {
        #region Variables

        [Header("Intercom Repair")] [SerializeField]
        private GameObject plug;

        [SerializeField] private GameObject cord;
        [SerializeField] private Canvas canvas;
        /// <summary>
        /// Factor by which ClampedDrag pushes the dragged plug further from pluggedInPos on each
        /// axis.
        /// </summary>
        [SerializeField] private float padding;

        [SerializeField] private RectTransform mainFrame;

        [SerializeField] private GameObject lowerSocket;
        [SerializeField] private GameObject upperSocket;
        /// <summary>
        /// Set by SetSocket and cleared by ReleaseSocket; ReleasePlug reads it to decide whether
        /// the plug snaps into a socket or returns to its start.
        /// </summary>
        private GameObject activeSocket;

        [SerializeField] private TextMeshProUGUI screenText;
        [SerializeField] private GamepadCursor gamepadCursor;
        [SerializeField] public AudioClip[] sfx;

        [SerializeField] private Sprite[] buttonSprites;

        /// <summary>
        /// Reference point for ClampedDrag's padding, moved on each release to where the plug comes
        /// to rest.
        /// </summary>
        private Vector2 pluggedInPos;
        private float posX;
        private float posY;
        private float angle;

        private RectTransform dragItemRct;
        private Vector2 plugPos;
        private bool draggingPlug;
        /// <summary>
        /// Set when the plug is released into a socket; ButtonPressed refuses to broadcast until it
        /// is true.
        /// </summary>
        public bool isFixed;
        /// <summary>
        /// True while a broadcast runs, so ButtonPressed cannot start a second one.
        /// </summary>
        public bool hasBroadcasted;

        /// <summary>How near the gamepad cursor an object must be to be highlighted.</summary>
        [SerializeField] private float parameterEffectRadius = 50f;

        /// <summary>The task the panel belongs to (found from the panel's parent up).</summary>
        private TaskController taskController => transform.parent.GetComponentInParent<TaskController>();

        #endregion

        #region Unity Functions

        protected override void OnEnable()
        {
            base.OnEnable();

            // Registers this panel for the cursor callbacks below.
            gamepadCursor.ConnectToTask(this);

            plug.GetComponent<Image>().enabled = true;
            plug.GetComponent<CanvasGroup>().blocksRaycasts = true;
            cord.SetActive(false);
            lowerSocket.SetActive(false);
            upperSocket.SetActive(false);
            
            screenText.SetText("Booting Up");
            
            GetComponentInChildren<UIGradient>().enabled = true;

            // The cursor stays hidden until OnGamepadConnected shows it.
            gamepadCursor.gameObject.SetActive(false);
            gameObject.transform.Find("SlideIn").gameObject.SetActive(true);
            AudioManager.instance.PlaySFX(sfx[2], 23f, .4f, false);
            StartCoroutine(BootingUp());
        }

        /// <summary>
        /// Coroutines stop when the object is deactivated, so an interrupted broadcast never clears
        /// hasBroadcasted itself; it is reset here. The boot text and SlideIn are also restored for
        /// the next enable.
        /// </summary>
        private void OnDisable()
        {
            hasBroadcasted = false;
            
            screenText.text = "Booting Up";
            
            gameObject.transform.Find("SlideIn").gameObject.SetActive(true);    
            AudioManager.instance.StopSFX();
        }
        
        /// <summary>
        /// Puts the plug back at its off-screen start and makes that start the padding reference.
        /// </summary>
        public void ResetIO()
        {
            plug.GetComponent<RectTransform>().localPosition = new Vector3(-437, -217, 0);
            pluggedInPos = new Vector2(-437, -217);
            hasBroadcasted = false;
        }

        #endregion

        #region Repair Functions

        /// <summary>
        /// Each frame: handle a release, move the plug while it is dragged, then try to pick it up
        /// while the left button is held.
        /// </summary>
        private void Update()
        {
            // Drag plug back
            if (Input.GetMouseButtonUp(0))
            {
                // Runs on any left-button release, even when nothing is being dragged.
                ReleasePlug();
            }

            if (draggingPlug)
            {
                Vector2 pos = new Vector2();
                RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform,
                    Input.mousePosition, canvas.worldCamera,
                    out pos);

                // The mouse point is converted to canvas-local space before clamping, so the
                // clamp bounds apply to that local value.
                dragItemRct.anchoredPosition = ClampedDrag(pos);
            }

            //Pick up plug
            if (!Input.GetMouseButton(0)) return;

            // The UI raycast is repeated every frame the button is held, and only the first hit is
            // tested against the plug.
            var raycastResults = PerformRaycastAgainstUI();

            if (raycastResults.Count <= 0) return;

            var gObj = raycastResults[0].gameObject;
            if (gObj.Equals(plug))
            {
                PickUpPlug(gObj);
            }
        }
        
        /// <summary>
        /// Pushes the point away from pluggedInPos by padding times its offset on each axis, then
        /// clamps it to the frame. For example, with pluggedInPos (-437, -217), pos (-300, -100)
        /// and padding 0.1, x becomes -286.3 and y becomes -88.3; x is then clamped to -148.5.
        /// </summary>
        private Vector2 ClampedDrag(Vector3 pos)
        {
            float cordXPadding;
            float cordYPadding;

            //Calculate padding
            if (pos.x > pluggedInPos.x && pos.y > pluggedInPos.y)
            {
                //Right, Top
                cordXPadding = (pos.x - pluggedInPos.x) * padding;
                cordYPadding = (pos.y - pluggedInPos.y) * padding;
                pos.x += cordXPadding;
                pos.y += cordYPadding;
            }
            else if (pos.x < pluggedInPos.x && pos.y > pluggedInPos.y)
            {
                //Left, Top
                cordXPadding = (pluggedInPos.x - pos.x) * padding;
                cordYPadding = (pos.y - pluggedInPos.y) * padding;
                pos.x -= cordXPadding;
                pos.y += cordYPadding;
            }
            else if (pos.x < pluggedInPos.x && pos.y < pluggedInPos.y)
            {
                //Left, Bottom
                cordXPadding = (pluggedInPos.x - pos.x) * padding;
                cordYPadding = (pluggedInPos.y - pos.y) * padding;
                pos.x -= cordXPadding;
                pos.y -= cordYPadding;
            }
            else if (pos.x > pluggedInPos.x && pos.y < pluggedInPos.y)
            {
                //Right, Bottom
                cordXPadding = (pos.x - pluggedInPos.x) * padding;
                cordYPadding = (pluggedInPos.y - pos.y) * padding;
                pos.x += cordXPadding;
                pos.y -= cordYPadding;
            }

            //Clamp to frame
            if (pos.x > 137) pos.x = 137;
            else if (pos.x < -148.5f) pos.x = -148.5f;

            if (pos.y > 110.5f)
                pos.y = 110.5f;
            else if (pos.y < -209) pos.y = -209;

            var rectPos = new Vector2(pos.x, pos.y);

            return rectPos;
        }

        /// <summary>
        /// Remembers which rect to move and starts dragging; Update moves it from the next frame
        /// on.
        /// </summary>
        public void PickUpPlug(GameObject item)
        {
            dragItemRct = item.GetComponent<RectTransform>();
            draggingPlug = true;
            AudioManager.instance.PlaySFX(sfx[3], 4f, .4f, false);
        }

        /// <summary>
        /// Ends the drag and snaps the plug to a socket's fixed spot or back to its start; both
        /// paths update pluggedInPos.
        /// </summary>
        public void ReleasePlug()
        {
            //Return drag to default pos
            draggingPlug = false;

            if (activeSocket != null)
            {
                // Plugged in, the intercom is repaired.
                isFixed = true;

                // Sockets are matched by exact object name, so renaming them in the scene breaks
                // the snap.
                if (activeSocket.gameObject.name == "Upper Socket")
                {
                    plug.GetComponent<RectTransform>().anchoredPosition = new Vector3(-412.01f, 178f, 0f);
                    pluggedInPos = new Vector2(-412.01f, 178f);
                }

                if (activeSocket.gameObject.name == "Lower Socket")
                {
                    plug.GetComponent<RectTransform>().anchoredPosition = new Vector3(-405.637f, -187.496f, 0f);
                    pluggedInPos = new Vector2(-405.637f, -187f);
                }
            }
            else
            {
                plug.GetComponent<RectTransform>().localPosition = new Vector3(-437, -217, 0); //Way off screen
                pluggedInPos = new Vector2(-437, -217);
            }
        }

        public void SetSocket(GameObject x)
        {
            activeSocket = x;
        }

        public void ReleaseSocket()
        {
            activeSocket = null;
        }

        #endregion

        #region WarpSequence

        /// <summary>
        /// Shows two timed boot messages, signs in, waits for login to be initialized, then waits
        /// for a login or a task timeout before showing the final prompt.
        /// </summary>
        private IEnumerator BootingUp()
        {
            yield return new WaitForSeconds(2.8f);

            screenText.SetText("Initializing Network");
            yield return new WaitForSeconds(2.8f);

            screenText.SetText("Complete.\nAwaiting Username and Passkey");

            UserData.Instance.SignIn();

            // Sees if login is enabled
            while (!UserData.Instance.GetIsLoginInit()) yield return null;

            var taskController = transform.parent.GetComponentInParent<TaskController>();

            // Waits for the player to log in
            while (!UserData.Instance.GetIsLoggedIn())
            {
                // A task timeout ends the wait with a guest session instead of a login.
                if (taskController.isTaskTimeOut)
                {
                    UserData.Instance.StartGuestSession();
                    break;
                }

                yield return null;
            }

            screenText.SetText("New Coordinates: Task Number \n and Time the Warp Will Drive You To\n");
        }

        #endregion
        #region Broadcast

        /// <summary>
        /// The broadcast button: once the intercom is plugged in and signed in, a press broadcasts
        /// the clues (not again while a broadcast runs), which completes the task.
        /// </summary>
        public void ButtonPressed()
        {
            if (!isFixed || hasBroadcasted || !UserData.Instance.GetIsLoggedIn())
                return;

            StartCoroutine(Broadcasting());
        }

        /// <summary>The broadcast runs to its end once started: letting go of the button changes nothing.</summary>
        public void ButtonReleased()
        {
        }

        /// <summary>
        /// Takes about five seconds: the first clue and sfx[6] at once, sfx[7] after four seconds,
        /// and the second clue a second later.
        /// </summary>
        private IEnumerator Broadcasting()
        {
            hasBroadcasted = true;
            var taskController = transform.parent.GetComponentInParent<TaskController>();

            AudioManager.instance.PlaySFX(sfx[6], 4f, .4f, false, true,
                taskController.PlayerController.gameObject.transform);

            // Task 2 gets the PROTO clues; any other task gets the ROVER clues.
            ChatManager.Instance.SendChatMessage(SessionData.Instance.currentTask == 2
                ? Constant.Chat.PROTO_CLUE_1
                : Constant.Chat.ROVER_CLUE_1);

            yield return new WaitForSeconds(4);
            AudioManager.instance.PlaySFX(sfx[7], 4f, .4f, false, true,
                taskController.PlayerController.gameObject.transform);
            yield return new WaitForSeconds(1);

            ChatManager.Instance.SendChatMessage(SessionData.Instance.currentTask == 2
                ? Constant.Chat.PROTO_CLUE_2
                : Constant.Chat.ROVER_CLUE_2);
            
            // The flag is cleared before the task completes, so the button could broadcast again
            // afterwards.
            hasBroadcasted = false;
            taskController.CompleteTask();
        }
        
        #endregion

            #region Gamepadcursor

        /// <summary>
        /// Tells the task that a gamepad is connected, swaps the plug and Broadcast prompts to the
        /// gamepad sprite, and shows the cursor.
        /// </summary>
        public void OnGamepadConnected()
        {
            taskController.GamepadConnected();

            plug.transform.GetChild(1).GetComponent<Image>().sprite = buttonSprites[0];
            gameObject.transform.Find("Broadcast").GetChild(1).GetComponent<Image>().sprite = buttonSprites[0];

            gamepadCursor.gameObject.SetActive(true);
        }

        /// <summary>
        /// When the panel is not closing and the task has not timed out, the description is
        /// switched back to entry 0.
        /// </summary>
        public void OnGamepadDisconnected(bool closingPanel)
        {
            if (!closingPanel && !taskController.isTaskTimeOut)
            {
                taskController.DescriptionController.ChangeCurrentDescription(0);
            }
        }

        /// <summary>
        /// Updates gamepad mode specific stuff during active gameplay.
        /// </summary>
        public void OnGamepadUpdate()
        {
            // Mouse over object that can be interacted with via gamepad cursor
            taskController.GamepadCursorHighlight(gamepadCursor, "IntercomRepair_IO_Object", parameterEffectRadius);
        }

        #endregion
    }
}
