using System;
using Cinemachine;
using MelvoNo.Map;
using TMPro;
using UnityEngine;

namespace MelvoNo
{
	/// <summary>
	/// Serializable holder for an asset GUID string, so it can be stored as a field on a component.
	/// </summary>
	[Serializable]
	public class EditorAsset
	{
		[SerializeField]
		private string assetGUID;

		public string AssetGUID
		{
			// RVA: 0x5450B0 Offset: 0x543CB0 Length: 5
			get
			{
				return assetGUID;
			}
			// RVA: 0x5450D0 Offset: 0x543CD0 Length: 13
			set
			{
				assetGUID = value;
			}
		}

		// RVA: 0xA5A800 Offset: 0xA59400 Length: 79
		public EditorAsset()
		{
		}
	}
}
