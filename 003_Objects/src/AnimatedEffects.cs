/*
 * Keeps a fixed pool of pre-placed animated effect objects for each effect type and reuses them in
 * turn. Play takes the next instance of a type, moves it to the requested point, fires its
 * animator trigger and lists it as running. A coroutine started on enable checks the running list
 * at the end of each frame and parks any instance that has played for at least stopEffectTime at
 * the board's off-board position. Disabling the component parks all running instances. Awake must
 * run before Play, because it sizes the per-type cursor array from the pool count.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using EffectData = Utilities.SerializableDictionary<EAnimatedEffect, AnimatedEffects.EffectQueue>;

public class AnimatedEffects : MonoBehaviour
{
	#region Enums and classes

	[System.Serializable]
	public struct EffectQueue
	{
		[System.Serializable]
		public class Effect
		{
			[SerializeField] private GameObject root;
			[SerializeField] private Animator anim;
			
			private float lastPlayTime;

			public void Play(Vector3 _pos)
			{
#pragma warning disable
				anim.SetTrigger(CST_ANIM_PARAMETER);
				// Raised 0.2 units on Y above the requested point.
				root.transform.position = _pos + new Vector3(0,0.2f,0);
#pragma warning restore
				lastPlayTime = Time.time;
			}

			public void Stop()
			{
#pragma warning disable
				root.transform.position = BoardManager.outOfBoardPosition;
#pragma warning restore
				// A last play time of 0 marks the instance as parked, and OnAnimatedEffect skips
				// instances with this value.
				lastPlayTime = 0;
			}

			public float GetLastPlayTime() => lastPlayTime;
		}

		public Effect[] effects;
	}

	#endregion



	#region Inspector fields
	
	[SeparatorAttribute("Instantiated effects", true)]
	[SerializeField] private float stopEffectTime;
	
	[SerializeField] private EffectData poolEffects;
	
	#endregion
	
	#region Fields

	private const string CST_ANIM_PARAMETER = "Play";
	private int[] nextRunningEffectIndex;
	private List<EffectQueue.Effect> runningEffects;
	private Coroutine effectCleanerCoroutine;
	
	#endregion



	private void Awake()
	{
		runningEffects = new List<EffectQueue.Effect>();
		// One cursor per pool entry, indexed by the effect type's integer value, so every type
		// passed to Play must map to a value from 0 to Count-1.
		nextRunningEffectIndex = new int[poolEffects.Count];

		foreach (var effectQueue in poolEffects)
		{
			foreach (var effect in effectQueue.Value.effects)
			{
				// Every pooled instance starts parked off the board with a zero play time.
				effect.Stop();
			}
		}

	}

	private void OnEnable()
	{
		// The cleaner starts once per enable; StopAll on disable does not stop the coroutine.
		if (effectCleanerCoroutine != null) return;
		effectCleanerCoroutine = StartCoroutine(C_EffectCleaner());
	}

	private void OnDisable()
	{
		StopAll();
		// Cleared so the next OnEnable starts a cleaner again instead of returning early.
		effectCleanerCoroutine = null;
	}

	public void Play(EAnimatedEffect _type, Vector3 _pos)
	{
		if( ! gameObject.activeInHierarchy){ return;}
		
		var data = poolEffects[_type];
		var index = nextRunningEffectIndex[(int)_type];
		var effect = data.effects[index];

		// An instance replayed before it is cleaned stays listed once; Play refreshes its play
		// time, which restarts its lifetime.
		if (!runningEffects.Contains(effect))
		{
			runningEffects.Add(effect);
		}
		// With 3 instances the cursor goes 0, 1, 2, 0, so a fourth Play reuses the first instance
		// even if it is still running.
		nextRunningEffectIndex[(int)_type] = (index + 1) % data.effects.Length; // roll over
		
		effect.Play(_pos);
	}

	public void StopAll()
	{
		foreach (var effect in runningEffects)
		{
			effect.Stop();
		}

		runningEffects.Clear();
	}

	private IEnumerator C_EffectCleaner()
	{
		while (true)
		{
			yield return new WaitForEndOfFrame();

			// Walking backwards keeps indices valid while removing. With stopEffectTime 2 and an
			// instance played at 10.0, it is parked at the first frame end at or after 12.0.
			for (var i = runningEffects.Count - 1; i >= 0; i--)
			{
				if (Time.time - runningEffects[i].GetLastPlayTime() < stopEffectTime) continue;
				runningEffects[i].Stop();
				runningEffects.RemoveAt(i);
			}
		}
		// ReSharper disable once IteratorNeverReturns Reason: This function must always run
	}

	private void OnAnimatedEffect(EAnimatedEffect animatedEffect)
	{
		// Parks each instance of one type that has a nonzero play time and drops it from the
		// running list.
		foreach (var effect in poolEffects[animatedEffect].effects)
		{
			if (effect.GetLastPlayTime().Equals(0)) continue;
			effect.Stop();
			runningEffects.Remove(effect);
		}
	}
}
