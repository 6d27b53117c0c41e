/*
 * Listens for deep-link activations and acts on them. A link carrying a "redeem_code" query value
 * may grant a gift to the current user and post a news item. Any other link is treated as a
 * permalink: its path is compared with the store or common scene address, that scene is loaded,
 * and a store or profile panel opens once loading completes. The component must have run Start
 * before links are handled, since that is where it subscribes.
 */
using System;
using ImaginationOverflow.UniversalDeepLinking;
using Objects;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Managers
{
    public class DeepLinkingManager : MonoBehaviour
    {
        private void Start()
        {
            // The subscription is never removed in the shown code, so the handler stays attached
            // after this component is gone.
            DeepLinkManager.Instance.LinkActivated += Instance_LinkActivated;
        }

        private void Instance_LinkActivated(LinkActivation s)
        {
            Uri uri;
            // Only absolute URIs are accepted; a relative or malformed link is logged and ignored.
            if (!Uri.TryCreate(s.Uri, UriKind.Absolute, out uri))
            {
                Debug.Log("Url is not correct");
                return;
            }

            string currentHost = uri.Host;
            string path = uri.LocalPath;
            string currentUri = uri.AbsoluteUri;
            string code = null;
            // QueryString may be null, so it is checked first; code remains null when the key is
            // missing.
            bool redeemCodeFound = s.QueryString != null && s.QueryString.TryGetValue("redeem_code", out code);
            Debug.Log("currentHost:" + currentHost);
            Debug.Log("path:" + path);
            Debug.Log("currentUri:" + currentUri);
            if (redeemCodeFound)
            {
                // Only the exact code "2022_gift" does anything; any other redeem code falls
                // through to default and is silently ignored.
                switch (code)
                {
                    case "2022_gift":
                        string unlockableId = "okay_okay";
                        string gifterNickname = "Özel Kod";
                        string giftMessage = "Hoş Geldin Hediyesi 🎁";
                        // The gift goes to the signed-in user's own Uid with the godlike box type,
                        // and SendGift's result is not checked here.
                        GiftsManager.Instance.SendGift(UserManager.CurrentUser.Uid, unlockableId, GiftBoxType.godlike.ToString(), gifterNickname, giftMessage);
                        // The news item expires ten days after redemption, measured from local
                        // time via DateTime.Now.
                        NewsManager.Instance.AddNews(new News() { title = "Hoş Geldin Hediyesi 🎁", message = "Kazandığın hediye paketini Giftbox kısmından açmayı unutma!", pushNotificationType = PushNotificationType.OpenGiftBox, pushNotificationData = "yeni_gift_box", expireDate = DateTime.Now.AddDays(10) }, true);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                Debug.Log("Permalink");

                // LocalPath is the URI path, for example "/store" for a link ending in "/store",
                // so it matches only if the scene address has the same form.
                if (string.IsNullOrEmpty(path))
                {
                    Debug.Log("Path is empty");
                }
                else if (path.Equals(AddressableManager.Singleton.storeSceneAddress))
                {
                    // LoadSceneMode.Single replaces the open scenes, so the panel is opened in
                    // Completed, after the new scene exists.
                    var handle = AddressableManager.Singleton.LoadSceneAsync(AddressableManager.Singleton.storeSceneAddress, LoadSceneMode.Single, true);
                    handle.Completed += (result) =>
                    {
                        // The store panel opens only if a main menu panel is found in the loaded
                        // scene.
                        if (UIManager.Instance.GetMainMenuPanel())
                        {
                            UIManager.Instance.OpenStorePanel(UIManager.Instance.GetMainMenuPanel());
                        }
                    };
                }
                else if (path.Equals(AddressableManager.Singleton.commonSceneAddress))
                {
                    var handle = AddressableManager.Singleton.LoadSceneAsync(AddressableManager.Singleton.commonSceneAddress, LoadSceneMode.Single, true);
                    handle.Completed += (result) =>
                    {
                        // This branch does not check for a main menu panel, unlike the store
                        // branch.
                        UIManager.Instance.OpenProfilePanel(UIManager.Instance.GetMainMenuPanel(), UserManager.CurrentUser);
                    };
                }
            }
        }
    }
}
