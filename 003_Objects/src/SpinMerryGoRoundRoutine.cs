/*
 * Keeps a merry-go-round's image, sprites, squeak clips and wanted number of full turns, with a
 * start position, step distances and a SimpleInteractions_IO workflow step as private state; as
 * shown, ExecuteCoroutine does nothing and SpinMerryGoRound yields one frame and ends.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SpinMerryGoRoundRoutine : SimpleCoroutine
{
    [SerializeField] private Image merryGoRoundImage;
    [SerializeField] private Sprite[] merryGoRoundSprites;
    [SerializeField] private AudioClip[] squeakSounds;
    [SerializeField] private AudioSource audioSource;
    [SerializeField] private uint numberOfTotalRotations;
    private SimpleInteractions_IO simpleInteractions;
    private Vector2 startPosition;
    private SimpleInteractions_IO.WorkflowStep spinningStep;
    private float stepDistanceInterval;
    private byte totalNumberOfResets = 0;
    private float stepDistance;
    private uint currentStepIndex = 0;

    public override void ExecuteCoroutine(MonoBehaviour master_)
    {
    }

    private IEnumerator SpinMerryGoRound()
    {
        yield return null;
    }

    private void UpdateMerryGoRoundStep(Vector2 position)
    {
    }
}
