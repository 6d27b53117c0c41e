/*
 * Runs a drag-and-drop puzzle where the player fits a robot's head, body and two arms onto their
 * target slots, either through public pick-up, drop and attach calls or by gamepad through
 * OnGamepadUpdate. Both paths share heldRobotPartIndex, which is the array index of the part in
 * hand or -1 when nothing is held. The robotParts and attachTriggers entries must line up with the
 * RobotPartType values, because the code compares array indices with enum values. A part attaches
 * once it is within 100 units of its trigger, and the head is refused until the body is placed.
 * Attaching and lifting parts set and clear bits in attachedParts, and the task completes when all
 * four bits are set.
 */
using static GamepadCursor;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels.Godzilla {
public class AssembleJetJaguar : DraggableTaskPanel, IDestructableTask, IGamepadCursor, IGamepadCursorUpdate {
	/// <summary>
	/// Values 1 to 4 double as indices into robotParts and as bit positions in attachedParts; None
	/// is 0.
	/// </summary>
	[System.Serializable] public enum RobotPartType : byte { None, Head, Body, LeftArm, RightArm }
	/// <summary>
	/// resetYPosition and resetZRotation give the pose that OnDestruction moves non-body parts to.
	/// attachPosition is an offset added to a part's position before its distance to a trigger is
	/// measured.
	/// </summary>
	[System.Serializable] private struct RobotPart {
		public RobotPartType type;
		public Image image;
		public float resetYPosition;
		public float resetZRotation;
		public Vector2 attachPosition;
	}

	/// <summary>
	/// Marks heldRobotPartIndex as holding nothing; Array.FindIndex also returns this value when an
	/// image isn't in robotParts.
	/// </summary>
	private const int EMPTY_HELD_ROBOT_PART_INDEX = -1;
	/// <summary>
	/// Components of the shared tint that Awake gives to the background and to every part.
	/// </summary>
	private const byte ROBOT_PARTS_DARK_RED_COLOR = 84;
    private const byte ROBOT_PARTS_DARK_GREEN_COLOR = 126;
    private const byte ROBOT_PARTS_DARK_BLUE_COLOR = 154;

    [Header("Inside Task")]
    [SerializeField] private Image background;
    [SerializeField] private Sprite[] backgroundSprites;
    private Color partColor;
    [Header("References")]
    [SerializeField] private RobotPart[] robotParts;
    [SerializeField] private Image[] attachTriggers;
    [Header("Audio")]
    [SerializeField] private AudioClip[] assembleSounds;

    private DraggableItem drag;
    private int heldRobotPartIndex;
    /// <summary>
    /// Set when the body attaches and cleared when the body is picked up again; the head can only
    /// attach while it is true.
    /// </summary>
    private bool isBodyPlaced;
    // One bit a part type, set while that part is attached; the head, body and both arms attached win.
    private int attachedParts;

    /// <summary>
    /// Turns colliders off, snaps the body onto its trigger with no rotation, and moves every other
    /// entry to local x 100 at its reset height and angle. The loop walks indices 0 to 4, so both
    /// arrays need at least five entries.
    /// </summary>
    public void OnDestruction(bool _isDestroyed) {
		CollisionController.CollidersEnabled = false;

        for(int i = 0; i < 5; i++) {
			if(i == (int)RobotPartType.Body) {
				robotParts[i].image.transform.position = attachTriggers[i].transform.position;
				robotParts[i].image.transform.localEulerAngles = Vector3.zero;
			}
			else {
				robotParts[i].image.transform.localPosition = new Vector3(100, robotParts[i].resetYPosition);
				robotParts[i].image.transform.localEulerAngles = new Vector3(0, 0, robotParts[i].resetZRotation);
			}
		}
    }

    protected override void Awake() {
        heldRobotPartIndex = EMPTY_HELD_ROBOT_PART_INDEX;
        drag = new DraggableItem(Camera);

        partColor = new Color32(ROBOT_PARTS_DARK_RED_COLOR, ROBOT_PARTS_DARK_GREEN_COLOR, ROBOT_PARTS_DARK_BLUE_COLOR, 255);
        background.color = partColor;
        // Background 1 in dark mode and 0 otherwise; other steps switch among indices 0 to 3.
        background.sprite = backgroundSprites[Game.Player.DarkMode ? 1 : 0];

        foreach(RobotPart robotPart in robotParts)
            robotPart.image.color = partColor;
    }

    protected override void OnEnable() {
        TaskPanelOpenClip = null;

        SoundManager.SpawnForegroundLoopingSound(transform.parent, FaceAction.GetSoundDescriptor('H'));
    }

    private void OnDisable() {
        GamepadCursorManager.GamepadHandler.RemoveGamepadAccess(this);
    }

    private void Update() {
        // Moves the held part each frame, passing in the panel's own z rotation.
        drag.DragItem(transform.eulerAngles.z);
    }

    public void PickUpRobotPart(Image part) {
        // Returns -1 if the image isn't in robotParts; in that case no bit is cleared, and the
        // default branch below logs and returns after dragging has already started.
        heldRobotPartIndex = System.Array.FindIndex(robotParts, x => x.image == part);
        if(heldRobotPartIndex >= 0) attachedParts &= ~(1 << heldRobotPartIndex);
        // StartDragging writes back into partColor through the out parameter, and the neighbor
        // recoloring below uses that value.
        drag.StartDragging(part, true, out partColor);

        // Reset neighbors' sprite:
        int lowerNeighborIndex = heldRobotPartIndex - 1;
        int higherNeighborIndex = heldRobotPartIndex + 1;

        // Lifting the head (1) recolors parts 0 and 2, the left arm (3) recolors parts 0 and 4,
        // and the right arm (4) recolors parts 3 and 4. Lifting the body (2) clears isBodyPlaced,
        // recolors only the head and returns.
        switch(heldRobotPartIndex) {
            case 0: higherNeighborIndex = 4; break;
            case 1: break;
            case 2: isBodyPlaced = false; robotParts[heldRobotPartIndex - 1].image.color = partColor; return;
            case 3: lowerNeighborIndex = 0; break;
            case 4: case 5: higherNeighborIndex = 4; break;
            default: Game.Log("'" + this + "': wrong 'heldRobotPartIndex': " + heldRobotPartIndex);
                return;
        }

        robotParts[lowerNeighborIndex].image.color = partColor;
        robotParts[higherNeighborIndex].image.color = partColor;
    }

    public void DropRobotPart() {
        // Clearing the index first makes the gamepad path treat the hand as empty on its next
        // update.
        heldRobotPartIndex = EMPTY_HELD_ROBOT_PART_INDEX;
        drag.StopDragging(false);
    }

    public void CheckToAttachRobotPart(int robotPartIndex) {
        // With nothing held there is nothing to attach; this also covers a call after
        // DropRobotPart.
        if(heldRobotPartIndex < 0)
            return;

        // Is part aligned with target?
        if(Vector3.Distance(drag.heldItemTransform.position + (Vector3)robotParts[heldRobotPartIndex].attachPosition, attachTriggers[robotPartIndex].rectTransform.position) <= 100f) {
            // Placing the body unlocks the head. A head tried before the body returns here with no
            // sound and stays held.
            switch(heldRobotPartIndex) {
                case (int)RobotPartType.Body: isBodyPlaced = true; break;
                case (int)RobotPartType.LeftArm: break;
                case (int)RobotPartType.RightArm: break;
                case (int)RobotPartType.Head:
                    if(!isBodyPlaced) return;
                    break;
            }

            // Random.Range with int bounds excludes 2, so only the first two assemble sounds are
            // ever used.
            SoundManager.SpawnForegroundSound(transform.parent, assembleSounds[UnityEngine.Random.Range(0, 2)]);

            // Restore sprites:
            drag.StopDragging(false);

            Image part = robotParts[heldRobotPartIndex].image;
            part.color = Color.white;
            part.GetComponent<Outline>().enabled = false;
            // Bits 1 to 4 are the head, body, left arm and right arm, so 0b11110 means all four
            // are attached. The task completes before the pose fixes below run.
            attachedParts |= 1 << heldRobotPartIndex;
            if(attachedParts == 0b11110) CompleteTask();

            switch(heldRobotPartIndex) {
                case (int)RobotPartType.Head:
                    drag.heldItemTransform.eulerAngles = Vector3.zero;
                    break;
                // With the body placed, each other part turns white, unless it is unrotated and
                // still shows the Placeholder texture, in which case it takes partColor. All four
                // outlines are turned off.
                case (int)RobotPartType.Body:
                    drag.heldItemTransform.localEulerAngles = Vector3.zero;

                    // Change background to normal:
                    background.sprite = backgroundSprites[Game.Player.DarkMode ? 2 : 0];

                    // Reset non-placeholder neighbors' sprites:
                    robotParts[0].image.color = robotParts[0].image.transform.localEulerAngles.z == 0 ? robotParts[0].image.sprite.texture.name == "Placeholder" ? partColor : Color.white : Color.white;
					robotParts[0].image.GetComponent<Outline>().enabled = false;
                    robotParts[1].image.color = robotParts[1].image.transform.localEulerAngles.z == 0 ? robotParts[1].image.sprite.texture.name == "Placeholder" ? partColor : Color.white : Color.white;
					robotParts[1].image.GetComponent<Outline>().enabled = false;
                    robotParts[3].image.color = robotParts[3].image.transform.localEulerAngles.z == 0 ? robotParts[3].image.sprite.texture.name == "Placeholder" ? partColor : Color.white : Color.white;
					robotParts[3].image.GetComponent<Outline>().enabled = false;
                    robotParts[4].image.color = robotParts[4].image.transform.localEulerAngles.z == 0 ? robotParts[4].image.sprite.texture.name == "Placeholder" ? partColor : Color.white : Color.white;
					robotParts[4].image.GetComponent<Outline>().enabled = false;
                    break;
                // An attaching arm restores part 0's tint and hides its outline only if part 0
                // still shows the Placeholder texture.
                case (int)RobotPartType.LeftArm:
                    drag.heldItemTransform.localEulerAngles = Vector3.zero;

                    // Reset placeholder neighbors' sprites:
                    if(robotParts[0].image.sprite.texture.name == "Placeholder") {
                        robotParts[0].image.color = partColor;
						robotParts[0].image.GetComponent<Outline>().enabled = false;
					}
                    break;
                case (int)RobotPartType.RightArm:
                    drag.heldItemTransform.localEulerAngles = Vector3.zero;

                    // Reset placeholder neighbors' sprites:
                    if(robotParts[0].image.sprite.texture.name == "Placeholder") {
                        robotParts[0].image.color = partColor;
						robotParts[0].image.GetComponent<Outline>().enabled = false;
                    }
                    break;
            }
        }
    }

    public void OnGamepadConnected() { }

    /// <summary>
    /// Button North held takes priority over South and East in the same update. The body can't be
    /// attached from the gamepad, and every other part is checked against the trigger at its own
    /// index.
    /// </summary>
    public void OnGamepadUpdate() {
        // Only allow A button press to grab when a robot part is not already held:
        if(heldRobotPartIndex == EMPTY_HELD_ROBOT_PART_INDEX && InputFlow.GetGamepadButtonDown(GamepadButton.ButtonSouth))
            PickUpNextRobotPart();
        else if(heldRobotPartIndex != EMPTY_HELD_ROBOT_PART_INDEX) {
            // Unity reports eulerAngles.z in [0, 360), so the sign is positive and each update
            // subtracts 2.4 degrees until the angle is under 2, then snaps to 0: 10 becomes 7.6,
            // 5.2, 2.8, 0.4, then 0.
            if(InputFlow.GetGamepadButton(GamepadButton.ButtonNorth))
                drag.heldItemTransform.eulerAngles = new Vector3(0, 0,
					// Apparently Mathf.MoveTowardsAngle exists, but can't say I understand it, so it'll just be Abs value diff:
					Mathf.Abs(drag.heldItemTransform.eulerAngles.z - 0f) < 2f ? 0f :
                     drag.heldItemTransform.eulerAngles.z + (-Mathf.Sign(drag.heldItemTransform.eulerAngles.z) * 2.4f));
			else if(InputFlow.GetGamepadButtonDown(GamepadButton.ButtonSouth))
				DropRobotPart();
			else if(InputFlow.GetGamepadButtonDown(GamepadButton.ButtonEast) && heldRobotPartIndex != (int)RobotPartType.Body)
				CheckToAttachRobotPart(heldRobotPartIndex == (int)RobotPartType.Head ? 1 : heldRobotPartIndex);
        }
    }

    /// <summary>
    /// Drops a part held mid-drag when the pad goes away, but not when the panel itself is closing.
    /// </summary>
    public void OnGamepadDisconnected(bool closingPanel) {
        if(!closingPanel && heldRobotPartIndex != EMPTY_HELD_ROBOT_PART_INDEX)
            DropRobotPart();
    }

    private void PickUpNextRobotPart() {
        Image nextRobotPart = GamepadGrabNextRobotPart();
        // Unity's implicit bool treats a null or destroyed Image as false.
        if(!nextRobotPart) return;

        PickUpRobotPart(nextRobotPart);
        // Places the part at the cursor shifted by its attachPosition, the same offset the attach
        // check adds.
        drag.heldItemTransform.position = GamepadCursor.transform.position + (Vector3)robotParts[heldRobotPartIndex].attachPosition;

        // Picking up the head with the body placed sets background 1 or 0, and picking up the body
        // sets 3 or 2. Picking up an arm copies the sprite of part 1 (left) or part 2 (right) onto
        // part 0 at native size, tints part 0 and enables its outline, unless part 0 already shows
        // the Placeholder texture.
        switch(heldRobotPartIndex) {
            case (int)RobotPartType.Head: // Check that player is trying to take back on the head (if the body is already placed).
                if(isBodyPlaced)
                    // Change background to dark mode:
                    background.sprite = backgroundSprites[Game.Player.DarkMode ? 1 : 0];
                break;
            case (int)RobotPartType.Body:
                // Change background to placeholders:
                background.sprite = backgroundSprites[Game.Player.DarkMode ? 3 : 2];
                break;
            case (int)RobotPartType.LeftArm:
            case (int)RobotPartType.RightArm:
                // Set neighbors to placeholders
                if(robotParts[0].image.sprite.texture.name != "Placeholder") {
                    robotParts[0].image.sprite = robotParts[robotParts[heldRobotPartIndex].type == RobotPartType.LeftArm ? 1 : 2].image.sprite;
                    robotParts[0].image.SetNativeSize();
                    robotParts[0].image.color = partColor;
					robotParts[0].image.GetComponent<Outline>().enabled = true;
				}
                break;
        }
    }

    /// <summary>
    /// This is only reached with nothing held, so heldRobotPartIndex + 1 is 0, which clamps to 1,
    /// and only the Head entry is a candidate. The head is returned if its texture isn't
    /// Placeholder or if the cursor plus its attachPosition lies within 100 units of it; otherwise
    /// the result is null.
    /// </summary>
    private Image GamepadGrabNextRobotPart() {
        foreach(RobotPart robotPart in robotParts) {
            // Ignore non-targeted parts
            if(robotPart.type != (RobotPartType)Mathf.Clamp(heldRobotPartIndex + 1, 1, 3))
                continue;

            // Check player is pressing left/right whilst there is no "non-placeholder part" or that part is aligned with target then let them grab it
            if(robotPart.image.sprite.texture.name != "Placeholder" || Vector3.Distance(GamepadCursor.transform.position + (Vector3)robotPart.attachPosition, robotPart.image.rectTransform.position) <= 100f)
                return robotPart.image;
        }
        return null;
    }
}
}
