/*
 * Keeps a canvas scaled, and its CanvasScaler matched to either width or height, according to the
 * screen's aspect ratio. Start runs the check once. On non-mobile platforms, Update repeats it
 * every frame, so changes in screen size are followed. Each branch sets the RectTransform's x and
 * y scale to one screen dimension, and writes a value only when the current one differs.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Handlers.CommonHandlers.UIHandlers
{
    public class CanvasScreenMatchModeHandler : MonoBehaviour
    {
        #region UNITY

        private void Start()
        {
            ScreenCheck();
        }

        private void Update()
        {
            if (!Application.isMobilePlatform)
            {
                ScreenCheck();
            }
        }

        #endregion

        #region PRIVATE METHODS

        private void ScreenCheck()
        {
            // A temporary object is built only to carry the reference size in its scale, and it is
            // destroyed as soon as the rectangle has been read.
            GameObject observedGameObject = new GameObject();

            // Example: on a 1080x1920 screen this gives 15360 by 30720, an aspect of 0.5, which is
            // the same as 8/16 for any screen size.
            float widthMatchSize = Screen.height * 8;
            float heightMatchSize = Screen.height * 16;

            observedGameObject.transform.localScale =
                new Vector3(widthMatchSize, heightMatchSize, observedGameObject.transform.localScale.z);

            Rect observedRect =
                new Rect(
                    Screen.width / 2f - observedGameObject.transform.localScale.x / 2f,
                    Screen.height / 2f - observedGameObject.transform.localScale.y / 2f,
                    observedGameObject.transform.localScale.x,
                    observedGameObject.transform.localScale.y);

            Destroy(observedGameObject);

            // The reference rectangle is always twice as tall as it is wide, so this compares the
            // screen against a 1:2 aspect. Example: 1080x2400 gives 0.45, which is at most 0.5, so
            // the canvas follows width. 1920x1080 gives about 1.78, so it follows height.
            if ((Screen.width / (float)Screen.height) <= (observedRect.width / observedRect.height))
            {
                if (!Mathf.Approximately(gameObject.GetComponent<RectTransform>().localScale.x, Screen.width))
                {
                    gameObject.GetComponent<RectTransform>().localScale = new Vector3(Screen.width, Screen.width,
                        gameObject.GetComponent<RectTransform>().localScale.z);
                }

                if (!Mathf.Approximately(gameObject.GetComponent<CanvasScaler>().matchWidthOrHeight, 0))
                {
                    gameObject.GetComponent<CanvasScaler>().matchWidthOrHeight = 0;
                }
            }
            else
            {
                if (!Mathf.Approximately(gameObject.GetComponent<RectTransform>().localScale.x, Screen.height))
                {
                    gameObject.GetComponent<RectTransform>().localScale = new Vector3(Screen.height, Screen.height,
                        gameObject.GetComponent<RectTransform>().localScale.z);
                }

                if (!Mathf.Approximately(gameObject.GetComponent<CanvasScaler>().matchWidthOrHeight, 1))
                {
                    gameObject.GetComponent<CanvasScaler>().matchWidthOrHeight = 1;
                }
            }
        }

        #endregion
    }
}
