/// <summary>
/// Byte-backed; declaration order fixes the value of each member.
/// </summary>
[System.Serializable]
public enum EClippyTutorialState : byte
{
	None,
	GooseTutorial,
	MenuTutorial,
	DuckTutorial,
	ClawMachineTutorial,
	Finished
}
