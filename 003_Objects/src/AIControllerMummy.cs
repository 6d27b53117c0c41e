/*
 * Mummy AI that cannot be targeted and plays a moan sound scheduled through the timer manager.
 * OnEnable schedules one coroutine that waits sfxLoopDelay and then plays the moan source with
 * PlayAudio's second argument true. Despawn and OnDisable both stop that coroutine.
 */
using System;
using System.Collections;
using GameAnalyticsSDK;
using GooseGoosePlugin.Engine.AI;
using Handlers;
using Managers;
using UnityEngine;

public class AIControllerMummy : AIController
{
	[Separator("Specific", true)]
	[SerializeField]
	private AudioSource moanAudioSource;

	[SerializeField]
	private float sfxLoopDelay;

	private Coroutine moanCoroutine;

	public override bool CanBeTargeted
	{
		get
		{
			return false;
		}
	}

	private void OnEnable()
	{
		// Errors while scheduling are logged rather than thrown, so enabling still completes.
		try
		{
			bool hasMoanAudioSource = this.moanAudioSource != null;
			if (hasMoanAudioSource)
			{
				this.moanCoroutine = Managers.InstanceManager.TimerManager.AddCoroutine(this.C_PlayMoanSound());
			}
		}
		catch (Exception ex)
		{
			StaticInstanceHandler<CrashAppsHandler>.Instance.CrashApps.LogHandledException(ex);
		}
	}

	private void OnDisable()
	{
		this.StopMoanCoroutine();
	}

	public override void Despawn(EAIStopReason _stopReason, bool _stopEffect)
	{
		this.StopMoanCoroutine();
		base.Despawn(_stopReason, _stopEffect);
	}

	private void SetupSfxs()
	{
		try
		{
			bool hasMoanAudioSource = this.moanAudioSource != null;
			if (hasMoanAudioSource)
			{
				this.moanCoroutine = Managers.InstanceManager.TimerManager.AddCoroutine(this.C_PlayMoanSound());
			}
		}
		catch (Exception ex)
		{
			StaticInstanceHandler<CrashAppsHandler>.Instance.CrashApps.LogHandledException(ex);
		}
	}

	private IEnumerator C_PlayMoanSound()
	{
		// Plays once after the delay; the coroutine itself does not repeat.
		yield return new WaitForSeconds(this.sfxLoopDelay);
		bool hasMoanAudioSource = this.moanAudioSource != null;
		if (hasMoanAudioSource)
		{
			StaticInstanceHandler<GameAudioHandler>.Instance.PlayAudio(this.moanAudioSource, true);
		}
		yield break;
	}

	private void StopMoanCoroutine()
	{
		// Clearing the reference makes a second call, such as OnDisable after Despawn, do nothing.
		bool hasMoanCoroutine = this.moanCoroutine != null;
		if (hasMoanCoroutine)
		{
			Managers.InstanceManager.TimerManager.RemoveCoroutine(this.moanCoroutine);
			this.moanCoroutine = null;
		}
	}
}
