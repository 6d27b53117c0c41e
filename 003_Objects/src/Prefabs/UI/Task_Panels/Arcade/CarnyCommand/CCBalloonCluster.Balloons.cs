using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels.Arcade.CarnyCommand;

/// <summary>
/// The balloons loaded in the cluster: added by colour, counted, popped and cleared, each colour
/// with its image and its sway.
/// </summary>
public partial class CCBalloonCluster
{
	/// <summary>A colour's sway; the amplitude grows as its balloons run out.</summary>
	[Serializable]
	public class SineWave
	{
		public float sinAmp;
	}

	public partial class BalloonInfoArray
	{
		/// <summary>The icon shown for this load on the rail.</summary>
		public Image BalloonIconImage;

		public BalloonColours BalloonColour => info.Length > 0 ? info[0].newColour : BalloonColours.Green;

		public float RailXPosition => info.Length > 0 ? info[0].position.x : 0f;
	}

	[SerializeField] private Image orangeImage;
	[SerializeField] private Image purpleImage;
	[SerializeField] private Image pinkImage;
	[SerializeField] private Image greenImage;
	[SerializeField] private SineWave orangeSineWave = new SineWave();
	[SerializeField] private SineWave purpleSineWave = new SineWave();
	[SerializeField] private SineWave pinkSineWave = new SineWave();

	public Image OrangeImage => orangeImage;
	public Image PurpleImage => purpleImage;
	public Image PinkImage => pinkImage;
	public Image GreenImage => greenImage;
	public SineWave OrangeSineWave => orangeSineWave;
	public SineWave PurpleSineWave => purpleSineWave;
	public SineWave PinkSineWave => pinkSineWave;

	/// <summary>The loads of balloons in the cluster, first loaded first.</summary>
	public List<BalloonInfoArray> ActiveBalloonsArray { get; } = new List<BalloonInfoArray>();

	public int BalloonsActive => ActiveBalloonsArray.Sum(load => load.info.Count(balloon => balloon.active));

	public int OrangeBalloonCount => CountActive(BalloonColours.Orange);
	public int PurpleBalloonCount => CountActive(BalloonColours.Purple);
	public int PinkBalloonCount => CountActive(BalloonColours.Pink);

	/// <summary>Loads balloons of a colour, lined up along the rail.</summary>
	public void AddBalloons(BalloonColours colour, byte count)
	{
		BalloonInfo[] info = new BalloonInfo[count];
		for (int i = 0; i < count; i++)
			info[i] = new BalloonInfo { position = new Vector2(i, 0f), active = true, newColour = colour };
		ActiveBalloonsArray.Add(new BalloonInfoArray(info) { BalloonIconImage = ImageOf(colour) });
	}

	public void ClearBalloonCluster() => ActiveBalloonsArray.Clear();

	/// <summary>Shows a colour's popped balloon where it burst.</summary>
	public void PopEffect(BalloonColours colour, Vector3 position, byte spriteIndex)
	{
		Image image = ImageOf(colour);
		if (image == null) return;
		image.sprite = master.GetBalloonPoppedSprite(colour, spriteIndex);
		image.rectTransform.localPosition = position;
		image.enabled = true;
	}

	private int CountActive(BalloonColours colour) =>
		ActiveBalloonsArray.Sum(load => load.info.Count(balloon => balloon.active && balloon.newColour == colour));

	private Image ImageOf(BalloonColours colour)
	{
		switch (colour)
		{
			case BalloonColours.Orange: return orangeImage;
			case BalloonColours.Purple: return purpleImage;
			case BalloonColours.Pink: return pinkImage;
			default: return greenImage;
		}
	}
}
