namespace Prefabs.UI.Task_Panels.Arcade
{
	/// <summary>
	/// The animation played through its sprites once when started, one frame each update.
	/// </summary>
	public partial struct EnvironmentAnimation
	{
		private int frame;
		private bool playing;

		/// <summary>The frames of the looping part of the animation.</summary>
		public UnityEngine.Sprite[] spritesPartial;

		/// <summary>The image the sprites are shown on.</summary>
		public UnityEngine.UI.Image environmentPiece => image;

		/// <summary>Plays the sprites again from the first.</summary>
		public void PlayAnimation()
		{
			frame = 0;
			playing = true;
		}

		/// <summary>Shows the next sprite while playing; stops after the last.</summary>
		public void UpdateAnimation()
		{
			if (!playing || sprites == null || sprites.Length == 0) return;
			image.sprite = sprites[frame];
			frame++;
			if (frame >= sprites.Length) playing = false;
		}

		/// <summary>Stops and shows the first sprite.</summary>
		public void ResetAnimation()
		{
			frame = 0;
			playing = false;
			if (image != null && sprites != null && sprites.Length > 0) image.sprite = sprites[0];
		}
	}
}
