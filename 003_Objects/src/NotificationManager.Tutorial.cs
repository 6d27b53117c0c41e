using UnityEngine;

public static partial class NotificationManager
{
	/// <summary>
	/// The tutorial's notices: the bubble of the tutorial's progress it is at, the instruction
	/// shown over a control (click here), and the error popups.
	/// </summary>
	public class TutorialNotices
	{
		/// <summary>The progress bubble the tutorial is at.</summary>
		public int CurrentBubble { get; private set; }

		/// <summary>The control an instruction points at now, and the instruction; null while none is shown.</summary>
		public Transform InstructionTarget { get; private set; }
		public EInstructions Instruction { get; private set; }
		public Vector2 InstructionOffset { get; private set; }

		public string LastError { get; private set; }

		public void MoveToBubbleBegin(int bubble) => CurrentBubble = bubble;

		public void MoveToBubbleBegin(EClippyTutorialScript bubble) => MoveToBubbleBegin((int)bubble);

		public void MoveToBubbleBegin(EClippyTutorialMessage bubble) => MoveToBubbleBegin((int)bubble);

		public void CreatePopUpInstruction(EInstructions instruction, Transform target, Vector2 offset)
		{
			Instruction = instruction;
			InstructionTarget = target;
			InstructionOffset = offset;
		}

		public void RemovePopupInstruction() => InstructionTarget = null;

		public void CreatePopUpError(string message)
		{
			LastError = message;
			Debug.LogWarning($"[Tutorial] {message}");
		}
	}

	public static TutorialNotices Instance { get; } = new TutorialNotices();
}
