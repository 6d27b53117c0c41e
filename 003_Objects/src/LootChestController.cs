/*
 * Runs a loot panel of chests, one animator per entry in RewardGridContainer.lootboxes.
 * OpenLootPanel shows and opens the chests and arms a pick. ChoseChest accepts one pick and drops
 * the other chests to ImmediateIdle, and CloseLootPanel plays the close animation, then idles and
 * hides the chests. Clips come from ChestClips by index (0 on open, 1 on pick, 2 on close), so it
 * needs at least three entries, and LootChestAnimator needs at least as many entries as lootboxes.
 */
using Objects;
using Sydevia.ApplicationCore.Controller;
using UnityEngine;

public partial class LootChestController : MonoBehaviour
{
	#region Variables

	[SerializeField]
	private Animator RewardGridAnimator;

	[SerializeField]
	private Animator[] LootChestAnimator;

	[SerializeField]
	private RewardGrid RewardGridContainer;

	[SerializeField]
	public AudioClip[] ChestClips;

	private bool animationRunning;
	private int choseChest;

	#endregion

	public void Enable()
	{
	}

	#region Animation

	public void CloseLootPanel()
	{
		RewardGridAnimator.Play("CloseLootPanel");

		for (int i = 0; i <= RewardGridContainer.lootboxes.Length - 1; i++)
		{
			LootChestAnimator[i].Play("Idle");
			LootChestAnimator[i].gameObject.SetActive(false);
		}

		if (Connector.Instance && Connector.Instance.source)
			Connector.Instance.source.PlayOneShot(ChestClips[2]);
		else if (Connector.Instance)
			AudioSource.PlayClipAtPoint(ChestClips[2], Connector.Instance.transform.position);
		else
			AudioSource.PlayClipAtPoint(ChestClips[2], Camera.main.transform.position);
	}

	public void OpenLootPanel()
	{
		animationRunning = true;
		RewardGridAnimator.Play("Open");
		for (int i = 0; i <= RewardGridContainer.lootboxes.Length - 1; i++)
		{
			LootChestAnimator[i].gameObject.SetActive(true);
			LootChestAnimator[i].Play("Open");
		}

		if (Connector.Instance && Connector.Instance.source)
			Connector.Instance.source.PlayOneShot(ChestClips[0]);
	}

	public void ChoseChest(int chosenChest)
	{
		if (animationRunning != true)
			return;
		// Neither panel method resets choseChest to 0, so after one accepted pick every later call
		// returns here.
		if (choseChest != 0)
			return;
		animationRunning = false;

		for (int i = 0; i <= RewardGridContainer.lootboxes.Length - 1; i++)
		{
			if (i != chosenChest)
				
				LootChestAnimator[i].Play("ImmediateIdle");
		}

		if (Connector.Instance && Connector.Instance.source)
			Connector.Instance.source.PlayOneShot(ChestClips[1]);
		else if (Connector.Instance)
			AudioSource.PlayClipAtPoint(ChestClips[1], Connector.Instance.transform.position);
		else
			AudioSource.PlayClipAtPoint(ChestClips[1], Camera.main.transform.position);

		choseChest = 1;
	}

	#endregion

	private void Update()
	{
		
	}
}
