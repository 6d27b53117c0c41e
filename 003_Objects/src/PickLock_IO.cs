using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Prefabs.UI.Task_Panels.Common;

/// <summary>
/// Lock minigame panel. Each of the five blocks is raised by clicking it, which animates the block,
/// its spring and the pick and marks that block as set.
/// </summary>
public class PickLock_IO : TaskPanel {
    // Other GameObjects
    [SerializeField]
    private GameObject pick;
    [SerializeField]
    private GameObject[] springs;
    [SerializeField]
    private GameObject[] blocks;

    // UI Elements
    [SerializeField]
    private Image behindMaskBG;

    // Vector Arrays
    [SerializeField]
    private Vector3[] completionMaskPositions;
    [SerializeField]
    private float[] completionMaskWidths;
    [SerializeField]
    private Vector3[] blockPositions;
    [SerializeField]
    private Vector3[] springPositions;
    [SerializeField]
    private float[] springHeights;
    [SerializeField]
    private Vector3[] pickPositions;

    // SFXes
    [SerializeField]
    private SfxGroup sfx;

    // Lock Configuration
    private int[] currentLockConfig;
    /// <summary>
    /// Compared element by element with currentLockConfig in CheckSolution. Only the value 1 is
    /// ever written into currentLockConfig, so entries holding 2 or 3 never match.
    /// </summary>
    private int[] solutionLockConfig;
    private int numCorrect;

    // Lerp animations
    private bool isInitialized;
    private Vector3 tempBlockPosition;
    private Vector3 tempSpringPosition;
    private Vector2 tempSpringSize;
    private Vector3 blockOvershootPosition;
    private Vector3 springOvershootPosition;
    private Vector3 springCompressOvershoot;
    private Vector3 pickIdlePosition;
    private float time;

    // Animation
    public Animator lockAnimator;
    public string[] animationClipName;
    public float duration;

    /// <summary>
    /// Setup runs only once per component lifetime. Re-enabling the panel keeps the lock state, the
    /// positions and the progress from the previous time it was shown.
    /// </summary>
    protected override void OnEnable() {
        base.OnEnable();

        // Initialize Maximum configuration possible
        if (!isInitialized) {
            // Initialize temporary positions to store current state of lock
            tempBlockPosition = blocks[0].transform.localPosition;
            tempSpringPosition = springs[0].transform.localPosition;
            tempSpringSize = new Vector2(29.1673f, 471.8641f); // Uncompressed Spring Height

            // Initialize overshoot locations for block, spring, and spring compression
            blockOvershootPosition = new Vector3(-322f, 292.2f, 0f);
            springOvershootPosition = new Vector3(-322f, 312.2f, 0f);
            springCompressOvershoot = new Vector3(-322f, -122.4f, 0f);

            // Initialize pick idle position for check after completion
            pickIdlePosition = new Vector3(-322f, 292.2f, 0f);

            // Initialize timer to track movement animation
            time = 0f;

            // Initialize lock configuration to be unlocked
            currentLockConfig = new int[5] { 0, 0, 0, 0, 0 };

            // Store solution
            solutionLockConfig = new int[5] { 1, 1, 1, 2, 3 };

            // Track number of correctly configured blocks
            numCorrect = 0;

            // Set background bar to 0 locked in
            UpdateCompletionBar(numCorrect);

            // Set Animation reference when played
            lockAnimator.PlayInFixedTime(animationClipName[0]);

            isInitialized = true;
        }
    }

    /// <summary>
    /// Moves the lock for the block clicked. Also updates blue bar with number of blocks correctly positioned.
    /// </summary>
    /// <param name="index">Index of the block (0-4 left to right)</param>
    public void ClickBlock(int index) {
        // Move lock
        MoveLock(index);

        // Update blue bar
        UpdateCompletionBar(numCorrect);
        // Every pin set as the solution has it opens the lock.
        if (CheckSolution())
            CompleteTask();
    }

    /// <summary>
    /// Moves the block, its spring and the pick to their next positions.
    /// </summary>
    /// <param name="blockNumber"></param>
    public void MoveLock(int blockNumber) {
        // Get current block position
        tempBlockPosition = blocks[blockNumber].transform.localPosition;

        // Get next block position
        Vector3 endBlock = blockPositions[blockNumber];

        // Get current spring position
        tempSpringPosition = springs[blockNumber].transform.localPosition;

        // Get next spring position
        tempSpringSize.y = springHeights[blockNumber];
        // The Y of tempSpringSize is overwritten here, but the shown code never applies it to a
        // spring.
        Vector3 endSpring = springPositions[blockNumber];

        // Get current pick position
        Vector3 currentPickIdle = pick.transform.localPosition;

        // Get next pick position
        Vector3 endPickIdle = pickPositions[blockNumber];

        // Animate Pick Lock
        switch (blockNumber) {
            // All five cases start the same coroutine. They differ only in the sound: blocks 0 to
            // 2 play sound 0 and blocks 3 and 4 play sound 1. Any index outside 0 to 4 starts no
            // animation but still reaches the array write below.
            case 0:
                StartCoroutine(LerpLock(blockNumber, tempBlockPosition, blockOvershootPosition, endBlock, tempSpringPosition, springOvershootPosition, endSpring, tempSpringPosition, springCompressOvershoot, endSpring, currentPickIdle, endPickIdle));
                sfx.PlaySound(0);
                break;
            case 1:
                StartCoroutine(LerpLock(blockNumber, tempBlockPosition, blockOvershootPosition, endBlock, tempSpringPosition, springOvershootPosition, endSpring, tempSpringPosition, springCompressOvershoot, endSpring, currentPickIdle, endPickIdle));
                sfx.PlaySound(0);
                break;
            case 2:
                StartCoroutine(LerpLock(blockNumber, tempBlockPosition, blockOvershootPosition, endBlock, tempSpringPosition, springOvershootPosition, endSpring, tempSpringPosition, springCompressOvershoot, endSpring, currentPickIdle, endPickIdle));
                sfx.PlaySound(0);
                break;
            case 3:
                StartCoroutine(LerpLock(blockNumber, tempBlockPosition, blockOvershootPosition, endBlock, tempSpringPosition, springOvershootPosition, endSpring, tempSpringPosition, springCompressOvershoot, endSpring, currentPickIdle, endPickIdle));
                sfx.PlaySound(1);
                break;
            case 4:
                StartCoroutine(LerpLock(blockNumber, tempBlockPosition, blockOvershootPosition, endBlock, tempSpringPosition, springOvershootPosition, endSpring, tempSpringPosition, springCompressOvershoot, endSpring, currentPickIdle, endPickIdle));
                sfx.PlaySound(1);
                break;
        }

        // Complete lock moving action: each click sets the pin one notch on (past the third it comes round to none)
        currentLockConfig[blockNumber] = (currentLockConfig[blockNumber] + 1) % 4;
        numCorrect = 0;
        for (int i = 0; i < currentLockConfig.Length; i++) if (currentLockConfig[i] == solutionLockConfig[i]) numCorrect++;
    }

    /// <summary>
    /// Checks the current lock configuration against the solution.
    /// </summary>
    /// <returns>True if puzzle is solved.</returns>
    public bool CheckSolution() {
        // If either array is null or the lengths differ, the result is a reference comparison. It
        // is true only when both arrays are null or are the same instance.
        if (solutionLockConfig == null || currentLockConfig == null || solutionLockConfig.Length != currentLockConfig.Length)
            return solutionLockConfig == currentLockConfig;

        for (int i = 0; i < solutionLockConfig.Length; i++) {
            if (solutionLockConfig[i] != currentLockConfig[i])
                return false;
        }
        return true; // Puzzle is solved if current = solution
    }

    /// <summary>
    /// Sets all blocks to active and inactive by boolean
    /// </summary>
    /// <param name="b">Boolean, true for active</param>
    private void SetBlocksActive(bool b) {
        for (int i = 0; i < blocks.Length; i++) {
            blocks[i].SetActive(b);
        }
    }

    /// <summary>
    /// Updates the blue bar above the panel to show how many locks are correctly configured
    /// </summary>
    /// <param name="numberOfCorrectPositions"></param>
    public void UpdateCompletionBar(int numberOfCorrectPositions) {
        // Keep behind mask background enabled
        behindMaskBG.enabled = true;

        // Decide which target position to use
        Vector3 targetPosition = new Vector2(0, 0);
        // Cases 0 to 5 require completionMaskPositions to have at least six entries. Any other
        // count leaves the target at zero.
        switch (numberOfCorrectPositions) {
            case 0:
                targetPosition = completionMaskPositions[0];
                break;
            case 1:
                targetPosition = completionMaskPositions[1];
                break;
            case 2:
                targetPosition = completionMaskPositions[2];
                break;
            case 3:
                targetPosition = completionMaskPositions[3];
                break;
            case 4:
                targetPosition = completionMaskPositions[4];
                break;
            case 5:
                targetPosition = completionMaskPositions[5];
                break;
        }
    }

    /// <summary>
    /// Eases from the start to the overshoot point over t in [0, 0.8], then from the overshoot to
    /// the end over (0.8, 2.5]. For example, t = 1.65 is halfway through the second leg. Any t
    /// outside [0, 2.5] returns Vector3.zero.
    /// </summary>
    private Vector3 Lerp3(Vector3 startPosition, Vector3 midPosition, Vector3 endPosition, float t) {
        // Move to overshoot before reaching end
        if (t >= 0f && t <= 0.8f) 
            return Vector3.Lerp(startPosition, midPosition, t / 0.8f);

        if (t >= 0.8f && t <= 2.5f)
            return Vector3.Lerp(midPosition, endPosition, (t - 0.8f) / 1.7f);
        
        return default(Vector3);
    }

    private IEnumerator LerpLock(int blockNumber, Vector3 startBlock, Vector3 midBlock, Vector3 endBlock, Vector3 startSpring, Vector3 midSpring, Vector3 endSpring, Vector3 startCompress, Vector3 midCompress, Vector3 endCompress, Vector3 currentPickIdle, Vector3 endPickIdle) {
        float blockTimeElapsed = 0f;
        float springTimeElapsed = 0f;
        float pickTimeElapsed = 0f;
        
        while (blockTimeElapsed < duration) {
            float t = blockTimeElapsed / duration;

            // Block Animation
            t = t * t * (3f - 2f * t);
            // Lerp3 is fed raw elapsed seconds, not the eased t. A duration above 2.5 therefore
            // snaps the block to the origin for the remaining frames.
            blocks[blockNumber].transform.localPosition = Lerp3(startBlock, midBlock, endBlock, blockTimeElapsed);

            // Spring Animation
            t = t * t;
            springs[blockNumber].transform.localPosition = Lerp3(startSpring, midSpring, endSpring, springTimeElapsed);
            // From 0.3 s to 1.1 s this second assignment overrides the one above. It uses a time
            // shifted back by 0.5 s, so the compression curve runs from -0.2 to 0.6. During the
            // negative part Lerp3 returns zero.
            if (springTimeElapsed >= 0.3f && springTimeElapsed <= 1.1f) { // ~0.5 increment time between movement and spring compression
                springs[blockNumber].transform.localPosition = Lerp3(startCompress, midCompress, endCompress, springTimeElapsed - 0.5f);
            }

            // Pick Animation
            t = Mathf.Sin(t * Mathf.PI * 0.5f);
            // When endBlock equals the overshoot position, the pick's clock is pushed back by that
            // position's Y value.
            pickTimeElapsed = (endBlock == blockOvershootPosition) ? (blockTimeElapsed - blockOvershootPosition.y) : blockTimeElapsed;
            // The pick stays at its current position for the first 0.5 s. After that, its start
            // and mid points are the same, so it holds there for 0.8 s more before easing to
            // endPickIdle.
            pick.transform.localPosition = pickTimeElapsed >= 0.5f ? Lerp3(currentPickIdle, currentPickIdle, endPickIdle, pickTimeElapsed - 0.5f) : currentPickIdle;

            blockTimeElapsed += Time.deltaTime;
            springTimeElapsed += Time.deltaTime;
            yield return null;
        }
        // The final poses are forced after the loop so that the last frame lands exactly on the
        // targets, whatever the frame timing was.
        blocks[blockNumber].transform.localPosition = endBlock;
        springs[blockNumber].transform.localPosition = endSpring;
        pick.transform.localPosition = endPickIdle;
        
    }
}
