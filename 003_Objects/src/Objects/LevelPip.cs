/*
 * Unity component for a level marker with public level text and a private background image.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Objects
{
	public class LevelPip : MonoBehaviour
	{
		public TMPro.TextMeshProUGUI LevelText;

		[SerializeField]
		private Image BGImage;

		public Vector2 GetPosition()
		{
			return Vector2.zero;
		}

		public void SetInactive()
		{}
	}
}
