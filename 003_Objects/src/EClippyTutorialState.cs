/// <summary>
/// Tutorial progress held in one byte. Values 0 to 5 are None, the four tutorials and Finished.
/// Each intro alias shares its tutorial's value. The steps start at 6, so no step can collide with
/// a tutorial's own value. A tutorial's intro sits below Finished while its steps sit above it, so
/// numeric order does not follow progress through one tutorial.
/// </summary>
[System.Serializable]
public enum EClippyTutorialState : byte
{
	None,
	GooseTutorial,
	MenuTutorial,
	DuckTutorial,
	ClawMachineTutorial,
	Finished,
	/// <summary>
	/// Each tutorial's intro is the tutorial's state itself (a tutorial starts at its intro).
	/// </summary>
	GooseTutorial_Intro = GooseTutorial,
	MenuTutorial_Intro = MenuTutorial,
	DuckTutorial_Intro = DuckTutorial,
	ClawMachineTutorial_Intro = ClawMachineTutorial,
	/// <summary>
	/// The steps within the tutorials, after Finished.
	/// </summary>
	GooseTutorial_SensorAbility = 6,
	/// <summary>
	/// The implicit values continue from 6, so this step is 7 and GooseTutorial_Completed comes to
	/// 23.
	/// </summary>
	GooseTutorial_ActionsAndTask,
	GooseTutorial_UseTask,
	GooseTutorial_FoundTask,
	GooseTutorial_WaterCoolerTask,
	GooseTutorial_TaskProgress,
	GooseTutorial_AfterScan,
	GooseTutorial_ReportBody,
	GooseTutorial_ClosePanel_MeetingChat3,
	GooseTutorial_ClosePanel_MeetingChat,
	GooseTutorial_ClosePanel_Dummy,
	GooseTutorial_ChatParts,
	GooseTutorial_MiniMap,
	GooseTutorial_MiniMap_Meeting,
	GooseTutorial_LightActions,
	GooseTutorial_HelpPanel,
	GooseTutorial_UseHelpPanel,
	GooseTutorial_Completed,
	/// <summary>
	/// The one Menu step, valued 24, right after the Goose steps.
	/// </summary>
	MenuTutorial_Quickplay,
	/// <summary>
	/// The Duck steps run from 25 here to DuckTutorial_Completed at 50.
	/// </summary>
	DuckTutorial_KillPlayer,
	DuckTutorial_KillPlayer_Decoy,
	DuckTutorial_SabotageAbilityIntro,
	DuckTutorial_SabotageAbilityIntro_Critical,
	DuckTutorial_SabotagePanel,
	DuckTutorial_SabotagePanel_GoSabotage,
	DuckTutorial_SabotageSelected,
	DuckTutorial_SabotageUnlocked,
	DuckTutorial_UnlockA1,
	DuckTutorial_UnlockA1_Completed,
	DuckTutorial_PressN,
	DuckTutorial_PressN_Completed,
	DuckTutorial_CallSabotage,
	DuckTutorial_CallSabotage_Maze,
	DuckTutorial_CallSabotagePostKill,
	DuckTutorial_CallSabotagePostKill_Completed,
	DuckTutorial_VentFound,
	DuckTutorial_VentReplacement,
	DuckTutorial_VentReplacement_Completed,
	DuckTutorial_VentReplacement_CompletedReplacement,
	DuckTutorial_VentTutorial,
	DuckTutorial_VentTutorial_BeforeEnter,
	DuckTutorial_VentTutorial_InVent,
	DuckTutorial_VentTutorial_InSabotage,
	DuckTutorial_VentTutorial_TaskActions,
	DuckTutorial_Completed,
	/// <summary>
	/// The Claw machine steps end the list at 51 and 52, well inside the byte range.
	/// </summary>
	ClawMachineTutorial_PeckAndClaw,
	ClawMachineTutorial_Completed
}
