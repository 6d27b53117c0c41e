using UnityEngine;

/// <summary>The scale of the screen against the reference resolution the puzzles were laid out for.</summary>
public static class PuzzleInitializer
{
	public const float ReferenceWidth = 1920f;

	public const float ReferenceHeight = 1080f;

	public static float scaleX => Screen.width / ReferenceWidth;

	public static float scaleY => Screen.height / ReferenceHeight;
}
