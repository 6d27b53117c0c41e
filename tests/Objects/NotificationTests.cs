/*
 * Walks an IntercomNotification card through its life. After the intercom is visited, Show fills
 * the hat and body images from the recipient's cosmetics through ShopHandler, colours the sine
 * wave with the owner's intercom colour and starts the card at zero scale. Over the following
 * frames the wave sways. RemoveNotification takes the card out of NotificationHandler's list and
 * deactivates it only once StartHide has been called. ShopHandler and NotificationHandler are
 * shared singletons, so the finally block undoes every entry the test adds to them.
 */
using Handlers.GameHandlers.PlayerHandlers;
using UI.Notifications;
using UnityEngine;
using Xunit;

namespace Tests.Objects
{
    public class NotificationTests
    {
        [Fact]
        public void AnIntercomCardShowsTheCallsRecipientAndOwnersColourSwaysOnTheLoopAndLeavesTheListsOnlyOnceHidden()
        {
            var hatSprite = new Sprite();
            var bodySprite = new Sprite();
            // Registers the hat id the recipient wears so that Show can find its icon sprite.
            ShopHandler.Instance.Hats.TraitDatas["hat-1"] = new ShopHandler.TraitData { Icon = new Icon { Sprite = hatSprite } };
            ShopHandler.Instance.Body.defaultBody = bodySprite;
            var owner = Frames.Inactive("owner").AddComponent<PlayerController>();
            owner.IntercomColor = Color.green;
            var recipient = Frames.Inactive("recipient").AddComponent<PlayerController>();
            recipient.Cosmetics = new CosmeticsData { hat = "hat-1" };
            var intercom = new GameObject("intercom").AddComponent<IntercomMechanic>();
            intercom.Owner = owner;
            intercom.Recipient = recipient;
            var card = UIParts.Prefab<IntercomNotification>("intercom card");
            card.gameObject.SetActive(true);
            var hat = (UnityEngine.UI.Image)Fields.Get(card, "hat");
            var wave = (UnityEngine.UI.Image)Fields.Get(card, "sineWave0");
            try
            {
                intercom.Visit();
                card.Show();
                Assert.Same(hatSprite, hat.sprite);
                Assert.True(hat.preserveAspect);
                // The recipient's cosmetics name no clothes, so that image gets no sprite, while
                // the body image takes the default body sprite.
                Assert.Null(((UnityEngine.UI.Image)Fields.Get(card, "clothes")).sprite);
                Assert.Same(bodySprite, ((UnityEngine.UI.Image)Fields.Get(card, "body")).sprite);
                Assert.Equal(Color.green, wave.color);
                Assert.Equal(Vector3.zero, card.transform.localScale);
                Frames.Wait(1f);
                // After a second the wave's x equals sin(fixedTime × 0.5) × 115 to three decimal
                // places. The nonzero check rules out a wave that never moved.
                Assert.Equal(Mathf.Sin(Time.fixedTime * 0.5f) * 115f, wave.rectTransform.anchoredPosition.x, 3);
                Assert.NotEqual(0f, wave.rectTransform.anchoredPosition.x);

                NotificationHandler.Instance.notifications.Add(card);
                // Before StartHide, removal does nothing and the card stays in the list.
                card.RemoveNotification();
                Assert.Contains(card, NotificationHandler.Instance.notifications);
                card.StartHide();
                card.RemoveNotification();
                Assert.DoesNotContain(card, NotificationHandler.Instance.notifications);
                Assert.False(card.gameObject.activeSelf);
            }
            finally
            {
                intercom.Leave();
                ShopHandler.Instance.Hats.TraitDatas.Remove("hat-1");
                ShopHandler.Instance.Body.defaultBody = null;
                NotificationHandler.Instance.notifications.Remove(card);
                foreach (var obj in new Object[] { owner.gameObject, recipient.gameObject, intercom.gameObject, card.gameObject }) Object.DestroyImmediate(obj);
            }
        }
    }
}
