using System;
using System.Collections;
using Photon.Pun;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The pickup's variants and its flipper. A spawned pickup has several variants (child visuals);
/// while the flipper runs, the master client shows one variant after another, every
/// flipInterval seconds, and every client follows by RPC. The variant shown is the toggled one
/// (-1 when none is).
/// </summary>
public partial class Pickup
{
    /// <summary>What a variant does when its effect is resolved; it gets the effect's multiplier.</summary>
    [Serializable]
    public class PickupEffectEvent : UnityEvent<float>
    {
    }

    [SerializeField] private GameObject[] toggledVariants = new GameObject[0];

    /// <summary>One effect per variant, by the same index as toggledVariants.</summary>
    [SerializeField] private PickupEffectEvent[] variantEffects = new PickupEffectEvent[0];

    [SerializeField] private float flipInterval = 5f;

    private int toggledIndex = -1;

    private Coroutine flipper;

    private PhotonView pickupView;

    private PhotonView PickupView => pickupView != null ? pickupView : (pickupView = GetComponent<PhotonView>());

    /// <summary>Whether one of the variants is shown.</summary>
    public bool IsToggled => toggledIndex >= 0;

    /// <summary>Whether the flipper runs (on the master client only).</summary>
    public bool IsFlipping => flipper != null;

    /// <summary>
    /// The spawner passes the position as the first instantiation value, so every client's copy
    /// knows its position.
    /// </summary>
    private void Start()
    {
        object[] data = PickupView != null ? PickupView.InstantiationData : null;
        if (data != null && data.Length > 0 && data[0] is int position)
            SetPositionIndex(position);
    }

    /// <summary>The index of the variant shown, or -1 when none is.</summary>
    public int GetSpecificToggledIndex() => toggledIndex;

    /// <summary>
    /// Shows (visible) or hides the given variant on this client. Showing a variant hides the
    /// others; hiding it leaves no variant toggled. An index outside the variants is ignored.
    /// </summary>
    public void ControlPickupVisibility(bool visible, int variantIndex)
    {
        if (variantIndex < 0 || variantIndex >= toggledVariants.Length)
            return;
        for (int i = 0; i < toggledVariants.Length; i++)
        {
            if (toggledVariants[i] != null)
                toggledVariants[i].SetActive(visible && i == variantIndex);
        }
        if (visible)
            toggledIndex = variantIndex;
        else if (toggledIndex == variantIndex)
            toggledIndex = -1;
    }

    /// <summary>Starts the flipper on the master client; it does nothing elsewhere or when it runs already.</summary>
    public void EnableFlipper()
    {
        if (!PhotonNetwork.IsMasterClient || flipper != null || toggledVariants.Length == 0)
            return;
        flipper = StartCoroutine(Flip());
    }

    /// <summary>Stops the flipper and hides the variant shown on every client.</summary>
    public void DisableFlipper()
    {
        StopFlipper();
        if (PickupView != null && PhotonNetwork.IsMasterClient)
            PickupView.RPC(nameof(SetToggledVariantRPC), RpcTarget.All, -1);
        else
            SetToggledVariantRPC(-1);
    }

    /// <summary>
    /// Runs the effect of the variant shown with the given multiplier, then hides the variant.
    /// Nothing happens when no variant is shown.
    /// </summary>
    public void ResolvePickupEffect(float multiplier)
    {
        if (!IsToggled)
            return;
        int index = toggledIndex;
        if (index < variantEffects.Length && variantEffects[index] != null)
            variantEffects[index].Invoke(multiplier);
        ControlPickupVisibility(false, index);
    }

    /// <summary>The round is over: the flipper stops and this client's copy shows no variant.</summary>
    public void OnRoundEnded()
    {
        StopFlipper();
        SetToggledVariantRPC(-1);
    }

    [PunRPC]
    private void SetToggledVariantRPC(int variantIndex)
    {
        if (variantIndex < 0)
        {
            if (IsToggled)
                ControlPickupVisibility(false, toggledIndex);
            return;
        }
        ControlPickupVisibility(true, variantIndex);
    }

    private void StopFlipper()
    {
        if (flipper == null)
            return;
        StopCoroutine(flipper);
        flipper = null;
    }

    private IEnumerator Flip()
    {
        while (true)
        {
            int next = (toggledIndex + 1) % toggledVariants.Length;
            if (PickupView != null)
                PickupView.RPC(nameof(SetToggledVariantRPC), RpcTarget.All, next);
            else
                SetToggledVariantRPC(next);
            yield return new WaitForSeconds(Mathf.Max(0.1f, flipInterval));
        }
    }
}
