/*
 * Runs a feeder panel that is shaken through Animator states: each enable returns to Idle and sets
 * the number of up shakes needed from the difficulty value, and every shake call picks its state
 * from the running count.
 */
using UnityEngine;
using Prefabs.UI.Task_Panels.Common;

public class UnjamFishFeeder : TaskPanel {
    [SerializeField]
    private Animator animator;

    [Header("Difficult - Normal - Easy")]
    [Range(0, 1)]
    [SerializeField]
    private float difficulty;

    [Header("Audio Settings")]
    [SerializeField]
    private AudioClip[] shakeSFX;

    [SerializeField]
    private GameObject feeder;

    // Random RNG for next shake
    private System.Random rng;
    private int shakeCount;
    private int maxShakeCount;

    protected override void OnEnable() {
        base.OnEnable();

        this.animator.Play("Idle");

        this.shakeCount = 0;
        // Difficulty 0 needs 10 shakes and difficulty 1 needs 3; 0.25 gives a Lerp result of 8.25,
        // which rounds to 8.
        this.maxShakeCount = (int) Mathf.Round(
            Mathf.Lerp(
                3, 10, (1 - this.difficulty)
            )
        );
    }

    void OnDisable() {
        StopAllCoroutines();
    }

    /// <summary>
    /// Plays the Shaking animation based on given direction up/down.
    /// </summary>
    /// <param name="up"></param>
    public void ShakeShakeShake(bool up) {
        // The shake that would bring the count to the maximum plays Shake-Final in either
        // direction: with a maximum of 3, two up shakes play Shake-Up and the third plays
        // Shake-Final.
        if (up) {
            if (this.shakeCount + 1 < this.maxShakeCount) {
                this.animator.Play("Shake-Up");
            } else {
                this.animator.Play("Shake-Final");
            }
        } else {
            if (this.shakeCount + 1 < this.maxShakeCount) {
                this.animator.Play("Shake-Down");
            } else {
                this.animator.Play("Shake-Final");
            }
        }

        // Only up shakes count; a down shake sets the count back to 0 after its state has been
        // chosen.
        if (up) {
            this.shakeCount++;
        } else {
            this.shakeCount = 0;
        }
    }

    /// <summary>
    /// Shows the food pellets.
    /// </summary>
    private void DispenseFood() {
        this.transform.Find("Food Pellets").gameObject.SetActive(true);
    }

    public void CompleteTaskAfterAnimation() {
        CompleteAndClose(0.25f);
    }
}
