using Handlers.GameHandlers.PlayerHandlers;

namespace Managers.GameManagers
{
	/// <summary>
	/// How corrupted the local player is (0 clean, up to the multiplier while corrupted), the level
	/// above which a pickup sounds corrupted, and the multipliers of the corruption (the first is
	/// the local player's).
	/// </summary>
	public partial class CorruptionManager
	{
		/// <summary>Corruption at or below this sounds clean.</summary>
		public const float PreCorrupt = 0.1f;

		private float[] multipliers = { 1f };

		public static CorruptionManager Instance => StaticInstanceHandler<CorruptionManager>.Instance;

		public float[] Multipliers
		{
			get => (float[])multipliers.Clone();
			set => multipliers = value ?? new float[] { 1f };
		}

		public static float GetCorruption()
		{
			PlayableEntity local = PlayableEntity.Instance;
			if (local == null || !local.roleController.corruptionHandler.IsCorrupted)
				return 0f;
			float[] current = Instance.multipliers;
			return current.Length > 0 ? current[0] : 1f;
		}
	}
}
