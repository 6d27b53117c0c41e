/*
 * Inspector data that pairs each tutorial message with the arrow objects shown for it, kept as a
 * list of pairs.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Objects;
using UnityEngine;

public partial class ClippyTutorialArrows : MonoBehaviour
{
	[Serializable]
	public struct ClippyArrow
	{
		[SearchableEnumAttribute]
		public EClippyTutorialMessage message;
		public GameObject[] arrows;
	}

	[SerializeField]
	private List<ClippyTutorialArrows.ClippyArrow> arrowDictionary;
}
