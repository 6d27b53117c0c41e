/*
 * Component that holds inspector references for a rewarded-ad button: its container, its event
 * trigger, the next-reward time text, the reward center and a time container, plus a reset time
 * starting at zero and a first-time flag starting true. Its lifecycle methods, Init, AdsReady,
 * ShowAd and Update have empty bodies.
 */
using Managers.MapManagers;
using Managers.PlayerManagers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Objects.PlayerRoles.Classic;
using TMPro;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;


namespace Handlers
{
    public class AdButtonHandler : MonoBehaviour
    {
        [SerializeField]
        private GameObject AdButtonContainer;
        [SerializeField]
        private EventTrigger RewardAdButton;
        [SerializeField]
        public TextMeshProUGUI NextRewardTime;
        [SerializeField]
        public GameObject RewardCenter;
        [SerializeField]
        private GameObject TimeContainer;
        private long resetInTime = 0L;
        private bool firstTime = true;
        
        void Start()
        {
        }

        public void Init()
        {
        }

        private void OnDestroy()
        {
        }

        private void AdsReady()
        {
        }

        public void ShowAd(PointerEventData data) { }

        private void Update(){ }
    }
}
