/*
 * Runs a fire-lighting panel: the player grabs a knife as a draggable item, and each flint spark
 * that passes its chance roll may ignite the fire and grow the flint rect by 10%. Once the flint's
 * x scale passes 1.9, any StartFireTask in the scene is marked lit, the task completes and the
 * panel closes. With a gamepad, the panel registers itself with GamepadManager on enable or
 * connect and unregisters on disable or disconnect.
 */
using static GamepadCursor;
using Prefabs.UI.Task_Panels;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class StartFire : DraggableTaskPanel, IGamepadCursor
{
    [SerializeField] Animator fireAnimator;
    [SerializeField] Animator sparkAnimator;
    [SerializeField] RectTransform flintRect;
    [SerializeField] GameObject knife;
    [SerializeField] Transform knifeTrigger;
    [SerializeField] SfxGroup sfx;

    private int resetHash;
    private int fireHash;

    private DraggableItem knifeItem;

    private Vector3 oldKnifePos;
    private float timeSinceLastSpark;
    private Vector3 knifeLocal;

    protected override void Awake()
    {
        base.Awake();
        resetHash = Animator.StringToHash("Reset");
        fireHash = Animator.StringToHash("Fire");
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // Playing the Reset state on every enable restarts the fire animation from that state when
        // the panel is reopened.
        fireAnimator.Play(resetHash);

        if (IsGamepadConnected())
        {

            GamepadManager._instance.PushCursorAction(this.isActiveAndEnabled, this, -1);
        }
    }

    private void OnDisable()
    {
        GamepadManager._instance.PopCursorAction(this);
    }

    private void Update()
    {
        CursorEvents?.OnGamepadCursorUpdated();

        timeSinceLastSpark += Time.deltaTime;
        // While a gamepad holds the knife, each frame either drops it on a confirm button or keeps
        // the gamepad cursor clamped to the knife icon's position.
        if (knifeItem != null)
        {
            if (knifeItem.heldByGamepad)
            {

                bool confirmSelect = false;
                int index = GamepadManager._instance.index;
                // When lastKnownInteract is above zero, a press of A or square on the gamepad at
                // GamepadManager's index drops the knife; otherwise a release of either button
                // does.
                if (GamepadManager._instance.lastKnownInteract > 0)
                {
                    confirmSelect = Gamepad.all[index].aButton.wasPressedThisFrame || Gamepad.all[index].squareButton.wasPressedThisFrame;
                }
                else
                {
                    confirmSelect = Gamepad.all[index].aButton.wasReleasedThisFrame || Gamepad.all[index].squareButton.wasReleasedThisFrame;
                }

                if (confirmSelect)
                {
                    ReleaseKnife();
                }

                else
                {
                    GamepadCursor._instance.ClampCursor(knifeItem.icon.rectTransform.localPosition, Vector2.zero);
                }
            }
        }
    }

    public void GrabKnife()
    {
        // No new grab starts while the inherited itemDown flag is set.
        if (itemDown)
            return;

        ClickItem(knife, ref knifeItem, true);
    }

    public void ReleaseKnife()
    {
        ReleaseItem(ref knifeItem);
    }

    private void SparkFlint(float magnitude)
    {
        // A flint already grown past scale 2 gives no more sparks.
        if (flintRect.localScale.x > 2)
            return;

        // The chance falls as the flint grows: magnitude 50 gives 50/100 = 0.5 at scale 1 and
        // 50/150 ≈ 0.33 at scale 1.5. A magnitude of at least 100 times the scale always sparks,
        // because Random.Range(0f, 1f) never exceeds 1.
        float chance = magnitude / (100f * flintRect.localScale.x);

        if (Random.Range(0f, 1f) > chance)
            return;

        sparkAnimator.Play(resetHash, 0, 0f);
        sparkAnimator.Play(0, 0, 0f);

        // The integer Random.Range excludes 100, so only 91 to 99 pass: 9 in 100 sparks ignite.
        // From scale 1, the seventh ignition reaches 1.1^7 ≈ 1.95 and completes the task.
        if (Random.Range(0, 100) > 90)
        {
            // Reset is played before Fire, so each ignition goes through the Reset state before
            // Fire plays.
            fireAnimator.Play(resetHash);
            fireAnimator.Play(fireHash);


            flintRect.localScale *= 1.1f;

            if (flintRect.localScale.x > 1.9f)
            {
                StartFireTask fireTask = FindAnyObjectByType<StartFireTask>();
                if (fireTask != null)
                    fireTask.lit = true;

                this.taskCompleted = true;
                ClosePanel();

            }
        }

        // The sound plays for every spark that passed the chance roll, whether or not it ignited.
        sfx.PlaySound();
    }


    public void OnGamepadConnected()
    {
        GamepadManager._instance.PushCursorAction(this.isActiveAndEnabled, this, -1);

        if (knifeItem != null)
        {
            // A knife still held by the gamepad when it connects is handed to OnGamepadMovePanel.
            if (knifeItem.heldByGamepad)
            {
                OnGamepadMovePanel();
            }
        }
    }

    public void OnGamepadDisconnected(bool closingPanel)
    {
        // The panel calls DropDownForHints before it leaves the cursor-action stack.
        DropDownForHints();

        GamepadManager._instance.PopCursorAction(this);
    }

}
