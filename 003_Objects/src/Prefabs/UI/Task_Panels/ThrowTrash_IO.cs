/*
 * Runs a throw-the-trash task. On opening an unfinished task, the trash goes to trashAnchor as a
 * kinematic body at rest, that spot becomes homePos, and the gamepad cursor is parked on
 * targetAnchor. While dragged, the trash follows the clamped mouse in Update or the gamepad cursor
 * in OnGamepadUpdate. The trashcan's edge collider is turned off inside the region y > 1760, 555 <
 * x < 4395. HitTarget reports progress and the first completion, and the completion listener
 * freezes the trash as a static body and frees the cursor.
 */
using Prefabs.UI.Task_Panels.Common;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Task = Prefabs.UI.Task_Panels.Common.Task;

namespace Prefabs.UI.Task_Panels
{
    public class ThrowTrash_IO : TaskPanel, GamepadCursor.IGamepadCursor, GamepadCursor.IGamepadCursorUpdate
    {
        [SerializeField] private Canvas canvas;
        [SerializeField] private float padding;
        [SerializeField] private RectTransform mainFrame;

        private float posX;
        private float posY;
        private bool draggingTrash;
        private RectTransform dragItemRct;

        [SerializeField] private GameObject trash;
        private Rigidbody2D trashBody;
        [SerializeField] private GameObject trashcanBlack;
        [SerializeField] private GameObject trashcan;
        private EdgeCollider2D trashcanCollider;
        [SerializeField] private GameObject trashAnchor;
        [SerializeField] private Transform targetAnchor;
        private Vector2 homePos;
        [SerializeField] private GamepadCursor gamepadCursor;

        /// <summary>
        /// The completion listener keeps the trash at z 10 as a static body and re-enables cursor
        /// movement.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            trashBody = trash.GetComponent<Rigidbody2D>();
            _task.OnCompletedTask.AddListener(() =>
            {
                trashBody.bodyType = RigidbodyType2D.Static;
                trashBody.transform.position = new Vector3(trashBody.transform.position.x,
                    trashBody.transform.position.y, 10f);
                gamepadCursor.AllowMovement(true);
            });
        }

        /// <summary>
        /// The collider is cached in Start, which runs after the first OnEnable and before the
        /// first Update.
        /// </summary>
        private void Start()
        {
            trashcanCollider = trashcan.GetComponent<EdgeCollider2D>();
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            // A finished task leaves the trash where it is, made static.
            if (_task.IsComplete)
            {
                trashBody.bodyType = RigidbodyType2D.Static;
                return;
            }

            trashBody.bodyType = RigidbodyType2D.Kinematic;
            trashBody.transform.position = new Vector3(trashAnchor.transform.position.x,
                trashAnchor.transform.position.y, 10f);

            // Velocity and rotation are cleared so that a new opening starts from rest.
            trashBody.angularVelocity = 0f;
            trashBody.linearVelocity = Vector2.zero;
            trashBody.transform.rotation = Quaternion.identity;

            homePos = new Vector2(trashBody.transform.position.x, trashBody.transform.position.y);

            // The anchor and the black trashcan image are made fully transparent; the colour stays
            // white.
            trashAnchor.GetComponent<Image>().color = new Color(1, 1, 1, 0);
            trashcanBlack.GetComponent<Image>().color = new Color(1, 1, 1, 0);

            trashcan.SetActive(true);

            gamepadCursor.AllowMovement(false);
            gamepadCursor.transform.position = targetAnchor.position;

            // Registration here and removal in OnDisable use the same gamepad test;
            // OnGamepadConnected and OnGamepadDisconnected add and remove the callback when the
            // connection changes while the panel is open.
            if (GamepadCursor.IGamepadCursor.IsGamepadConnected)
                GamepadCursor.IGamepadCursorUpdate.Instance.AddCallback(this);
        }

        private void OnDisable()
        {
            if (GamepadCursor.IGamepadCursor.IsGamepadConnected)
                GamepadCursor.IGamepadCursorUpdate.Instance.RemoveCallback(this);
        }

        private void Update()
        {
            if (draggingTrash)
            {
                posX = dragItemRct.transform.position.x;
                posY = dragItemRct.transform.position.y;

                Vector2 pos = Input.mousePosition;
                if (GamepadCursor.IGamepadCursor.IsGamepadConnected)
                    pos = gamepadCursor.CurrentPos;
                Vector2 vec = ClampedDrag(pos);

                // The y offset uses the y of whichever cursor drives the position, and it is
                // scaled by 0.7.
                trashBody.transform.position = new Vector3(vec.x, vec.y + ((posY - pos.y) * .7f), 10f);
                // By De Morgan the collider is off only when all three conditions hold: at (1000,
                // 2000) it is disabled, at (300, 2000) it is enabled.
                trashcanCollider.enabled = !(vec.y > 1760) || !(vec.x > 555) || !(vec.x < 4395);
            }
        }

        private Vector2 ClampedDrag(Vector3 pos)
        {
            Vector2 clampedPos = new(Mathf.Clamp(pos.x, 0, Screen.width),
                Mathf.Clamp(pos.y, 0, Screen.height));

            return clampedPos;
        }


        /// <summary>
        /// Only the trash starts a drag; its position is recorded for the offset.
        /// </summary>
        public void PickUpTrash(GameObject item)
        {
            if (item == trash)
            {
                posX = trash.transform.position.x;
                posY = trash.transform.position.y;
                draggingTrash = true;
                dragItemRct = item.GetComponent<RectTransform>();
            }
        }

        /// <summary>
        /// Only resets the black trashcan image to transparent.
        /// </summary>
        public void ReleaseTrash(GameObject item)
        {
            if (item == trash) trashcanBlack.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        }

        /// <summary>
        /// Every hit adds progress, and only a hit while the task is unfinished also completes it.
        /// </summary>
        public void HitTarget()
        {
            if (_task.IsComplete)
                _task.IncrementProgress();
            else
            {
                _task.IncrementProgress();
                _task.CompleteTask();
            }
        }


        /// <summary>
        /// The trashcan images are hidden while a gamepad is in use; an unfinished task also puts
        /// the trash back on its anchor and registers for gamepad updates.
        /// </summary>
        public void OnGamepadConnected()
        {
            trashcan.SetActive(false);
            trashcanBlack.SetActive(false);

            if (_task.IsComplete) return;

            trashBody.bodyType = RigidbodyType2D.Kinematic;
            trashBody.transform.position = new Vector3(trashAnchor.transform.position.x,
                trashAnchor.transform.position.y, 10f);
            GamepadCursor.IGamepadCursorUpdate.Instance.AddCallback(this);
        }

        /// <summary>
        /// Shows the trashcan again and returns the cursor to targetAnchor; an unfinished task
        /// keeps the trash where it is, kinematic at z 10, and unregisters.
        /// </summary>
        public void OnGamepadDisconnected(bool closingPanel)
        {
            trashcan.SetActive(true);
            trashcanBlack.SetActive(true);
            gamepadCursor.transform.position = targetAnchor.position;

            if (_task.IsComplete) return;

            posX = trash.transform.position.x;
            posY = trash.transform.position.y;
            trashBody.bodyType = RigidbodyType2D.Kinematic;
            trashBody.transform.position = new Vector3(posX, posY, 10f);

            GamepadCursor.IGamepadCursorUpdate.Instance.RemoveCallback(this);
        }

        public void OnGamepadUpdate()
        {
            if (draggingTrash)
            {
                posX = dragItemRct.transform.position.x;
                posY = dragItemRct.transform.position.y;

                Vector2 pos = Input.mousePosition;
                if (GamepadCursor.IGamepadCursor.IsGamepadConnected)
                    pos = gamepadCursor.CurrentPos;
                Vector2 vec = ClampedDrag(pos);

                trashBody.transform.position = new Vector3(vec.x, vec.y + ((posY - pos.y) * .7f), 10f);
                trashcanCollider.enabled = !(vec.y > 1760) || !(vec.x > 555) || !(vec.x < 4395);

                // Pressing select ends the drag after this frame's move.
                if (gamepadCursor.PressedSelect) draggingTrash = false;

                // hover tests the raw cursor, not the clamped one, against the same region as the
                // collider.
                var hover = pos.y > 1760 && pos.x > 555 && pos.x < 4395;
                trashcanBlack.SetActive(!hover);

                // While dragging outside that region without select pressed, the trash is drawn
                // back at homePos, so it follows the cursor only inside the region.
                if (!gamepadCursor.PressedSelect && draggingTrash && !hover)
                    trashBody.transform.position = new Vector3(homePos.x, homePos.y, 10f);
            }
            else
                trashcanBlack.SetActive(true);
        }
    }
}
