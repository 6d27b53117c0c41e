using UnityEngine;

namespace PlayerLegacyArcade
{
	/// <summary>The loader shown while a request runs: started (for its steps), its progress, and stopped (finished or not).</summary>
	public class LoadingScreenBehaviour : MonoBehaviour
	{
		[SerializeField] private GameObject loader;

		/// <summary>The loader in the scene (null while there is none).</summary>
		public static LoadingScreenBehaviour Instance { get; private set; }

		/// <summary>How far the loading is (0 to 1).</summary>
		public float Progress { get; private set; }

		private void Awake() => Instance = this;

		private void OnDestroy()
		{
			if (Instance == this)
				Instance = null;
		}

		public void StartLoader(int stepCount)
		{
			Progress = 0f;
			if (loader != null)
				loader.SetActive(true);
		}

		/// <summary>The loader goes; finished, its progress is full.</summary>
		public void Stop(bool finished)
		{
			if (finished)
				Progress = 1f;
			if (loader != null)
				loader.SetActive(false);
		}
	}
}
