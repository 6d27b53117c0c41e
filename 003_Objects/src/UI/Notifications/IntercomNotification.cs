/*
 * Shows an intercom call card. Show reads the intercom currently being visited, dresses the goose
 * portrait in the recipient's cosmetics, tints both sine waves with the owner's intercom colour
 * and zeroes the scale before calling the base Show. FixedUpdate then slides the two waves
 * sideways on every physics step.
 */
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Notifications
{
    public partial class IntercomNotification : NotificationBase
    {
        [Header("Goose")]
        [SerializeField] private Image hat;
        [SerializeField] private Image clothes, eyes, body, card;

        [Header("Intercom")]
        [SerializeField] private Image sineWave0;
        [SerializeField] private Image sineWave1;
        private GamePanelHandler gamePanel;

        private const float SINE_WAVE_SPEED = 0.5f, SINE_WAVE_MAX_X = 115f;

        public override void Show()
        {
            IntercomMechanic intercom = IntercomMechanic.CurrentlyVisiting;

            SetPlayer(intercom.Recipient);
            SetSineWaveColor(intercom.Owner.IntercomColor);
            transform.localScale = new Vector3(0, 0, 0);
            base.Show();
        }

        public void SetGamePanel(GamePanelHandler _gamePanel)
        {
            gamePanel = _gamePanel;
        }

        public void SetPlayer(PlayableEntity entity)
        {
            PlayableEntity player = entity;

            // Each slot without an active cosmetic is cleared, except the body, which is looked up
            // from its current sprite instead of being emptied.
            if (player.Cosmetics.ActiveCosmetics.TryGetValue(HatData.COSMETIC_ID, out string hatId))
                SetCosmeticSprite(hatId, hat);
            else hat.sprite = null;

            if (player.Cosmetics.ActiveCosmetics.TryGetValue(ClothesData.COSMETIC_ID, out string clothesId))
                SetCosmeticSprite(clothesId, clothes);
            else clothes.sprite = null;

            if (player.Cosmetics.ActiveCosmetics.TryGetValue(EyesData.COSMETIC_ID, out string eyesId))
                SetCosmeticSprite(eyesId, eyes);
            else eyes.sprite = null;

            if (player.Cosmetics.ActiveCosmetics.TryGetValue(BodyData.COSMETIC_ID, out string bodyId))
                SetCosmeticSprite(bodyId, body);
            else body.sprite = ShopHandler.Instance.Body.GetBodyForCosmetic(body.sprite, string.Empty).Sprite;
        }

        public void SetSineWaveColor(Color color)
        {
            sineWave0.color = color;
            sineWave1.color = color;
        }

        private void FixedUpdate()
        {
            // Wave 0 repeats every 2π/0.5 ≈ 12.6 s and wave 1, at 1.63 times that rate, about
            // every 7.7 s, so the two drift in and out of step. At fixedTime 2, now is 1, so wave
            // 0 sits at sin(1)·115 ≈ 96.8 and wave 1 at −sin(1.63)·115 ≈ −114.8. Only x moves; y
            // is kept.
            float now = Time.fixedTime * SINE_WAVE_SPEED;
            float amp = Mathf.Sin(now);
            float amp1 = Mathf.Sin(now * 1.63f);
            sineWave0.rectTransform.anchoredPosition =
                new Vector2(amp * SINE_WAVE_MAX_X, sineWave0.rectTransform.anchoredPosition.y);
            sineWave1.rectTransform.anchoredPosition =
                new Vector2(amp1 * -SINE_WAVE_MAX_X, sineWave1.rectTransform.anchoredPosition.y);
        }
    }
}
