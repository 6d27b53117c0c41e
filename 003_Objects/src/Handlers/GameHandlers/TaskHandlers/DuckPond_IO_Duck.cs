/*
 * Shows one duck: accessory images switched on or off stand for a string of '1' and '0', and the
 * duck follows a curve through three points. SetAccessory writes that string as booleans and
 * GetAccessory reads it back, in the same image order. SetMovePoint must be called before Move, or
 * the curve runs between zero vectors. Move restarts the curve, and when the curve finishes
 * OnMoveEnded is raised; DuckPond_IO counts these calls and destroys the duck after three.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Handlers.GameHandlers.TaskHandlers
{
    public class DuckPond_IO_Duck : MonoBehaviour
    {
        /// <summary>
        /// Image i matches character i of the combination string, so the order set in the inspector
        /// decides which accessory each position means.
        /// </summary>
        public Image[] accessoryImages;
        public EventTrigger eventTrigger;
        public float moveDuration;

        private Vector3 startPoint;
        private Vector3 middlePoint;
        private Vector3 endPoint;
        private Coroutine moveCoroutine;
        
        public event Action OnMoveEnded;

        /// <summary>
        /// Set the accessories of the duck
        /// </summary>
        public void SetAccessory(bool[] status)
        {
            // A length mismatch logs an error and changes no image, so nothing is half applied.
            if (status.Length != accessoryImages.Length)
            {
                Debug.LogError("Input length doesn't match accessories length");
                return;
            }
                
            for (int i = 0; i < status.Length; i++)
            {
                accessoryImages[i].enabled = status[i];
            }
        }

        /// <summary>
        /// Get the current status of the duck
        /// </summary>
        public string GetAccessory()
        {
            char[] boolArray = new char[accessoryImages.Length];
            for (int i = 0; i < accessoryImages.Length; i++)
            {
                // Example: images enabled, disabled, enabled give "101".
                boolArray[i] = accessoryImages[i].enabled ? '1' : '0';
            }
            
            return new string(boolArray);
        }

        public void SetMovePoint(Vector3 start, Vector3 middle, Vector3 end)
        {
            startPoint = start;
            middlePoint = middle;
            endPoint = end;
        }

        public void Move()
        {
            // A second call stops the running curve and starts again from startPoint, so
            // OnMoveEnded is raised only for runs that finish.
            if(moveCoroutine != null) StopCoroutine(moveCoroutine);
            moveCoroutine = StartCoroutine(MoveCoroutine());
        }
        
        private IEnumerator MoveCoroutine()
        {
            float progress = 0;
            
            // The last position set uses a progress of at most moveDuration, so the duck stops at
            // or just short of endPoint.
            while (progress <= moveDuration)
            {
                // Calculate the linear interpolation between the points
                Vector3 m1 = Vector3.Lerp(startPoint, middlePoint, progress / moveDuration);
                Vector3 m2 = Vector3.Lerp(middlePoint, endPoint, progress / moveDuration);
                // Lerping the two lerps gives a quadratic Bezier curve. With start (0,0), middle
                // (1,2), end (2,0) at t 0.5: m1 (0.5,1), m2 (1.5,1), m (1,1), so the curve bends
                // toward middlePoint but does not pass through it.
                Vector3 m = Vector3.Lerp(m1, m2, progress / moveDuration);

                // Set position of the duck
                transform.position = m;

                // Increment elapsed time
                progress += Time.deltaTime;

                // Wait for the next frame
                yield return null;
            }
            
            OnMoveEnded?.Invoke();

            yield break;
        }
    }
}
