/*
 * Drives a chandelier trap through an Animator bool: StartRound clears FallDown and Sabotage sets
 * it. CrashChandelier plays the crash sound and, when a CameraHandler exists, a camera shake. It
 * then gathers player and body colliders that touch the hit collider and those that touch a second
 * close-range collider, and passes both lists to CheckClosePlayers.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;


public class ChandelierHandler : MonoBehaviour
{
    [SerializeField]
    private Animator chandelier;

    [SerializeField]
    private AudioClip crashNoise;

    [SerializeField]
    private Collider2D chandelierCollider;

    [SerializeField]
    private Collider2D chandelierCloseCollider;

    public void StartRound()
    {
        chandelier.SetBool("FallDown", false);
    }

    public void Sabotage()
    {
        chandelier.SetBool("FallDown", true);
    }

    public void CrashChandelier()
    {
        BetterSoundsManager.Instance.PlayBetterSound(crashNoise, this.transform.position, 1f, new BetterSoundsManager.BetterSoundOptions(SoundFalloffType.HEAVY, 16f));
        if(CameraHandler.Instance)
        {
            CameraHandler.Instance.TriggerNoise(5f, 0.35f);
        }
        List<Collider2D> squashed = new List<Collider2D>();
        // Both queries use the same three-layer filter with triggers included, so trigger
        // colliders on those layers count as hits.
        this.chandelierCollider.OverlapCollider(new ContactFilter2D
        {
            useLayerMask = true,
            layerMask = LayerMask.GetMask(new string[]
            {
                "Player",
                "Player New",
                "BodyColliders(New)"
            }),
            useTriggers = true
        }, squashed);
        List<Collider2D> close = new List<Collider2D>();
        this.chandelierCloseCollider.OverlapCollider(new ContactFilter2D
        {
            useLayerMask = true,
            layerMask = LayerMask.GetMask(new string[]
            {
                "Player",
                "Player New",
                "BodyColliders(New)"
            }),
            useTriggers = true
        }, close);
        this.CheckClosePlayers(squashed, close);
    }

    private void CheckClosePlayers(List<Collider2D> squash, List<Collider2D> close)
    {
    }
}
