// Stand-in for Unity's Input System: the UI input module. Its actions (the default UI map unless others are
// given) point, click, scroll, navigate, submit and cancel; each frame the event system has it turn them
// into the UI's pointer, move, submit and cancel events.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.InputSystem.UI
{
    public class InputSystemUIInputModule : BaseInputModule
    {
        private PointerEventData pointer;

        private InputActionAsset actionsAsset;

        // The UI map: pointing, clicking, scrolling, navigating, submitting and canceling from mouse, keyboard and gamepad.
        public void AssignDefaultActions()
        {
            actionsAsset?.Disable();
            // Unlike Unity's default UI actions, this map has no RightClick, MiddleClick or
            // tracked-device actions and no touch or pen bindings, so only the left mouse button
            // clicks.
            var asset = ScriptableObject.CreateInstance<InputActionAsset>();
            var map = new InputActionMap("UI") { asset = asset };
            asset.mapList.Add(map);
            map.AddAction("Point", InputActionType.PassThrough, "<Pointer>/position");
            map.AddAction("Click", InputActionType.PassThrough, "<Mouse>/leftButton");
            map.AddAction("ScrollWheel", InputActionType.PassThrough, "<Mouse>/scroll");
            var navigate = map.AddAction("Navigate", InputActionType.PassThrough, "<Gamepad>/leftStick");
            navigate.bindingList.Add(new InputBinding("<Gamepad>/dpad", "Navigate"));
            navigate.AddCompositeBinding("2DVector").With("Up", "<Keyboard>/upArrow").With("Down", "<Keyboard>/downArrow")
                .With("Left", "<Keyboard>/leftArrow").With("Right", "<Keyboard>/rightArrow");
            map.AddAction("Submit", InputActionType.Button, "<Keyboard>/enter").bindingList.Add(new InputBinding("<Gamepad>/buttonSouth", "Submit"));
            map.AddAction("Cancel", InputActionType.Button, "<Keyboard>/escape").bindingList.Add(new InputBinding("<Gamepad>/buttonEast", "Cancel"));
            actionsAsset = asset;
            if (isActiveAndEnabled) asset.Enable();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (actionsAsset == null) AssignDefaultActions();
            actionsAsset.Enable();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            actionsAsset?.Disable();
        }

        public override void Process()
        {
            if (actionsAsset == null || eventSystem == null) return;
            ProcessPointer();
            ProcessNavigation();
        }

        private void ProcessPointer()
        {
            var click = actionsAsset.FindAction("Click");
            if (pointer == null) m_PointerData[-1] = pointer = new PointerEventData(eventSystem);
            var position = actionsAsset.FindAction("Point")?.ReadValue<Vector2>() ?? pointer.position;
            pointer.delta = position - pointer.position;
            pointer.position = position;
            pointer.scrollDelta = actionsAsset.FindAction("ScrollWheel")?.ReadValue<Vector2>() ?? Vector2.zero;
            var hits = new List<RaycastResult>();
            eventSystem.RaycastAll(pointer, hits);
            pointer.pointerCurrentRaycast = hits.Count > 0 ? hits[0] : default;
            var target = pointer.pointerCurrentRaycast.gameObject;

            if (pointer.pointerEnter != target)
            {
                if (pointer.pointerEnter != null) ExecuteEvents.ExecuteHierarchy(pointer.pointerEnter, pointer, ExecuteEvents.pointerExitHandler);
                pointer.pointerEnter = target;
                if (target != null) ExecuteEvents.ExecuteHierarchy(target, pointer, ExecuteEvents.pointerEnterHandler);
            }

            if (click != null && click.WasPressedThisFrame())
            {
                // Unity's module also sets clickCount and clickTime on a press; they are never set
                // here, so handlers that read them see their defaults.
                pointer.eligibleForClick = true;
                pointer.pressPosition = position;
                pointer.pointerPressRaycast = pointer.pointerCurrentRaycast;
                pointer.rawPointerPress = target;
                if (ExecuteEvents.GetEventHandler<ISelectHandler>(target) != eventSystem.currentSelectedGameObject)
                    eventSystem.SetSelectedGameObject(null, pointer);
                pointer.pointerPress = ExecuteEvents.ExecuteHierarchy(target, pointer, ExecuteEvents.pointerDownHandler)
                                       ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
                pointer.pointerClick = ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
                pointer.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(target);
                if (pointer.pointerDrag != null) ExecuteEvents.Execute(pointer.pointerDrag, pointer, ExecuteEvents.initializePotentialDrag);
            }
            else if (click != null && click.IsPressed() && pointer.pointerDrag != null && pointer.IsPointerMoving())
            {
                // Dragging starts on any pointer movement while the button is held, whereas Unity
                // waits until the pointer is the event system's pixelDragThreshold away from the
                // press position.
                if (!pointer.dragging) ExecuteEvents.Execute(pointer.pointerDrag, pointer, ExecuteEvents.beginDragHandler);
                pointer.dragging = true;
                ExecuteEvents.Execute(pointer.pointerDrag, pointer, ExecuteEvents.dragHandler);
            }

            if (click != null && click.WasReleasedThisFrame())
            {
                ExecuteEvents.Execute(pointer.pointerPress, pointer, ExecuteEvents.pointerUpHandler);
                if (pointer.eligibleForClick && pointer.pointerClick != null && pointer.pointerClick == ExecuteEvents.GetEventHandler<IPointerClickHandler>(target))
                    ExecuteEvents.Execute(pointer.pointerClick, pointer, ExecuteEvents.pointerClickHandler);
                else if (pointer.dragging && target != null)
                    ExecuteEvents.ExecuteHierarchy(target, pointer, ExecuteEvents.dropHandler);
                if (pointer.dragging) ExecuteEvents.Execute(pointer.pointerDrag, pointer, ExecuteEvents.endDragHandler);
                pointer.eligibleForClick = pointer.dragging = false;
                pointer.pointerPress = pointer.rawPointerPress = pointer.pointerClick = pointer.pointerDrag = null;
            }

            if (target != null && pointer.IsScrolling()) ExecuteEvents.ExecuteHierarchy(target, pointer, ExecuteEvents.scrollHandler);
        }

        private void ProcessNavigation()
        {
            var selected = eventSystem.currentSelectedGameObject;
            if (selected == null) return;
            var data = new BaseEventData(eventSystem);
            ExecuteEvents.Execute(selected, data, ExecuteEvents.updateSelectedHandler);
            if (!eventSystem.sendNavigationEvents) return;
            var navigate = actionsAsset.FindAction("Navigate");
            // A move event is sent only on the frame the navigate input is pressed, whereas
            // Unity's module also repeats it while held, after moveRepeatDelay and then every
            // moveRepeatRate.
            if (navigate != null && navigate.WasPressedThisFrame())
            {
                var move = navigate.ReadValue<Vector2>();
                var direction = Mathf.Abs(move.x) > Mathf.Abs(move.y) ? (move.x > 0 ? MoveDirection.Right : MoveDirection.Left)
                    : (move.y > 0 ? MoveDirection.Up : MoveDirection.Down);
                ExecuteEvents.Execute(selected, new AxisEventData(eventSystem) { moveVector = move, moveDir = direction }, ExecuteEvents.moveHandler);
            }
            if (actionsAsset.FindAction("Submit")?.WasPressedThisFrame() == true) ExecuteEvents.Execute(selected, data, ExecuteEvents.submitHandler);
            if (actionsAsset.FindAction("Cancel")?.WasPressedThisFrame() == true) ExecuteEvents.Execute(selected, data, ExecuteEvents.cancelHandler);
        }
    }
}
