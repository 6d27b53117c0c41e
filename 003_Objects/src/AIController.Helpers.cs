using System.Collections;
using System.Collections.Generic;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

/// <summary>
/// The AI entity's own state and helpers that AIController.cs reads: its synced position, its share in
/// the room's paths, how long players keep seeing it, its voice, and the curve math of its moves.
/// </summary>
public partial class AIController
{
	protected Vector2 currentPosition;

	protected bool raycastAccessible = true;

	protected bool reverseParallax;

	private float visibleUntil;

	private VoiceModule voice;

	protected VoiceModule vm => this.voice ?? (this.voice = new VoiceModule(this));

	/// <summary>Index of the map room the entity stands in; -1 outside every room.</summary>
	public int CurrentZone => MapHandler.Instance.GetMap().currentRoomNames.IndexOf(base.GetCurrentRoom());

	/// <summary>The listed entity with the given key when it is an AI controller; null otherwise.</summary>
	public static AIController GetAIController(string _key)
	{
		return _key != null && PlayableEntity.PlayableEntities.TryGetValue(_key, out PlayableEntity entity) ? entity as AIController : null;
	}

	/// <summary>
	/// Keeps the entity's view shown to the other clients for the given seconds. A shorter call does not
	/// cut a longer visibility unless it restarts it.
	/// </summary>
	public void VisibleByPlayers(float _duration, bool _restart)
	{
		float end = Time.time + _duration;
		this.visibleUntil = _restart ? end : Mathf.Max(this.visibleUntil, end);
		this.photonView.IsVisible = true;
		base.StartCoroutine(this.CHideWhenUnseen());
	}

	private IEnumerator CHideWhenUnseen()
	{
		while (Time.time < this.visibleUntil)
		{
			yield return null;
		}
		this.photonView.IsVisible = false;
	}

	/// <summary>Whether the entity's layers scroll against the camera instead of with it.</summary>
	protected void SetReverseParallax(bool _reverse)
	{
		this.reverseParallax = _reverse;
	}

	/// <summary>
	/// The point at t on the Bezier curve through the given control points (De Casteljau). t past 1
	/// carries on beyond the last point.
	/// </summary>
	public static Vector2 EvaluateCurvedPath(Vector2[] _points, float _t)
	{
		Vector2[] points = (Vector2[])_points.Clone();
		for (int count = points.Length - 1; count > 0; count--)
		{
			for (int i = 0; i < count; i++)
			{
				points[i] = Vector2.LerpUnclamped(points[i], points[i + 1], _t);
			}
		}
		return points[0];
	}

	public static Vector2 ClampPoint(Vector2 _point, Vector2 _min, Vector2 _max)
	{
		return new Vector2(Mathf.Clamp(_point.x, _min.x, _max.x), Mathf.Clamp(_point.y, _min.y, _max.y));
	}

	/// <summary>
	/// Plays a preloaded sound asset at the entity, or where the camera is when not spatial. With
	/// _onlyInRoom it plays only while the entity stands in the given room.
	/// </summary>
	public void PlayAudioAsset(string _assetName, AssetCategory _category, string _roomId, bool _spatial, bool _onlyInRoom)
	{
		if (_onlyInRoom && _roomId != null && _roomId != base.GetRoomID())
		{
			return;
		}
		Vector3 position = _spatial || Camera.main == null ? base.transform.position : Camera.main.transform.position;
		AIController.PlayClip(AIController.GetPreloadedClip(_assetName), position, 1f, 1f);
	}

	private static AudioClip GetPreloadedClip(string _assetName)
	{
		return _assetName != null && AssetBundlesHandler.PreloadedAssets != null && AssetBundlesHandler.PreloadedAssets.TryGetValue(_assetName, out AssetBundlesHandler.Asset asset) ? asset.GetAsset<AudioClip>() : null;
	}

	private static void PlayClip(AudioClip _clip, Vector3 _position, float _volume, float _pitch)
	{
		if (_clip == null)
		{
			return;
		}
		AudioSource source = new GameObject("AI Sound").AddComponent<AudioSource>();
		source.transform.position = _position;
		source.clip = _clip;
		source.volume = _volume;
		source.pitch = _pitch;
		source.Play();
		Object.Destroy(source.gameObject, _clip.length / Mathf.Max(0.01f, Mathf.Abs(_pitch)));
	}

	/// <summary>
	/// Plays the dissipate effect, then the entity's own despawn effect, where the entity stood.
	/// </summary>
	private IEnumerator CWaitAnimatedEffectDespawn(EAnimatedEffect _effect, EAnimatedEffect _despawnEffect)
	{
		Vector3 position = base.transform.position;
		AnimatedEffects effects = Object.FindObjectOfType<AnimatedEffects>();
		if (effects == null)
		{
			yield break;
		}
		effects.Play(_effect, position);
		yield return null;
		if (_despawnEffect != EAnimatedEffect.None)
		{
			effects.Play(_despawnEffect, position);
		}
	}

	/// <summary>The entity's voice lines.</summary>
	public class VoiceModule
	{
		private readonly AIController owner;

		public VoiceModule(AIController _owner)
		{
			this.owner = _owner;
		}

		/// <summary>Plays a preloaded voice clip where the listener stands, or at the entity when there is none.</summary>
		public void PlayVoiceSoundFar(string _voiceName, PlayableEntity _listener, float _volume, float _pitch)
		{
			Vector3 position = _listener != null ? _listener.transform.position : this.owner.transform.position;
			AIController.PlayClip(AIController.GetPreloadedClip(_voiceName), position, _volume, _pitch);
		}
	}
}
