using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SceneManagement;
using Sprite = UnityEngine.Sprite;
using Image = UnityEngine.UI.Image;

/// <summary>
/// Loading panel that can be found on main menu and login scenes
/// </summary>

namespace Handlers.LoadingSceneHandlers
{
    public partial class LoadingPanelHandler : MonoBehaviour
    {
        [SerializeField] private Image background;
        [SerializeField] private GameObject loading;
        
        private void OnDestroy()
        {
            loading = null;
            background = null;
        }
        
        public void OpenPanel()
        {
            loading.SetActive(true);
        }
        
        public void OpenPanel(string sceneName, Action spriteLoaded)
        {
            OpenPanel();

            switch (sceneName)
            {
                case Scenes.MainMenu:
                    spriteLoaded += () => background.color = new Color(0.2431719f, 0.3152645f, 0.9056604f);
                    break;
                case Scenes.Login:
                    spriteLoaded += () => background.color = new Color(0.1725489f, 0.1725489f, 0.1725489f);
                    break;
                case Scenes.Lobby:
                    spriteLoaded += () => background.color = new Color32(48, 31, 220, 255);
                    break;
                default:
                    background.gameObject.SetActive(false);
                    spriteLoaded = null;
                    break;
            }
            if (spriteLoaded != null)
            {
                var spriteBackground = AssetPool.Instance.GetRandomAssetBySubject(Managers.Date.month, Managers.Date.day);
                if (spriteBackground == null || Debug.isDebugBuild)
                {
                    var values = Enum.GetValues(typeof(Month));
                    spriteBackground = AssetPool.Instance.GetRandomAssetBySubject(values.GetValue(UnityEngine.Random.Range(0, values.Length)));
                }
            
                if (spriteBackground == null) {background.gameObject.SetActive(false);}
                else
                {
                    background.gameObject.SetActive(true);
                    background.rectTransform.sizeDelta = Vector2.zero;
                    StartCoroutine(LoadImage(spriteBackground, sprite =>
                    {
                        SetBackground(sprite);
                        spriteLoaded?.Invoke();
                    }));
                }
            }
        }

        public void ClosePanel()
        {
            loading.SetActive(false);
        }

        public bool IsOpen()
        {
            return loading.activeSelf;
        }
        
        public void SetBackground(Sprite sprite)
        {
            background.sprite = null;
            background.gameObject.SetActive(true);
            background.sprite = sprite;

            var imageRatio = sprite.rect.width / sprite.rect.height;

            try
            {
                if (imageRatio < 1304f / Screen.height)
                {
                    background.rectTransform.sizeDelta = new Vector2(Screen.width, Screen.width / imageRatio);
                }
                else
                {
                    background.rectTransform.sizeDelta = new Vector2(Screen.height * imageRatio, Screen.height*2.1f);
                }
            }
            catch (Exception e)
            {
#if UNITY_EDITOR
                Debug.LogWarning(e + "| you never should be here======> LoadingPanelHandler - SetBackground");
#endif
            }
            AssetPool.Instance.RemoveFromPool(sprite);
        }
    }
}
