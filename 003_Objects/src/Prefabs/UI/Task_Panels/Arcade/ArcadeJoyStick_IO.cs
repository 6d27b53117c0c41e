using System;
using System.Linq;
using Managers;
using TMPro;
using UnityEngine;
using Utilities;
using UnityEngine.InputSystem;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels.Arcade
{
    public partial class ArcadeJoyStick_IO : MonoBehaviour
    {
        [Header("References")]
        [SerializeField] private Image uprightImage;
        [SerializeField] private Image pushedJoystick;
        [SerializeField] private Image eventZone;
        [SerializeField] private GamepadTaskHelper gamepadTaskHelper;

        
        [Header("Tweakables")]
        [SerializeField] private AngleRange[] angleRanges;
        [SerializeField] private SerializableDictionary<StickDirection, int> anglesInEachDirection;
        [SerializeField] private SerializableDictionary<InputManager.EInputAction_GameControls, StickDirection> directionForEachKey;
        
        [SerializeField] private float mobileScaleFactor;
        
        // Settings
        [Header("Settings")]
        [SerializeField] private float deadZoneDistance;
        [SerializeField] private bool allowKeyboardInput;
        
        public delegate void DirectionChanged(StickDirection newDirection);

        private DirectionChanged onDirectionChanged;

        public event DirectionChanged OnDirectionChanged
        {
            add
            {
                if (onDirectionChanged == null || !onDirectionChanged.GetInvocationList().Contains(value))
                    onDirectionChanged += value;
            }
            remove { onDirectionChanged -= value; }
        }

        private StickDirection currentDirection;
        private InputAction leftStickAction;
        private bool usingKeyboard;

        
        [Serializable]
        public enum StickDirection
        {
            InActive,
            None,
            Down,
            Left,
            Right,
            Up,
            DownLeft,
            DownRight,
            UpLeft,
            UpRight
        }
      
        [Serializable]
        protected struct AngleRange
        {
            public StickDirection stickDirection;
            public float minAngle;
            public float maxAngle;
        }

        
        private void Awake()
        {
            currentDirection = StickDirection.None;

#if UNITY_IOS
        if (!Application.isEditor)
            mobileScaleFactor *= 1.5f;
#endif

            
            
            if (InputManager.IsMobile())
            {
                //if we are using a mobile device, we have to scale the pushed stick down
                //because the eventZone is scaled down by the canvas which would otherwise
                //cause some lag in tip position vs joystick position (because the joystick
                //moves back to the middle before coordinates are calculated)
                pushedJoystick.rectTransform.localScale = Vector3.one * Screen.width * mobileScaleFactor;
            }

            leftStickAction =
                InputManager.Instance.GetNewUniqueCaptureInputAction(InputManager.EInputAction_GameControls.UI_MoveDir);
            leftStickAction.Enable();
        }
        
        
        private void OnEnable()
        {
            leftStickAction.Enable();
        }


        
        private void Update()
        {
#if UNITY_IOS || UNITY_ANDROID
            pushedJoystick.transform.position = InputPosition();

            if (Input.touchCount == 0)
            {
                PushInMiddleOfJoystick();
                return;
            }
#endif

            // Keyboard input
            if (allowKeyboardInput)
            {
                CheckForKeyboardInput();
            }
        }

        private Vector3 InputPosition()
        {
            return Input.touchCount > 0 ? Input.mousePosition : new Vector3(-1, -1);
        }

        
   

        public void ResetJoystick()
        {
           PushJoystickAndUpdateVisual(StickDirection.None);
        }

        public void PushInMiddleOfJoystick()
        {
          PushJoystickAndUpdateVisual(StickDirection.None);
        }

        public void PushJoystick(StickDirection newDirection)
        {
          PushJoystickAndUpdateVisual(newDirection);
        }

        private void InvokeOnDirectionChanged()
        {
            onDirectionChanged?.Invoke(currentDirection);
        }
        
        
        private void CheckForKeyboardInput()
        {
            if (!usingKeyboard)
            {
               usingKeyboard = InputManager.Instance.IsKeyPressed(InputManager.EInputAction_GameControls.KB_UI_MoveRight)
                               || InputManager.Instance.IsKeyPressed(InputManager.EInputAction_GameControls.KB_UI_MoveUp)
                               || InputManager.Instance.IsKeyPressed(InputManager.EInputAction_GameControls.KB_UI_MoveDown)
                               || InputManager.Instance.IsKeyPressed(InputManager.EInputAction_GameControls.KB_UI_MoveLeft);
               if (!usingKeyboard)
               {
                  return; 
               }
            }
            
            if (InputManager.Instance.IsKeyPressed(InputManager.EInputAction_GameControls.KB_UI_MoveRight))
            {
                PushJoystickAndUpdateVisual(StickDirection.Right);
                return;
            }

            if (InputManager.Instance.IsKeyPressed(InputManager.EInputAction_GameControls.KB_UI_MoveUp))
            {
                PushJoystickAndUpdateVisual(StickDirection.Up);
                return;
            }

            if (InputManager.Instance.IsKeyPressed(InputManager.EInputAction_GameControls.KB_UI_MoveDown))
            {
                PushJoystickAndUpdateVisual(StickDirection.Down);
                return;
            }

            if (InputManager.Instance.IsKeyPressed(InputManager.EInputAction_GameControls.KB_UI_MoveLeft))
            {
                PushJoystickAndUpdateVisual(StickDirection.Left);
                return;
            }

            PushJoystickAndUpdateVisual(StickDirection.None);
        }


        private void PushJoystickAndUpdateVisual(StickDirection newDirection)
        {
            if (newDirection.Equals(StickDirection.None))
            {
                pushedJoystick.transform.localPosition =
                    new Vector3(uprightImage.transform.localPosition.x, uprightImage.transform.localPosition.y, 0.0f);
                pushedJoystick.transform.position =
                    new Vector3(uprightImage.transform.position.x, uprightImage.transform.position.y, 0.0f);
                pushedJoystick.transform.eulerAngles = -Vector3.forward * 0;
                pushedJoystick.transform.localEulerAngles = -Vector3.forward * 0;
            }
            else
            {
                var radians = Mathf.Deg2Rad * GetAngleFromDirection(newDirection);
                pushedJoystick.transform.eulerAngles = -Vector3.forward * 0;
                pushedJoystick.transform.localEulerAngles = -Vector3.forward * 0;
                pushedJoystick.transform.localPosition = new Vector3(uprightImage.transform.localPosition.x, uprightImage.transform.localPosition.y, 0.0f) + Mathf.Cos(radians) * deadZoneDistance * Vector3.right + Mathf.Sin(radians) * deadZoneDistance * Vector3.up;
                pushedJoystick.transform.position = new Vector3(uprightImage.transform.position.x, uprightImage.transform.position.y, 0.0f) + Mathf.Cos(radians) * deadZoneDistance * Vector3.right + Mathf.Sin(radians) * deadZoneDistance * Vector3.up;
            }

            currentDirection = newDirection;
            InvokeOnDirectionChanged();
        }

        
        public bool isInDirection()
        {
            return !currentDirection.Equals(StickDirection.None);
        }

        public int GetAngleFromDirection(StickDirection direction)
        {
            return anglesInEachDirection[direction];
        }

        public StickDirection GetStickDirection()
        {
           return currentDirection;                 
        }


        public void OnGamepadConnected()
        {
            PushInMiddleOfJoystick();
        }


        public void OnGamepadDisconnect()
        {
            PushInMiddleOfJoystick();
        }
    }
}
