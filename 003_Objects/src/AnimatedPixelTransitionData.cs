using System;
using System.Linq;
using UnityEngine;
using Utilities;

public class AnimatedPixelTransitionData : RaldeTra
{
	public enum EAnimation
	{
		None = -1,
		Simple,
		Triangle,
		Losange,
		TopLeft,
		Cone,
		SolidLosange,
		Blinds,
		Pyramid,
		BevelSquare,
		BottomRight,
		Spherical,
		SmoothDiagonal,
		Menhir,
		CircleZoom,
		RadialDiagonal,
		Radial,
		DoubleBarsSweep,
		/// <summary>
		/// COUNT equals the number of animation members before it and is not itself an animation.
		/// </summary>
		COUNT
	}

	[Serializable]
	public struct AnimationData
	{
		public Sprite sprite;

		/// <summary>
		/// Marks whether this entry may be chosen when a transition is picked at random.
		/// </summary>
		public bool useAsRandom;
	}

	public SerializableDictionary<AnimatedPixelTransitionData.EAnimation, AnimatedPixelTransitionData.AnimationData> textures;

	public const string CST_ERROR_PREFIX_METHOD = "[Method]";
	public const string CST_ERROR_PREFIX_ANIM = "[Animation]";

	public static string GetErrorTitlePrefix(string _prefix, string _context) => $"[{nameof(AnimatedPixelTransitionData)}] {_prefix} {_context}: ";

	/// <summary>
	/// True when the asset holds at least one sprite; otherwise logs it under the caller's prefix.
	/// </summary>
	public bool IsValidReferencedData(string _prefix)
	{
		if (textures != null && textures.Values.Any(_data => _data.sprite != null))
			return true;
		Debug.LogError(GetErrorTitlePrefix(_prefix, nameof(IsValidReferencedData)) + name + " holds no sprite.");
		return false;
	}

	/// <summary>
	/// The sprite of the given animation, or with _random that of one of the entries marked useAsRandom.
	/// </summary>
	public bool GetRadioSpriteOfAnimation(out Sprite _sprite, bool _random = true, EAnimation _animation = EAnimation.None)
	{
		_sprite = null;
		if (textures == null)
			return false;
		if (_random)
		{
			AnimationData[] _pool = textures.Values.Where(_data => _data.useAsRandom && _data.sprite != null).ToArray();
			if (_pool.Length > 0)
				_sprite = _pool[UnityEngine.Random.Range(0, _pool.Length)].sprite;
		}
		else if (textures.TryGetValue(_animation, out AnimationData _data))
			_sprite = _data.sprite;
		return _sprite != null;
	}
}
