/*
 * Keeps the image, sprites, squeak clips and audio source for a merry-go-round spin run as a
 * SimpleCoroutine; as shown, ExecuteCoroutine does nothing and the spin coroutine yields one frame
 * and ends.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SpinMerryGoRoundFinishRoutine : SimpleCoroutine
{
    [SerializeField] private Image merryGoRoundImage;
    [SerializeField] private Sprite[] merryGoRoundSprites;
    [SerializeField] private AudioClip[] squeakSounds;
    [SerializeField] private AudioSource audioSource;
    [SerializeField] private uint spinSpeed;
    private uint currentStepIndex = 0;
    private byte totalNumberOfResets = 0;

    public override void ExecuteCoroutine(MonoBehaviour master_)
    {
    }

    private IEnumerator ContinuallySpinMerryGoRound()
    {
        yield return null;
    }

    private void UpdateMerryGoRoundStep()
    {
    }
}
