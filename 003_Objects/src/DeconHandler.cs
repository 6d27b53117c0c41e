/*
 * Drives a decontamination booth: SetDecontaminating opens or closes the door and booth animators,
 * toggles the door colliders and sets timers, and FixedUpdate sets canDecontaminate once the clock
 * passes canDeconTime. Online play uses GameManager's real-world clock and offline play uses
 * Time.time. OnEnable publishes the static Instance and, when an admin blocks actions, locks the
 * booth in the decontaminating state with canDecontaminate false.
 */
using Managers.GameManagers;
using I2.Loc;
using System;
using UnityEngine;

public class DeconHandler : MonoBehaviour
{ 
	[SerializeField] private Animator doorAnimator;
	[SerializeField] private Animator deconAnimator;
	[SerializeField] private Collider2D[] doorColliders;
	[SerializeField] private AudioSource audioSource;
	[SerializeField] private AudioClip deconNoise;
	/// <summary>
	/// DeconTrigger reads this to choose between starting decontamination and restarting the
	/// cooldown.
	/// </summary>
	[NonSerialized] public bool canDecontaminate;
	[NonSerialized] public static DeconHandler Instance;
	private bool decontaminating;
	private float unDeconTime;
	/// <summary>
	/// Time at which decontamination becomes available again; it is set to now plus
	/// configData.deconTime whenever decontamination stops.
	/// </summary>
	private float canDeconTime;

	void OnEnable()
	{
		Instance = this;
		if (GameManager.Instance.adminPreventAction)
		{
			this.canDecontaminate = false;
			// With the admin block, the door animator stays closed, the door colliders are
			// disabled and no chat messages are sent.
			this.SetDecontaminating(true);
			return;
		}
		this.canDecontaminate = true;
		this.SetDecontaminating(false);
	}

	void FixedUpdate()
	{
		// Runs only while decontaminating; in the idle state this method leaves canDecontaminate
		// as it is.
		if (this.decontaminating)
		{
			if (GameManager.Instance.isOnline)
			{
				if (GameManager.Instance.RealWorldTime() >= this.canDeconTime)
				{
					this.canDecontaminate = true;
					return;
				}
			}
			else if (Time.time >= this.canDeconTime)
			{
				this.canDecontaminate = true;
			}
		}
	}

	public void SetDecontaminating(bool isDecontaminating)
	{
		this.decontaminating = isDecontaminating;
		bool adminPreventAction = GameManager.Instance.adminPreventAction;
		if (this.decontaminating)
		{
			this.doorAnimator.SetBool("Open", !adminPreventAction);
			if (GameManager.Instance.isOnline)
			{
				// With deconPenalty on, the time since canDeconTime is added: undeconTime 10,
				// canDeconTime 100 and now 103 give 13.
				this.unDeconTime = GameManager.Instance.configData.undeconTime + (GameManager.Instance.configData.deconPenalty ? (GameManager.Instance.RealWorldTime() - this.canDeconTime) : 0f);
			}
			else
			{
				this.unDeconTime = GameManager.Instance.configData.undeconTime + (GameManager.Instance.configData.deconPenalty ? (Time.time - this.canDeconTime) : 0f);
			}
			Collider2D[] colliders = this.doorColliders;
			for (int i = 0; i < colliders.Length; i++)
			{
				if (colliders[i].enabled != !adminPreventAction)
				{
					colliders[i].enabled = !adminPreventAction;
				}
			}
			if (!adminPreventAction)
			{
				Chat.instance.SendSystemMessage(LocalizationManager.GetTranslation("3626"), 8);
				Chat.instance.AddLog(LocalizationManager.GetTranslation("4138"), "#02e453", true, false, false, null);
			}
		}
		else
		{
			this.doorAnimator.SetBool("Open", false);
			if (GameManager.Instance.isOnline)
			{
				this.canDeconTime = GameManager.Instance.RealWorldTime() + GameManager.Instance.configData.deconTime;
			}
			else
			{
				this.canDeconTime = Time.time + GameManager.Instance.configData.deconTime;
			}
		}
		this.deconAnimator.SetBool("Open", decontaminating);
	}
}
