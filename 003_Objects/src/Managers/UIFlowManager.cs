namespace Managers
{
	/// <summary>
	/// The screens the menus move between.
	/// </summary>
	public enum EUIStates
	{
		HOME
	}

	/// <summary>
	/// Which menu screen is up.
	/// </summary>
	public class UIStateMachine
	{
		public EUIStates State { get; private set; }

		public void ToState(EUIStates state) => State = state;
	}

	/// <summary>
	/// Holds the menus' screen state machine.
	/// </summary>
	public class UIFlowManager : Singleton<UIFlowManager>
	{
		public UIStateMachine UIStateMachine = new UIStateMachine();
	}
}
