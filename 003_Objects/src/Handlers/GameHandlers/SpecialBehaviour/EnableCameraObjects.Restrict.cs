using Managers.GameManagers;

namespace Handlers.GameHandlers.SpecialBehaviour
{
	public partial class EnableCameraObjects
	{
		/// <summary>
		/// Shows the security cameras only while a classic game is played (checked again whenever
		/// the controls are rebound, as the cameras' actions move with them).
		/// </summary>
		private void CheckRestrictActions()
		{
			if (securityParent == null || GameManager.Instance == null)
				return;
			securityParent.SetActive(Main.GameClient.State == EClientGameState.InGame && GameManager.Instance.modeOfPlay == EGameMode.Classic);
		}
	}
}
