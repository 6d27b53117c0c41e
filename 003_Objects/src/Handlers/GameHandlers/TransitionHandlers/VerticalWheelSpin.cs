/*
 * Models a vertical wheel of UI objects turning about the X axis, as a serializable plain class
 * owned by a component. Reset spreads the objects evenly around the wheel, and IndexUpdate turns
 * every object by WheelSpeed degrees per call. When an object other than the last falls below 90
 * degrees, IndexUpdate moves the list's front object to the back. It raises OnWheelObjectReset for
 * objects inside the 90 to 91 degree window. The list order therefore tracks the wheel order and
 * is changed in place during IndexUpdate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Handlers.GameHandlers.TransitionHandlers {
    [Serializable]
    public class VerticalWheelSpin {
        /// <summary>
        /// Only one direction exists, so each switch on it below always takes the NegativeX case.
        /// </summary>
        private enum EWheelSpinDirection {
            NegativeX
        }

        public float WheelSpeed {
            get => wheelSpeed;
            set => wheelSpeed = value;
        }

        /// <summary>
        /// Custom accessors expose only add and remove, so invoking the event stays inside this
        /// class.
        /// </summary>
        public event Action<RectTransform> OnWheelObjectReset {
            add => onWheelObjectReset += value;
            remove => onWheelObjectReset -= value;
        }

        [Header("References")] [SerializeField]
        private RectTransform openingRect;

        [SerializeField] private List<RectTransform> wheelObjects;

        [Header("Tweakables")] [SerializeField]
        private float wheelSpeed;

        [SerializeField] private int maxObjectsSeenAtOnce;
        private Action<RectTransform> onWheelObjectReset;

        /// <summary>
        /// Detaches and destroys each object's GameObject; the list still holds the references
        /// until SetWheelObjects replaces it.
        /// </summary>
        public void RemoveWheelObjects() {
            foreach (var transformComponent in wheelObjects) {
                transformComponent.SetParent(null);
                UnityEngine.Object.Destroy(transformComponent.gameObject);
            }
        }

        public void SetWheelObjects(List<RectTransform> newWheelObjects) {
            // Stores the caller's list itself, so the in-place reordering in IndexUpdate is
            // visible to that caller.
            wheelObjects = newWheelObjects;
        }

        public void Reset() {
            var multiplier = 90;
            var indexingMultiplier = 1;

            var rotationAxis = Vector3.forward;

            const EWheelSpinDirection spinDirection = EWheelSpinDirection.NegativeX;

            switch (spinDirection) {
                case EWheelSpinDirection.NegativeX:
                    multiplier = 90;
                    indexingMultiplier = 1;
                    rotationAxis = Vector3.right;
                    break;
            }

            // Example with maxObjectsSeenAtOnce 8: the integer step 360 / 8 = 45 gives angles of
            // 90, 135, 180 and so on. With 7 the step truncates to 51, and 0 throws
            // DivideByZeroException.
            foreach (var rectTransform in wheelObjects) {
                rectTransform.rotation = Quaternion.AngleAxis(multiplier, rotationAxis);
                multiplier += indexingMultiplier * 360 / maxObjectsSeenAtOnce;
            }
        }

        public void IndexUpdate() {
            float multiplier;
            var indexingMultiplier = 1;

            var rotationAxis = Vector3.forward;

            const EWheelSpinDirection spinDirection = EWheelSpinDirection.NegativeX;

            switch (spinDirection) {
                case EWheelSpinDirection.NegativeX:
                    multiplier = 0.0f;
                    indexingMultiplier = 1;
                    rotationAxis = Vector3.right;
                    break;
                default:
                    multiplier = 0.0f;
                    break;
            }

            var index = 0;

            // Iterates over a copy because SwapFrontObjectToBack reorders the list mid-loop, which
            // would make a foreach over the list itself throw.
            foreach (var rectTransform in wheelObjects.ToArray()) {
                // Each call turns every object backward about X by wheelSpeed degrees, so
                // wheelSpeed is an angle per call.
                rectTransform.Rotate(-rotationAxis * wheelSpeed);
                switch (spinDirection) {
                    // The last object in the current list is clamped to 89 degrees instead of
                    // being swapped.
                    case EWheelSpinDirection.NegativeX when rectTransform.rotation.eulerAngles.x < 90.0f &&
                                                            index == wheelObjects.Count - 1:
                        rectTransform.rotation = Quaternion.AngleAxis(89.0f, rotationAxis);
                        break;
                    case EWheelSpinDirection.NegativeX when rectTransform.rotation.eulerAngles.x < 90.0f:
                        SwapFrontObjectToBack();
                        break;
                    case EWheelSpinDirection.NegativeX when rectTransform.rotation.eulerAngles.x >= 90.0f:
                    {
                        // The event fires on every call that leaves an object inside [90, 91). A
                        // speed above one degree per call can skip the window, and a speed below
                        // one can fire it more than once for the same object.
                        if (rectTransform.rotation.eulerAngles.x >= 90.0f &&
                            rectTransform.rotation.eulerAngles.x < 91.0f) {
                            onWheelObjectReset?.Invoke(rectTransform);
                        }

                        break;
                    }
                }

                ++index;
            }
        }

        private void SwapFrontObjectToBack() {
            const float multiplier = 15;
            const float indexingMultiplier = -1;

            var rotationAxis = Vector3.right;

            const EWheelSpinDirection spinDirection = EWheelSpinDirection.NegativeX;


            var rectTransform = wheelObjects[0];
            var indexer = 30;


            switch (spinDirection) {
                case EWheelSpinDirection.NegativeX:
                    // The front object is set to 270 + 15 * -1 = 255 degrees about X before it
                    // moves to the back of the list.
                    rectTransform.rotation = Quaternion.AngleAxis(270 + multiplier * indexingMultiplier, rotationAxis);
                    break;
            }


            if (wheelObjects.Count > 1) {
                // indexer starts at 30 and rises by 15, so this loop runs at most 23 times.
                while (indexer <= 360.0f &&
                       wheelObjects[1].rotation.eulerAngles.x > rectTransform.rotation.eulerAngles.x) {
                    rectTransform.rotation =
                        Quaternion.AngleAxis(270 + multiplier * indexingMultiplier, rotationAxis);
                    indexer += 15;
                }
            }

            wheelObjects.RemoveAt(0);
            wheelObjects.Add(rectTransform);
        }


        /// <summary>
        /// Used by the transition as the spin function's loop length and as the number of card
        /// slots to fill.
        /// </summary>
        public int GetMaxObjectsSeenAtOnce() {
            return maxObjectsSeenAtOnce;
        }
    }
}
