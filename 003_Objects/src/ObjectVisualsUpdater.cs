using System;
using UnityEngine;

/// <summary>
/// The looks an object can take, by index; callers put the sprite of a look on their image.
/// </summary>
public class ObjectVisualsUpdater : MonoBehaviour
{
	[Serializable]
	public class VisualData
	{
		public Sprite image;
	}

	[SerializeField]
	private VisualData[] visuals = new VisualData[0];

	public VisualData GetVisualData(int _index)
	{
		return this.visuals[_index];
	}
}
