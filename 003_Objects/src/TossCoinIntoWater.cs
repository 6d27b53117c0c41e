/*
 * Runs a coin-toss panel: the player drags the coin, and once it is below the ledge trigger,
 * Update shows a random localized fortune, hides the coin and, 5 seconds later, completes the task
 * and closes the panel. Releasing the coin below the ledge starts a fall that OnGamepadUpdate
 * drives with a Slerp, and the same method drops a gamepad-held coin on Confirm or clamps the
 * cursor. With a gamepad, the panel registers itself with GamepadManager on enable or connect and
 * unregisters on disable or disconnect.
 */
using DG.Tweening;
using static GamepadCursor;
using Prefabs.UI.Task_Panels;
using Prefabs.UI.Task_Panels.Common;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TossCoinIntoWater : DraggableTaskPanel, IGamepadCursor, IGamepadCursorUpdate
{
    [SerializeField] RectTransform ledgeTrigger;
    [SerializeField] Transform coinMask;
    [SerializeField] GameObject coinObject;
    [SerializeField] Image coinImage;
    [SerializeField] TextMeshProUGUI fortuneText;
    [SerializeField] string[] fortuneTexts;
    [SerializeField] string[] fortuneKeys;
    [SerializeField] SfxGroup sfx;

    private DraggableItem coin;
    private Vector3 coinLocal;
    private bool coinHitWater;

    private float textPopupDelay;
    private float textHeight;
    private float coinDropPos;
    private float timeSinceDrop;
    private bool coinFalling;

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // Hides any fortune, shows the coin and clears the hit and falling flags so the panel can be opened again.
        fortuneText.gameObject.SetActive(false);
        coinHitWater = false;
        coinImage.enabled = true;
        coinFalling = false;

        if (IsGamepadConnected())
        {
            GamepadManager._instance.PushCursorAction(this.isActiveAndEnabled, this);
        }
    }

    private void OnDisable()
    {
        GamepadManager._instance.PopCursorAction(this);
    }

    private void Update()
    {
        CursorEvents?.OnGamepadCursorUpdated();

        // The coin being below the ledge with its image still shown means it has just reached the
        // water. Hiding the image below makes this block run only once per toss.
        if (coinObject.transform.position.y < ledgeTrigger.transform.position.y)
        {
            if (coinImage.enabled == true)
            {
                // The index is drawn over fortuneKeys and also used for fortuneTexts, so
                // fortuneTexts needs at least as many entries.
                int index = Random.Range(0, fortuneKeys.Length);

                fortuneText.SetText(Localization.Get(fortuneTexts[index]));
                fortuneText.gameObject.name = fortuneKeys[index];
                
                fortuneText.rectTransform.anchoredPosition = new Vector2(coinObject.transform.localPosition.x, 300f);
                fortuneText.rectTransform.DOAnchorPosY(500f, 5.0f);

                Color temp = new Color(1.0f, 1.0f, 1.0f, 0);

                Sequence sequence = DOTween.Sequence();

                // The text fades in over 0.5 s while rising to y 350 over 3 s. After a 1 s pause
                // it fades out, so it is gone at 4.5 s, before the 5 s close.
                sequence.Append(fortuneText.DOColor(Color.white, 0.5f));
                sequence.Join(fortuneText.rectTransform.DOAnchorPosY(350f, 3f).SetEase(Ease.OutCirc));
                sequence.AppendInterval(1.0f);
                sequence.Append(fortuneText.DOColor(temp, 0.5f));

                sequence.Play();

                textHeight = 300;

                // This 5 s countdown decides when the panel closes.
                textPopupDelay = 5.0f;
                coinHitWater = true;
                coinMask.gameObject.SetActive(true);
                coinImage.enabled = false;
            }

        }



        if (textPopupDelay > 0) textPopupDelay -= Time.deltaTime;

        // The hit flag keeps the close from firing while the countdown is idle at zero before any
        // toss. OnEnable clears the flag for the next opening.
        if (textPopupDelay <= 0 && coinHitWater == true)
        {
            this.taskCompleted = true;
            if (IsGamepadConnected())
            {
                GamepadHints._instance.EnableHintsImmediately(false, GamepadHints.HintType.Confirm);
            }
            ClosePanel();
        }
    }

    public void PickupCoin()
    {
        if (itemDown)
            return;

        // The coin's position is taken in panel space before reparenting and reassigned after it,
        // so the coin stays where it was.
        coinLocal = this.transform.InverseTransformPoint(coinObject.transform.position);
        coinObject.transform.parent = this.transform;
        coinObject.transform.localPosition = coinLocal;

        ClickItem(coinObject, ref coin);
    }

    public void ReleaseCoin()
    {
        ReleaseItem(ref coin);

        // The fall starts only if the coin is let go below the ledge and no fall is already
        // running.
        if (!coinFalling && coinObject.transform.position.y < ledgeTrigger.transform.position.y)
        {
            timeSinceDrop = 0f;
            coinFalling = true;
        }
    }

    public void OnGamepadConnected()
    {
        GamepadManager._instance.PushCursorAction(this.isActiveAndEnabled, this);

        if (coin != null)
        {
            if (coin.heldByGamepad)
            {
                OnGamepadMovePanel();
            }
        }
    }

    public void OnGamepadDisconnected(bool closingPanel)
    {
        DropDownForHints();

        GamepadManager._instance.PopCursorAction(this);
    }

    public void OnGamepadUpdate()
    {
        if (coin != null)
        {
            if (coin.heldByGamepad)
            {
                // Confirm either pressed or released this frame drops the coin.
                if (InputManager._instance.player.input.actions["Confirm"].WasPressedThisFrame() || InputManager._instance.player.input.actions["Confirm"].WasReleasedThisFrame())
                {
                    ReleaseCoin();
                }


                else
                {
                    Vector2 pos = coin.icon.rectTransform.localPosition;
                    Vector2 size = coin.icon.rectTransform.localScale;
                    Vector2 other = coinObject.transform.localPosition;


                    other.y -= 80;

                    // The cursor may rise at most 40 units above originalMousePosition.
                    if (pos.y > originalMousePosition.y + 40)
                    {
                        pos.y = originalMousePosition.y + 40;
                    }

                    GamepadCursor._instance.ClampCursor(pos, Vector2.zero);
                }
            }
        }

        if (coinFalling)
        {
            // The fall takes 0.3 s: at 0.15 s the Slerp factor is 0.5, and from 0.3 s on it is
            // clamped at 1, which puts the coin at the ledge height with z 0.
            float adjustedTime = timeSinceDrop / 0.3f;

            coinObject.transform.position = Vector3.Slerp(coinObject.transform.position, 
                new Vector3(coinObject.transform.position.x, ledgeTrigger.transform.position.y, 0), adjustedTime);

            timeSinceDrop += Time.deltaTime;
        }
    }
}
