using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scene's common parts: the camera's views (each with the place the camera moves to), and
/// the text holder (the game's shared text lines, one a line of the "TextHolder" resource).
/// </summary>
public class CommonManager : MonoBehaviour
{
	public enum CameraView
	{
		MAIN,
		SHOP
	}

	[Serializable]
	public class CameraViewAnchor
	{
		public CameraView view;
		public Transform anchor;
	}

	/// <summary>A line of the text holder, in the player's language.</summary>
	public class TextLine
	{
		public string language;
	}

	private static List<TextLine> textHolder;

	[SerializeField]
	private List<CameraViewAnchor> cameraViews = new List<CameraViewAnchor>();

	public static CommonManager Instance => StaticInstanceHandler<CommonManager>.Instance;

	public CameraView CurrentView { get; private set; }

	/// <summary>The camera moves to the view's place (when the view has one).</summary>
	public void ChangeCamera(CameraView view)
	{
		CurrentView = view;
		CameraViewAnchor viewAnchor = cameraViews.Find(v => v.view == view);
		if (viewAnchor != null && viewAnchor.anchor != null && Camera.main != null)
		{
			Camera.main.transform.position = viewAnchor.anchor.position;
			Camera.main.transform.rotation = viewAnchor.anchor.rotation;
		}
	}

	public static List<TextLine> GetTextHolder()
	{
		if (textHolder == null)
		{
			textHolder = new List<TextLine>();
			TextAsset asset = Resources.Load<TextAsset>("TextHolder");
			if (asset != null)
			{
				foreach (string line in asset.text.Split('\n'))
					textHolder.Add(new TextLine { language = line.TrimEnd('\r') });
			}
		}
		return textHolder;
	}
}
