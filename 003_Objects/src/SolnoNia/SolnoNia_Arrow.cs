/*
 * Shows a bobbing arrow that can follow a target object and can hide itself after a set time. Show
 * starts one of two coroutines. Both are built from C_Wait, which waits one fixed timestep, moves
 * the arrow onto the target and sets the sine bob offset. C_WaitAndHide adds up timesteps until
 * the duration is reached, while C_Follow loops until the object is deactivated.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace SolnoNia
{
    public class SolnoNia_Arrow : MonoBehaviour
    {
        // **********************
        [Separator("Refs", true)]
        // **********************
        [SerializeField] private RectTransform rectTransform;
        [SerializeField] private RectTransform arrowRectTransform;
        [SerializeField] private Image arrow;

        // **********************
        [Separator("Tweaks", true)]
        // **********************
        [SerializeField] private float frequency;
        [SerializeField] private float amplitude;
        [SerializeField] private Vector2 arrowOffset;

        // **********************
        private GameObject activeTarget;
        private void OnDisable()
        {
            // Disabling the component also deactivates the whole object.
            gameObject.SetActive(false);
        }
        public void SetPosition(Vector2 _position)
        {
            transform.position = (Vector3)_position;
        }
        public void Show(float _duration = -1, GameObject _activeTarget = null)
        {
            activeTarget = _activeTarget;
            gameObject.SetActive(true);

            // A duration of zero or below (the default -1) makes the arrow stay until Hide is
            // called.
            if (_duration > 0)
                StartCoroutine(C_WaitAndHide(_duration));
            else
                StartCoroutine(C_Follow());
        }
        public void Hide()
        {
            activeTarget = null;
            // Deactivating the object ends any running coroutine.
            gameObject.SetActive(false);
        }

        private IEnumerator C_WaitAndHide(float _duration)
        {
            yield return C_Wait();

            float counter = 0;
            while (counter < _duration)
            {
                yield return C_Wait();
                // The counter adds fixedDeltaTime per wait, e.g. 1 s at 0.02 gives about 50 waits
                // after the first one.
                counter += Time.fixedDeltaTime;
            }

            Hide();
        }
        private IEnumerator C_Follow()
        {
            while (true)
                yield return C_Wait();
        }
        private IEnumerator C_Wait()
        {
            yield return new WaitForSeconds(Time.fixedDeltaTime);
            if (activeTarget != null)
            {
                SetPosition(activeTarget.transform.position);
            }

            // The bob is A·sin(2πft) - A/2, so with amplitude 10 it swings between -15 and 5,
            // added to arrowOffset.y.
            float velocity = (float)(Mathf.Sin(2f * Mathf.PI * frequency * Time.timeSinceLevelLoad) * amplitude - 0.5 * amplitude);
            Vector3 targetPosition = new Vector3(0, arrowOffset.y + velocity);
            if (arrowRectTransform.anchoredPosition != (Vector2)targetPosition)
                arrowRectTransform.anchoredPosition = targetPosition;
        }
    }
}
