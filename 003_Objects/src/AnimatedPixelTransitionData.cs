using System;
using UnityEngine;
using Utilities;

public class AnimatedPixelTransitionData : RaldeTra
{
	public enum EAnimation
	{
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
}
