/*
 * Holds serializable data for one entry: an id, a name and a description each paired with a
 * translation key field, a sprite with a string asset key, a color and an audio clip.
 */
using System;
using UnityEngine;

namespace Objects {
	[Serializable]
	public partial class CurrencyInfo {
		public string id;

		public string name;

		public string TranslateNameKey;

		public string description;

		public string TranslateDescKey;

		public Sprite sprite;

		public string spriteAssetKey;

		public Color color;

		public AudioClip sfx;
	}
}
