/*
 * Runs a fake computer reboot on a task panel. Each time the panel opens it shows the loading
 * screen. Pressing restart plays a click sound and starts a timed sequence: the reset button is
 * switched off, a load animation and start-up sound play, noise appears, then the glitch and blank
 * screens take over. Closing the panel is the only thing that turns the button back on.
 */
using Prefabs;
using Prefabs.UI.Task_Panels.Common;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CarnivalComputer_IO : TaskPanel
{
	[SerializeField] private Button resetButton;

	[Header("GameObject")]
	[SerializeField] private GameObject loadingScreen;
	[SerializeField] private Animator loadingAnimator;
	
	[SerializeField] private GameObject blankScreenNoise;
	[SerializeField] private GameObject blankScreenGlitch;

	[SerializeField] private GameObject blankScreen;

	[Header("SFX")]
	[SerializeField] private AudioClip resetButtonSFX;
	[SerializeField] private AudioClip pcStartingSFX;
	[SerializeField] private AudioClip loadCompleteSFX;

	private Coroutine resettingCamera;
	
	/// <summary>
	/// Hashed once so later triggers don't rehash the string.
	/// </summary>
	private static readonly int Load = Animator.StringToHash("Load");
	
	/// <summary>
	/// Every opening starts from the loading view that LoadBlueScreen later replaces.
	/// </summary>
	protected override void OnEnable()
	{
		loadingScreen.SetActive(true);
		blankScreen.SetActive(false);
	}

	public void OnClickRestart()
	{
		// Play reset sound
		AudioInstance audio = AudioPlayer.PlaySFX(resetButtonSFX);
		audio.SetParent(transform);
		audio.SetRangeMode(minDistance: transform.position.x, maxDistance:gameDistance);

		_ = StartCoroutine(LoadBlueScreen());
	}
	
	private IEnumerator LoadBlueScreen()
	{
        // Stays off until OnDisable, so extra clicks can't start overlapping sequences.
        resetButton.enabled = false;

        yield return new WaitForSeconds(1.99f);
        loadingAnimator.SetTrigger(Load);
		AudioInstance audio = AudioPlayer.PlaySFX(pcStartingSFX);
		audio.SetParent(transform);
		audio.SetRangeMode(minDistance: transform.position.x, maxDistance:gameDistance);

		yield return new WaitForSeconds(4f);
		// Together with the line above, the noise starts 4 to 5 seconds after the animation
		// trigger.
		yield return new WaitForSeconds(Random.Range(0f, 1f));

		blankScreenNoise.SetActive(true);
		yield return new WaitForSeconds(Random.Range(2f, 3f));
		blankScreenNoise.SetActive(false);
		blankScreenGlitch.SetActive(true);
		blankScreen.SetActive(true);
		yield return new WaitForSeconds(Random.Range(0.5f, 1f));

		// The loading screen is hidden last, 0.5 to 1 s after the blank and glitch screens appear.
		loadingScreen.SetActive(false);
	}

    private void OnDisable()
    {
		resetButton.enabled = true;
    }
}
