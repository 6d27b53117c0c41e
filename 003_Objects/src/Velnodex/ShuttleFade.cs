using UnityEngine;
using UnityEngine.UI;

namespace Velnodex
{
	/// <summary>
	/// The screen fade played while the shuttle travels; fully opaque (1) hides the map.
	/// </summary>
	public class ShuttleFade : MonoBehaviour
	{
		public static ShuttleFade instance;

		[SerializeField]
		private Image fadeImage;

		private void Awake() => instance = this;

		public float GetAlpha() => fadeImage.color.a;
	}
}
