/*
 * A plug-dragging panel: the plug follows the mouse in Update or the gamepad stick in
 * OnGamepadUpdate. ClampedDrag keeps the plug inside a circle around (posX, posY). SetSocket and
 * ReleaseSocket record which socket the plug is over. Once the plug is let go over the lower or
 * upper socket with the cord still hidden, Update angles the plug, plays the "WaterCooler" sound,
 * sets the cutscene end time from its return value, shows the cord and completes. ReleasePlug
 * returns the plug to its rest spot when it is dropped elsewhere.
 */
using System;
using Handlers.GameHandlers.TaskHandlers;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;
using Prefabs.UI.Task_Panels.Common;

namespace Prefabs.UI.Task_Panels {
    public class WaterCooler_IO : TaskPanel, GamepadCursor.IGamepadCursor, GamepadCursor.IGamepadCursorUpdate {
        [SerializeField] private GameObject plug;
        [SerializeField] private GameObject cord;
        [SerializeField] private Canvas canvas;
        [SerializeField] private float padding;
        [SerializeField] private RectTransform mainFrame;
        [SerializeField] private GameObject lowerSocket;
        [SerializeField] private GameObject upperSocket;
        [SerializeField] private GamepadCursor gamepadCursor;
        private GameObject activeSocket;
        private float posX, posY;
        private float angle;
        
        private RectTransform dragItemRct;
        private Vector2 plugPos;
        
        private bool draggingPlug = false;

        protected override void OnEnable() {
            base.OnEnable();

            // Rest spot: e.g. frame height 400, padding 20, centre (0, 0) gives y = -200 + 120 =
            // -80 and x = 200 + 20 = 220; the x offset also uses the frame's height.
            plugPos.y = posY - (mainFrame.sizeDelta.y / 2) + padding+100;
            plugPos.x = posX+ (mainFrame.sizeDelta.y / 2) + padding;
            cord.SetActive(false);
            plug.transform.position = plugPos;
            // -90° is the resting angle; ReleasePlug restores the same value.
            plug.transform.localEulerAngles = new Vector3(0, 0, -90f);
            gamepadCursor.GetMouseStats(posX, posY, angle, mainFrame.sizeDelta.y, padding, plug, 1f);
        }

        private void OnDisable() {
            gamepadCursor.OnClose();
        }

        private void Update() {
            if (draggingPlug) {
                Vector2 mousePos = Mouse.current.position.ReadValue();

                plugPos = ClampedDrag(mousePos);

                plug.transform.position = plugPos;
                // While dragging, the plug keeps following and turning to face the centre; socket
                // handling below waits for the release.
                plug.transform.localEulerAngles = new Vector3(0, 0, Functions.CalcAngleFromPos(plugPos, new Vector2(posX, posY)));
            }
            
            switch (activeSocket) {
                // `{ }` matches any non-null socket; showing the cord makes the guard false on
                // later frames, so completion runs once.
                case { } when activeSocket == lowerSocket && !draggingPlug && !cord.activeSelf:
                    plug.transform.localEulerAngles = new Vector3(0, 0, 158.5f);
                    // -1 second time buffer before description ends
                    TaskHandler.instance.endCutsceneTime = AudioManager.instance.Play("WaterCooler") - 1;
                    cord.SetActive(true);
                    gamepadCursor.leverCooldown = 0;
                    CompleteAndClose();
                    break;
                case { } when activeSocket == upperSocket && !draggingPlug && !cord.activeSelf:
                    plug.transform.localEulerAngles = new Vector3(0, 0, 200.5f);
                    // -1 second time buffer before description ends
                    TaskHandler.instance.endCutsceneTime = AudioManager.instance.Play("WaterCooler") - 1;
                    cord.SetActive(true);
                    gamepadCursor.leverCooldown = 0;
                    CompleteAndClose();
                    break;
            }
        }

        /// <summary>
        /// Positions within half the frame width plus 50 of the centre pass through; farther ones
        /// are moved onto that circle along the same direction.
        /// </summary>
        private Vector2 ClampedDrag(Vector3 pos) {
            var cast = pos - new Vector3(posX, posY, 0f);

            var difX = Math.Abs(posX - pos.x);
            var difY = Math.Abs(posY - pos.y);
            var dist = Math.Sqrt((difX * difX) + (difY * difY));
            var radiusStep = mainFrame.rect.width / 2 + 50;

            Vector3 newPos = new Vector3();
            
            if (dist <= radiusStep) {
                newPos.x = posX + cast.x;
                newPos.y = posY + cast.y;
            } else if (cast.x == 0) {
                newPos.x = posX;
                newPos.y = posY + (cast.y > 0 ? radiusStep : -radiusStep);
            } else {
                double slope = cast.y / cast.x;
                // x offset that puts the point at distance r along the slope: r = 250, cast (300,
                // 400) gives slope 4/3, newCast = sqrt(62500 / (25/9)) = 150 and y = 200, a
                // distance of 250.
                double newCast = Mathf.Sqrt((float)(radiusStep * radiusStep / (1 + (slope * slope))));
                
                if (cast.x > 0) {
                    newPos.x = posX + (float)newCast;
                    newPos.y = posY + (float)(slope * newCast);
                } else {
                    // For negative x both offsets are subtracted, keeping the point on the cast's
                    // side of the centre.
                    newPos.x = posX - (float)newCast;
                    newPos.y = posY - (float)(slope * newCast);
                }
            }

            return newPos;
        }

        // draggable item methods
        public void PickUpPlug(GameObject item) {
            // The stored RectTransform also serves as ReleasePlug's guard: until the first pickup,
            // a release does nothing.
            dragItemRct = item.GetComponent<RectTransform>();
            draggingPlug = true;

            AudioManager.instance.Play("Plug");
        }
        
        public void ReleasePlug() {
            if (dragItemRct == null) return;
            draggingPlug = false;

            gamepadCursor.EndLeverRotate();
            
            // Not plugged in and not over a socket: the plug snaps back to its rest spot, so a
            // failed drop resets it.
            if (!cord.activeSelf && activeSocket == null) {
                plugPos.y = posY - (mainFrame.sizeDelta.y / 2) + padding+100;
                plugPos.x = posX+ (mainFrame.sizeDelta.y / 2) + padding;
                plug.transform.position = plugPos;
                plug.transform.localEulerAngles = new Vector3(0, 0, -90f);
            } else {
                // Over a socket or already plugged in: this takes the lower-socket angle; if the
                // socket is the upper one and the cord is not yet shown, Update sets 200.5° on the
                // next frame.
                plug.transform.localEulerAngles = new Vector3(0, 0, 158.5f);
            }
        }
        
        public void SetSocket(GameObject x) {
            // Any object is accepted; Update acts only when it is the lower or upper socket.
            activeSocket = x;
        }
        
        public void ReleaseSocket() {
            if (activeSocket == null) return;
            activeSocket = null;
        }
        
        public void OnGamepadConnected() {
        }
        
        public void OnGamepadDisconnected(bool closingPanel) {
            // Closes the cursor whatever closingPanel says.
            gamepadCursor.OnClose();
        }

        public void OnGamepadUpdate() {
            // Despite its name, cursorY carries the horizontal value: when the angle is under 90
            // or over 270 it steps one unit from the stored position along the angle, e.g. 0°
            // gives X + sin 90° = X + 1. Otherwise it reuses the remembered value.
            var cursorY = gamepadCursor.currentGamepadAngle is <90 or >270 ? gamepadCursor.currentGamepadX + (float)Math.Sin((Math.PI / 180) * (gamepadCursor.currentGamepadAngle + 90)) : gamepadCursor.memoryX;
            var cursorX = gamepadCursor.currentGamepadAngle is <90 or >270 ? gamepadCursor.currentGamepadY + (float)Math.Cos((Math.PI / 180) * (gamepadCursor.currentGamepadAngle + 90)) : gamepadCursor.memoryY;

            Vector2 mousePos = new Vector2(cursorY, cursorX + 50);

            plugPos = ClampedDrag(mousePos);

            // The scaled angle picks which stored coordinates the gamepad cursor updates: under 90
            // or over 270 both current values, above 180 up to 270 memoryY, and 90 to 180 memoryX.
            var angle = Functions.CalcAngleFromPos(plugPos, new Vector2(posX - 1, posY)) * 4.4f;

            switch (angle) {
                case < 90 or > 270:
                    gamepadCursor.currentGamepadX = plugPos.x;
                    gamepadCursor.currentGamepadY = plugPos.y;
                    break;
                case > 180:
                    gamepadCursor.memoryY = plugPos.y;
                    break;
                default:
                    gamepadCursor.memoryX = plugPos.x;
                    break;
            }

            gamepadCursor.currentGamepadAngle = angle;
            // Plug rotation is the scaled angle offset by 283.6 degrees.
            plug.transform.localEulerAngles = new Vector3(0, 0, angle - 283.6f);
            plug.transform.position = plugPos;
        }
    }
}
