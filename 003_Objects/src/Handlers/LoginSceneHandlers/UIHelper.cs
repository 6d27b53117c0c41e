using System;
using Coffee.UIExtensions;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;
using Date = Managers.Date;

namespace Handlers.LoginSceneHandlers
{
	/// <summary>
	/// - Sequencer, handles most of the logic of the login scene
	/// </summary>
    public class UIHelper : MonoBehaviour
    {
        [Header("Handlers")]
        public CreateAccountPanelHandler createAccountPanelHandler;
        public LoginGamepadHandler loginGamepadHandler;

        
        public static UIHelper Instance;

        private bool changingToMainScene;
        [Header("Panels")] 
        public GameObject startPanel;
        public GameObject createAccountPanel;
        public GameObject loadingPanel;
        public GameObject forgotPasswordPanel;
        public GameObject fillInfoPanel;
        public GameObject logoutButton;
        public GameObject verificationPanel;
        
        [Header("Loading")]
        public Button loadingPanelButton;
        public Button loadingRefreshPanelButton;

        [Header("EULA")] 
        [SerializeField] private Scrollbar _EULAPos;
        [SerializeField] private ModularUIButtonHandler _EULAAgreeButton;
        
        [Header("iOS")] 
        [SerializeField] private GameObject[] iosLoginButtons;
        public bool inSignInScene;

        private void Awake()
        {
            Instance = this;
            var splashScreen = GameObject.FindGameObjectWithTag("SplashCanvas");
            if (splashScreen != null)
            {
                Destroy(splashScreen);
            }
            
            EasyMedia.OnSignInSuccessful += HandleSignInSuccessful;

            EasyFirebase.targetScene = "UI_MainMenu";
            SoundManager.Instance.PlayTrack(ETrackType.LOGIN);



            loadingPanelButton.onClick.AddListener(() =>
            {
                GSingleton.I.StopLoadingCoroutines();
                loadingPanel.SetActive(false);
            });

            try
            {
                loadingRefreshPanelButton.onClick.AddListener(() =>
                {
                    loadingRefreshPanelButton.gameObject.SetActive(false);
                    CoreGHandler.I.ResetApp();
                });

                foreach (var iosLoginButton in iosLoginButtons)
                {
                    if(!PlayFabHandler.Instance.logAppleSignInData.connectionEnabled)
                        iosLoginButton.SetActive(false);
                }
            }
            catch (Exception e)
            {
#if UNITY_EDITOR
                Debug.LogWarning(e + "| you never should be here======> UIHelper - Awake");
#endif
            }
        }
        
        private void HandleSignInSuccessful()
        {
            logoutButton.SetActive(CheckLoginType.ignore_EasyMedia || CheckLoginType.Check);
        }

        private void OnDestroy()
        {
            EasyMedia.OnSignInSuccessful -= HandleSignInSuccessful;
        }

        public void ClosePanels()
        {
            ClickController.Instance.BlockForTime(0.05f);
            try
            {
                createAccountPanel.SetActive(false);
                loadingPanel.SetActive(false);
                forgotPasswordPanel.SetActive(false);
                fillInfoPanel.SetActive(false);
                verificationPanel.SetActive(false);
            }
            catch (Exception e)
            {
#if UNITY_EDITOR
                Debug.LogWarning(e + "| you never should be here======> UIHelper - ClosePanels");
#endif
            }
        }

        public void OpenStartPanel()
        {
            if (LoadManager.Instance && LoadManager.Instance.Loading.IsOpen())
                return;
            
            ClickController.Instance.BlockForTime(0.05f);
            try
            {
                startPanel.SetActive(true);

                if (loginGamepadHandler)
                    loginGamepadHandler.SelectLastButton();
            }
            catch (Exception e)
            {
#if UNITY_EDITOR
                Debug.LogWarning(e + "| you never should be here======> UIHelper - OpenStartPanel ");
#endif
            }
        }

        public void OpenStartPanelOveride()
        {
            ClickController.Instance.BlockForTime(0.05f);
            startPanel.SetActive(true);
        }

        
        public void OpenCreateAccountPanel()
        {
            ClosePanels();
            ClickController.Instance.BlockForTime(0.05f);
            createAccountPanel.SetActive(true);
        }

        public void OpenMenuPanel()
        {
            ClosePanels();
            ClickController.Instance.BlockForTime(0.05f);
        }

        public void OpenLoadingPanel(UnityAction abortButton = null)
        {
            ClosePanels();
            ClickController.Instance.BlockForTime(0.05f);
            loadingPanel.SetActive(true);
            
            if (abortButton == null)
			{
                loadingPanelButton.gameObject.SetActive(false);
			}
            else
			{
                loadingPanelButton.gameObject.SetActive(true);
                loadingPanelButton.onClick.RemoveAllListeners();
                loadingPanelButton.onClick.AddListener(abortButton.Invoke);
			}
        }
        public void OpenForgotPasswordPanel()
        {
            ClosePanels();
            ClickController.Instance.BlockForTime(0.05f);
            forgotPasswordPanel.SetActive(true);
        }

        public void OpenFillInfoPanel()
        {
            ClickController.Instance.BlockForTime(0.05f);
            fillInfoPanel.SetActive(true);
        }
        
        public void OpenInfoPanel(string info, UnityAction callback)
        {
            ClickController.Instance.BlockForTime(0.05f);
            OpenMenuPanel();
            createAccountPanel.SetActive(true);

            var infoPanel = Instantiate(Resources.Load<GameObject>("Prefabs/LoginScene/InfoDialog"), createAccountPanel.transform).GetComponent<InfoDialog>();
            
            infoPanel.messageText.text = info;

            if (callback == null)
            {
                infoPanel.closeButton.gameObject.SetActive(false);
            }
            else
            {
                infoPanel.closeButton.onClick.AddListener(callback.Invoke);
                infoPanel.okButton.onClick.AddListener(callback.Invoke);
            }
            
        }

        public void OpenVerificationPanel()
        {
            ClickController.Instance.BlockForTime(0.05f);
            verificationPanel.SetActive(true);
        }
        

        public void OnExitClick()
        {
            ClickController.Instance.BlockForTime(0.05f);
            Application.Quit();
        }
    }
}
