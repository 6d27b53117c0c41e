namespace Managers.GameManagers
{
	/// <summary>
	/// Map controller for Mallard Manor; its events module is MallardManorEvents.
	/// </summary>
	public class MallardManorManager : GameplayMapManager
	{
		public override ESoundSFX GetTaskCompleteSound() => ESoundSFX.Map_MallardManor_Task_Complete;

		public override ESoundSFX GetTaskFailSound() => ESoundSFX.Map_MallardManor_Task_Fail;

		public override ESoundSFX GetEjectionTextSound() => ESoundSFX.Map_MallardManor_Ejection_Text;
	}
}
