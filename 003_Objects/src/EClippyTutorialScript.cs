/// <summary>
/// Byte-backed, with each tutorial in its own block: goose 0 to 14, menu from 25, duck from 50 and
/// claw machine from 75. Finished is pinned at 100 so it stays above every step value.
/// </summary>
[System.Serializable]
public enum EClippyTutorialScript : byte
{
	None,
	GooseTutorial_Intro,
	GooseTutorial_ActionsAndTask,
	GooseTutorial_MiniMap,
	GooseTutorial_FoundTask,
	GooseTutorial_WaterCoolerTask,
	GooseTutorial_TaskProgress,
	GooseTutorial_AfterScan,
	GooseTutorial_ReportBody,
	GooseTutorial_MeetingOpening,
	GooseTutorial_OpenMiniMap,
	GooseTutorial_UseMiniMap,
	GooseTutorial_OpenHelpPanel,
	GooseTutorial_UseHelpPanel,
	GooseTutorial_Completed,
	MenuTutorial_Intro = 25,
	MenuTutorial_Quickplay,
	MenuTutorial_Completed,
	/// <summary>
	/// Duck steps take 50 to 56, so a block can add up to 18 members before it reaches 75.
	/// </summary>
	DuckTutorial_Intro = 50,
	DuckTutorial_KillPlayer,
	DuckTutorial_SabotageAbilityIntro,
	DuckTutorial_SabotagePanel,
	DuckTutorial_SabotageSelected,
	DuckTutorial_SabotageUnlocked,
	DuckTutorial_Completed,
	ClawMachineTutorial_Intro = 75,
	ClawMachineTutorial_PeckAndClaw,
	ClawMachineTutorial_Completed,
	Finished = 100
}
