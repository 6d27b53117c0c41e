/*
 * Tutorial analytics steps with explicit numbers 0 to 7, so reordering the members leaves each
 * one's value unchanged.
 */
using System;

[Serializable]
public enum ETutorialAnalyticEvent
{
	None = 0,
	TutorialPopup = 1,
	TutorialStarted = 2,
	TutorialGooseCompleted = 3,
	TutorialMenuCompleted = 4,
	TutorialDuckCompleted = 5,
	TutorialClawMachineCompleted = 6,
	TutorialCompleted = 7
}
