using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace MenuScene
{
    /// <summary>
    /// The start scenes' manager: which section of the login flow each scene is (by build index),
    /// and the loading bar it fills while the game loads.
    /// </summary>
    public partial class MenuSceneManager : Singleton<MenuSceneManager>
    {
        /// <summary>The login flow's scenes, by build index.</summary>
        public enum LoginSceneSections
        {
            START_SCENE
        }

        public Image loadBar;

        /// <summary>How long the loading bar takes to fill.</summary>
        public float loadBarSeconds = 3f;

        public void AnimateLoadBar() => StartCoroutine(C_AnimateLoadBar());

        private IEnumerator C_AnimateLoadBar()
        {
            if (loadBar == null) yield break;
            for (float time = 0f; time < loadBarSeconds; time += Time.deltaTime)
            {
                loadBar.fillAmount = time / loadBarSeconds;
                yield return null;
            }
            loadBar.fillAmount = 1f;
        }
    }
}
